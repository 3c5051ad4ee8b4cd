/*
 * Holds the user-data part of an M-Bus telegram: an abstract base keeps the declared length, a
 * data record header and a list of decoded values, and three concrete kinds parse or write one
 * byte of payload each. Each kind clears its STATE_WAS_READ or STATE_WAS_WRITE flag before
 * touching the stream and sets it again only after the step completes, so a flag still cleared
 * afterwards means the step threw. The 70 and 71 kinds check the declared length against the
 * stream before reading, and turn a read failure into an invalid state followed by
 * MbusWrongDataSize.
 */
using CommonTools;
using System;
using System.Collections;
using System.Collections.Generic;

namespace MbusLib
{
  public abstract class MbusTelegramUserData : MbusRWItemBase
  {
    /// <summary>
    /// Declared byte length of the user data; subclasses overwrite it in Parse or Write, so it can
    /// differ from the value passed to the constructor.
    /// </summary>
    protected byte length;

    /// <summary>
    /// Created with the object and never replaced, so references handed out to it stay valid for
    /// the object's lifetime.
    /// </summary>
    protected readonly MbusDataRecordHeader dataRecordHeader = new MbusDataRecordHeader();
    /// <summary>
    /// collection of the mbus values
    /// </summary>
    protected readonly List<MbusValue> valuesList = new List<MbusValue>();

    /// <summary>
    /// Each subclass returns its own telegram kind code here; the 70 kind returns the literal 0x70.
    /// </summary>
    public abstract int Id { get; }

    public MbusTelegramUserData(byte length)
    {
      this.length = length;
    }


    /// <summary>
    /// Returns a fresh enumerator positioned before the first value; it reads valuesList live, so
    /// values added later are still visited.
    /// </summary>
    TelegramDataEnumerator GetEnumerator()
    {
      return new TelegramDataEnumerator(this);
    }


    /// <summary>
    /// Gets the id sequence of the user data
    /// </summary>
    /// <returns>the id sequence</returns>
    public MbusConst.EOBJECT_ID[] GetIdSequence()
    {
      // Stays null, not an empty array, when the list is empty, so callers must check for null.
      MbusConst.EOBJECT_ID[] erg = null;


      if (valuesList != null && valuesList.Count > 0)
      {
        erg = new MbusConst.EOBJECT_ID[valuesList.Count];

        int pos = 0;
        foreach (MbusValue mbv in valuesList)
        {
          // A null entry becomes Default instead of being skipped, so index i of the result always
          // matches index i of valuesList.
          if (mbv != null)
            erg[pos] = mbv.Id;
          else
            erg[pos] = MbusConst.EOBJECT_ID.Default;

          ++pos;
        }
      }

      return erg;
    }

    /// <summary>
    /// Index access to the mbus values
    /// </summary>
    public MbusValue this[int index]
    {
      // Passes the index straight to List, so an index outside 0..ValuesCount-1 throws
      // ArgumentOutOfRangeException.
      get { return valuesList[index]; }
    }


    /// <summary>
    /// Gets the number of existing mbusData items
    /// </summary>
    public int ValuesCount
    {
      get { return valuesList.Count; }
    }

    /// <summary>
    /// Gets the length of the user data part
    /// </summary>
    public byte Length
    {
      get { return length; }
    }



    /// <summary>
    /// Enumerator class for the telegram data
    /// </summary>
    class TelegramDataEnumerator
    {
      MbusTelegramUserData td;
      /// <summary>
      /// -1 means before the first element; Current is only usable after a MoveNext that returned
      /// true.
      /// </summary>
      int position = -1;

      public TelegramDataEnumerator(MbusTelegramUserData t)
      {
        td = t;
      }

      public bool MoveNext()
      {
        // With 2 values, position goes -1→0→1 and the third call returns false; with 0 values, -1
        // < -1 fails at once.
        if (position < td.valuesList.Count - 1)
        {
          position++;
          return true;
        }
        return false;
      }

      public void Reset()
      {
        position = -1;
      }

      /// <summary>
      /// Reference to the current MbusValue
      /// </summary>
      public MbusValue Current
      {
        get { return td.valuesList[position]; }
      }

    } // TelegramDataEnumerator



  } // class MbusTelegramUserData








  /// <summary>
  /// Write-side user data carrying a single optional parameter byte; the declared length is fixed
  /// at 1 on construction.
  /// </summary>
  internal class MbusTelegramUserData50RW : MbusTelegramUserData
  {
    byte optionalParameter;




    public MbusTelegramUserData50RW(byte optionalParameter)
      : base(1)
    {
      this.optionalParameter = optionalParameter;
    }





    public override bool Valid
    {
      // Valid only while the length is at least 1, i.e. after construction, a successful Parse or
      // a Write; an EOF during Parse drops it to 0.
      get { return Length >= 1; }
    }

    public override int ItemId
    {
      get { return MBUS_USER_DATA50W; }
    }


    public override void Parse(MbusStreamReader streamReader)
    {
      SetState(STATE_WAS_READ, false);

      bool eofAchieved;
      // On EOF the byte is still stored but length becomes 0, which makes Valid false.
      optionalParameter = streamReader.GetByte(out eofAchieved);
      if (!eofAchieved)
        length = 1;
      else
        length = 0;


      SetState(STATE_WAS_READ, true);

    }

    public override void Write(MbusStreamWriter streamWriter)
    {
      SetState(STATE_WAS_WRITE, false);

      // Always writes exactly one byte, so length is reset to 1 whatever Parse found.
      streamWriter.Write(optionalParameter);

      length = 1;

      SetState(STATE_WAS_WRITE, true);
    }



    /// <returns>list of the items</returns>
    /// <exception cref="NotSupportedException"></exception>
    public override IList GetList()
    {
      throw new NotSupportedException();
    }

    public override bool ContainsListCollection
    {
      get { throw new NotSupportedException(); }
    }

    public override int Id
    {
      get { return MBUS_SND_UD_APS; }
    }

  } // mbusTelegramUserData50RW












  /// <summary>
  /// Read-side user data whose whole payload is one application error code byte.
  /// </summary>
  public class MbusTelegramUserData70ReadStream : MbusTelegramUserData
  {
    byte applicationErrorCode = 0;

    /// <param name="length">length of the user data stream</param>
    public MbusTelegramUserData70ReadStream(byte length)
      : base(length)
    {
    }

    /// <exception cref="MbusWrongDataSize"></exception>
    public override void Parse(MbusStreamReader streamReader)
    {
      SetState(STATE_WAS_READ, false);
      // The payload is one header byte; dataLength below is always this value, so the read block
      // always runs.
      int stdHdrLength = 1;


      if (streamReader == null)
        throw new ArgumentNullException("streamReader");
      // A declared length of 0 cannot hold the error code byte and is rejected before any read.
      if (length < (stdHdrLength))
        throw new MbusWrongItemFormatLengthTooSmall();

      byte dataLength = 0;
      // Bytes declared beyond the header must still be in the stream; e.g. length 3 with
      // RestLength 1 gives 2 > 1 and throws MbusStreamTooSmall.
      if ((length - (stdHdrLength)) > streamReader.RestLength)
        throw new MbusStreamTooSmall();
      dataLength = (byte)stdHdrLength;


      if (dataLength > 0)
      {
        int currentPos = 0;

        try
        {
          bool eofAchieved;
          applicationErrorCode = streamReader.GetByte(out eofAchieved);
          if (eofAchieved)
            throw new MbusStreamEofFound();
          ++currentPos;

        }
        catch (Exception)
        {
          // Any read failure, including EOF, marks the object invalid; currentPos stays 0, so the
          // size check below then throws MbusWrongDataSize.
          SetValid(false);
        }


        if (currentPos != dataLength)
          throw new MbusWrongDataSize(dataLength);
      }

      // Reached only when the byte was read, so STATE_WAS_READ true implies ApplicationErrorCode
      // holds stream data.
      SetState(STATE_WAS_READ, true);

    }

    /// <exception cref="NotSupportedException"></exception>
    public override void Write(MbusStreamWriter streamWriter)
    {
      throw new NotSupportedException();
    }

    /// <returns>list of the items</returns>
    public override IList GetList()
    {
      // Exports two items, the validity flag and the error code, in that order.
      List<CommonTools.DescriptionItem> list = new System.Collections.Generic.List<CommonTools.DescriptionItem>();


      CommonTools.DescriptionItem item = null;

      item = new DescriptionItem((int)MbusConst.EXPORT_ID.UserData70Valid, "Valid", Valid.ToString(), Valid);
      list.Add(item);

      item = new DescriptionItem((int)MbusConst.EXPORT_ID.UserData70ApplicationErrorCode, "ApplicationErrorCode", ApplicationErrorCode);
      list.Add(item);


      return list;
    }

    public override bool ContainsListCollection
    {
      get { throw new NotSupportedException(); }
    }


    public override string ToString()
    {
      string erg = "User Data 70";

      return erg;
    }

    public override bool Valid
    {
      get
      {
        bool erg = true;

        // Reports false only when INVALID_STATE is set, as after a failed read in Parse.
        if (IsState(INVALID_STATE))
          erg = false;

        return erg;
      }
    }

    public override int ItemId
    {
      get { return MBUS_USER_DATA70R; }
    }

    public override int Id
    {
      get { return 0x70; }
    }


    public byte ApplicationErrorCode
    {
      get
      {
        return applicationErrorCode;
      }
    }



  } // MbusTelegramUserData70ReadStream











  /// <summary>
  /// Alarm state user data of one byte, parsed with the same length and EOF rules as the 70 kind
  /// and also writable.
  /// </summary>
  public class MbusTelegramUserData71RW : MbusTelegramUserData
  {
    byte alarmState = 0;

    /// <param name="length">length of the stream</param>
    public MbusTelegramUserData71RW(byte length)
      : base(length)
    {
    }


    /// <param name="length">length of the stream</param>
    /// <param name="alarmState">as parameter</param>
    public MbusTelegramUserData71RW(byte length, byte alarmState)
      : base(1)
    {
      // Presets the alarm byte so a later Write sends it without a prior Parse.
      this.alarmState = alarmState;
    }


    /// <exception cref="MbusWrongDataSize"></exception>
    public override void Parse(MbusStreamReader streamReader)
    {
      SetState(STATE_WAS_READ, false);
      int stdHdrLength = 1;

      if (streamReader == null)
        throw new ArgumentNullException("streamReader");
      if (length < (stdHdrLength))
        throw new MbusWrongItemFormatLengthTooSmall();

      byte dataLength = 0;
      if ((length - (stdHdrLength)) > streamReader.RestLength)
        throw new MbusStreamTooSmall();
      dataLength = (byte)stdHdrLength;


      if (dataLength > 0)
      {
        int currentPos = 0;

        try
        {
          bool eofAchieved;
          // A failed or EOF read leaves the previous alarmState in place and ends in
          // MbusWrongDataSize below.
          alarmState = streamReader.GetByte(out eofAchieved);
          if (eofAchieved)
            throw new MbusStreamEofFound();
          ++currentPos;

        }
        catch (Exception)
        {
          SetValid(false);
        }


        if (currentPos != dataLength)
          throw new MbusWrongDataSize(dataLength);
      }

      SetState(STATE_WAS_READ, true);
    }

    public override void Write(MbusStreamWriter streamWriter)
    {
      SetState(STATE_WAS_WRITE, false);

      // Writes the single alarm byte and fixes length at 1 to match.
      streamWriter.Write(alarmState);


      length = 1;


      SetState(STATE_WAS_WRITE, true);
    }

    /// <returns>list of the items</returns>
    public override IList GetList()
    {
      List<CommonTools.DescriptionItem> list = new System.Collections.Generic.List<CommonTools.DescriptionItem>();


      CommonTools.DescriptionItem item = null;

      // Uses a literal numeric id for the validity item where the 70 kind uses an EXPORT_ID
      // member.
      item = new DescriptionItem(16387, "Valid", Valid.ToString(), Valid);
      list.Add(item);

      item = new DescriptionItem((int)MbusConst.EXPORT_ID.UserData71AlarmState, "AlarmState", AlarmState);
      list.Add(item);

      return list;
    }

    public override bool ContainsListCollection
    {
      get { throw new NotSupportedException(); }
    }


    public override string ToString()
    {
      string erg = "User Data 71";

      return erg;
    }

    public override bool Valid
    {
      get
      {
        bool erg = true;

        if (IsState(INVALID_STATE))
          erg = false;

        return erg;
      }
    }

    public override int ItemId
    {
      get { return MBUS_USER_DATA71R; }
    }

    public override int Id
    {
      get { return MBUS_RSP_UD_RAS; }
    }



    public byte AlarmState
    {
      get
      {
        return alarmState;
      }
    }




  } // MbusTelegramUserData71RW





} // namespace MbusLib

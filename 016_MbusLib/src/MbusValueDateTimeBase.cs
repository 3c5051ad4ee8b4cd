/*
 * Shares an MbusDateTime between date and time value types: the base exposes it and falls back to
 * MbusValue behaviour while it is null, and the date-only subclasses decode a packed 16-bit date
 * into it. MbusValueDate replaces the reported DataValue with a settable object and keeps the raw
 * integer reachable through GetDataValue, while the three named date types differ only in display
 * name and object id.
 */
using CommonTools;
using System;

namespace MbusLib
{
  /// <summary>
  /// Folder only
  /// </summary>
  public abstract class MbusValueDateTimeBase : MbusValue
  {
    /// <summary>
    /// Null until a subclass decodes into it; every accessor below checks for null before use.
    /// </summary>
    protected MbusDateTime dateTimeValue = null;


    protected MbusValueDateTimeBase(int sizeInBytes)
      : base(sizeInBytes)
    {
    }


    /// <summary>
    /// Both properties return a None value instead of throwing when nothing was decoded.
    /// </summary>
    public MbusDateTime.EDateIntervals DateIntervals
    {
      get { return dateTimeValue != null ? dateTimeValue.DateIntervals : MbusDateTime.EDateIntervals.None; }
    }
    public MbusDateTime.EPartsIncluded PartsIncluded
    {
      get { return dateTimeValue != null ? dateTimeValue.PartsIncluded : MbusDateTime.EPartsIncluded.NONE; }
    }

    public MbusDateTime ValueDateTime
    {
      get
      {
        return this.dateTimeValue;
      }
    }


    /// <summary>
    /// Falls back to the base text when no date was decoded.
    /// </summary>
    public override string ToString()
    {
      if (dateTimeValue != null)
        return dateTimeValue.ToString();

      return base.ToString();
    }

    /// <summary>
    /// Formats through Convertor with both flags set when a date exists, otherwise uses the base
    /// formatting.
    /// </summary>
    public override string ToExString()
    {
      if (dateTimeValue != null)
        return Convertor.ToExString(dateTimeValue, true, true);

      return base.ToExString();
    }

  } // MbusValueDateTimeBase




  /// <summary>
  /// Decodes a 16-bit packed date once in the constructor and reports the decoded MbusDateTime as
  /// its value.
  /// </summary>
  public abstract class MbusValueDateG : MbusValueDateTimeBase
  {
    protected readonly int rawValue;


    public MbusValueDateG(int sizeInBytes, short dataValue)
      : base(sizeInBytes)
    {
      this.rawValue = dataValue;
      ConvertDataValue2Date();
    }


    void ConvertDataValue2Date()
    {
      int day = rawValue & 0x1f;
      int month = (rawValue & 0xf00) >> 8;
      // The masks read only the low 16 bits, so a negative short sign-extended into rawValue
      // decodes the same; e.g. 0x3C0F gives day 15, month 12, year (0x3000>>9)|0 = 24, then 2024.
      int year = ((rawValue & 0xf000) >> 9) | ((rawValue & 0xe0) >> 5);
      year += 2000;

      this.dateTimeValue = new MbusDateTime(year, month, day);
    }


    public override string MeasureUnit
    {
      get { return ""; }
    }

    public override string MeasureUnitLong
    {
      get { return MultiLang.ml.ml_string(33, "Datum"); }
    }

    /// <summary>
    /// Data kind (corresponding to MeasureUnitLong)
    /// </summary>
    public override MbusValue.EValueType ValueType
    {
      get { return MbusValue.EValueType.Integer; }
    }

    public override object DataValue
    {
      get { return ValueDateTime; }
    }

    /// <summary>
    /// false, no container
    /// </summary>
    public override bool IsDataContainer
    {
      get { return false; }
    }

    public override bool Valid
    {
      get
      {
        bool retVal = true;

        bool baseIsValid = base.Valid;
        if (!baseIsValid)
        {
          retVal = false;
        }

        // The constructor always assigns dateTimeValue, so this check cannot meet a null.
        if (!ValueDateTime.Valid)
        {
          retVal = false;
        }

        return retVal;
      }
    }

  } // MbusValueDateG







  public class MbusValueDate : MbusValueDateG
  {
    private MbusConst.EOBJECT_ID id = MbusConst.EOBJECT_ID.Date;

    /// <summary>
    /// Starts as an empty string and is what DataValue returns until SetDataValue replaces it; the
    /// decoded date stays available through ValueDateTime.
    /// </summary>
    private object dataValue = String.Empty;

    public MbusValueDate(int sizeInBytes, short dataValue)
      : base(sizeInBytes, dataValue)
    {
    }



    public override string Name
    {
      get { return MultiLang.ml.ml_string(33, "Datum"); }
    }


    public override MbusConst.EOBJECT_ID Id
    {
      get { return this.id; }
    }

    public override object DataValue
    {
      get { return this.dataValue; }
    }

    public void SetId(MbusConst.EOBJECT_ID id)
    {
      this.id = id;
    }

    public void SetDataValue(object datavalue)
    {
      this.dataValue = datavalue;
    }

    /// <summary>
    /// Returns the raw packed integer boxed as an int, not the object set through SetDataValue.
    /// </summary>
    public object GetDataValue()
    {
      return this.rawValue;
    }
  } // MbusValueDate













  /// <summary>
  /// These three types decode like MbusValueDateG and differ only in their name text and object id.
  /// </summary>
  public class MbusValueWbDSErrorDate : MbusValueDateG
  {
    public MbusValueWbDSErrorDate(int sizeInBytes, short dataValue)
      : base(sizeInBytes, dataValue)
    {
    }


    public override string Name
    {
      get { return MultiLang.ml.ml_string(93, "WbDSErrorDate"); }
    }




    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.WbDSErrorDate; }
    }
  }





  public class MbusValueWbDSCutOffDate : MbusValueDateG
  {
    public MbusValueWbDSCutOffDate(int sizeInBytes, short dataValue)
      : base(sizeInBytes, dataValue)
    {
    }


    public override string Name
    {
      get { return MultiLang.ml.ml_string(94, "WbDSCutOffDate"); }
    }


    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.WbDSCutOffDate; }
    }
  }



  public class MbusValueWbDSLastMonthEndDate : MbusValueDateG
  {
    public MbusValueWbDSLastMonthEndDate(int sizeInBytes, short dataValue)
      : base(sizeInBytes, dataValue)
    {
    }


    public override string Name
    {
      get { return MultiLang.ml.ml_string(95, "WbDSLastMonthEndDate"); }
    }


    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.WbDSLastMonthEndDate; }
    }
  }



} // namespace MbusLib

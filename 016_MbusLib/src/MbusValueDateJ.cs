/*
 * Decodes a packed time-of-day integer into an MbusDateTime once, in the constructor, and exposes
 * that decoded object as the value. Validity needs both the base flag and the decoded object's own
 * check; MbusValueTime only adds its display name and object id.
 */
using CommonTools;
using System;

namespace MbusLib
{
  public abstract class MbusValueDateJ : MbusValueDateTimeBase
  {

    readonly int dataValue;




    public MbusValueDateJ(int sizeInBytes, int dataValue)
      : base(sizeInBytes)
    {
      this.dataValue = dataValue;
      ConvertDataValue2DateTime();
    }


    void ConvertDataValue2DateTime()
    {
      // Fields come from fixed bit ranges: bits 0-5 first, bits 8-13 next, bits 16-20 last; e.g.
      // 0x000A1E gives minutes 30, hours 10, subseconds 0.
      int minutes = dataValue & 0x3f;
      int hours = (dataValue & 0x3f00) >> 8;
      int subseconds = (dataValue & 0x1f0000) >> 16;

      this.dateTimeValue = new MbusDateTime(subseconds, hours, minutes, 0);
    }



    public override string MeasureUnit
    {
      get { return ""; }
    }

    public override string MeasureUnitLong
    {
      get { return MultiLang.ml.ml_string(34, "Zeit"); }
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

        // dateTimeValue is always set in the constructor, so ValueDateTime is non-null here.
        if (!ValueDateTime.Valid)
        {
          retVal = false;
        }

        return retVal;
      }
    }

  } // MbusValueDateJ









  public class MbusValueTime : MbusValueDateJ
  {


    public MbusValueTime(int sizeInBytes, int dataValue)
      : base(sizeInBytes, dataValue)
    {
    }


    public override string Name
    {
      get { return MultiLang.ml.ml_string(34, "Zeit"); }
    }

    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.Time; }
    }



  } // MbusValueTime
} // MbusLib

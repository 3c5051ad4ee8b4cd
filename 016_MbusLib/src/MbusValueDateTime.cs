/*
 * Decodes a packed 32-bit date-and-time integer into an MbusDateTime in the constructor, throwing
 * MbusDateValueOutsideRange for year values that fit neither a real year nor the marker 0x7f.
 * MbusValueDateTime adds a display name and an object id that callers can replace with SetId.
 */
using CommonTools;
using System;

namespace MbusLib
{
  public abstract class MbusValueDateF : MbusValueDateTimeBase
  {

    readonly int dataValue;




    public MbusValueDateF(int sizeInBytes, int dataValue)
      : base(sizeInBytes)
    {
      this.dataValue = dataValue;
      ConvertDataValue2DateTime();
    }


    void ConvertDataValue2DateTime()
    {
      int minutes = dataValue & 0x3f;
      int hours = (dataValue & 0x1f00) >> 8;
      int hundredYears = (dataValue & 0x6000) >> 13;
      int day = (dataValue & 0x1F0000) >> 16;
      int month = (dataValue & 0x0F000000) >> 24;
      // The 7-bit year is split: bits 28-31 become its bits 3-6 and bits 21-23 become bits 0-2;
      // e.g. bits 28-31 = 3 and bits 21-23 = 0 give year2 = 24.
      uint year2 = (uint)(dataValue & 0xF0000000) >> 25;
      year2 |= (uint)((dataValue & 0xE00000) >> 21);


      int Year;
      // Years 0-99 are offset by the century field, with 0 read as 1, so year2 24 and hundredYears
      // 0 give 1900 + 100 + 24 = 2024; 0x7f is kept as 127 and 100-126 throw, so no object is
      // created.
      if ((year2 >= 0) && (year2 <= 99))
      {
        if (hundredYears == 0)
        {
          hundredYears = 1;
        }
        Year = (1900 + 100 * hundredYears) + ((int)year2);
      }
      else if (year2 == 0x7f)
      {
        Year = 0x7f;
      }
      else
      {
        throw new MbusDateValueOutsideRange();
      }

      this.dateTimeValue = new MbusDateTime(Year, month, day, hours, minutes);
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

        if (!ValueDateTime.Valid)
        {
          retVal = false;
        }

        return retVal;
      }
    }

  } // MbusValueDateF





  public class MbusValueDateTime : MbusValueDateF
  {
    /// <summary>
    /// Defaults to DateTime; SetId can relabel the value after construction.
    /// </summary>
    private MbusConst.EOBJECT_ID id = MbusConst.EOBJECT_ID.DateTime;



    public MbusValueDateTime(int sizeInBytes, int dataValue)
      : base(sizeInBytes, dataValue)
    {
    }


    public void SetId(MbusConst.EOBJECT_ID id)
    {
      this.id = id;
    }

    public override string Name
    {
      get { return MultiLang.ml.ml_string(96, "DateTime"); }
    }

    public override MbusConst.EOBJECT_ID Id
    {
      get { return this.id; }
    }


  } // MbusValueDateTime
} // MbusLib

using CommonTools;
using System;
using System.Linq;

namespace MbusLib
{
  /// <summary>
  /// Implements the overflow behaviour of the integer values
  /// </summary>
  public abstract class MbusValueIntOverflow : MbusValueInteger, ICloneable
  {
    uint maxValue = int.MaxValue;




    /// <summary>
    /// CTOR with overflow optional param
    /// </summary>
    /// <param name="sizeInBytes">The size in bytes</param>
    /// <param name="dataValue">The MBUS telegram value</param>
    /// <param name="maxValue">The single value is limited from 0 to maxValue. if maxValue != 0 the value overflows at maxValue</param>
    public MbusValueIntOverflow(int sizeInBytes, int dataValue, uint maxValue)
      : base(sizeInBytes, dataValue)
    {
      if (maxValue != 0)
      {
        this.maxValue = maxValue;
        SetValid(true);
      }
      else
      {
        SetValid(false);
      }

      if (sizeInBytes > 4) // bits - 32 | bytes 4
      {
        SetValid(false);
      }
    }

    /// <summary>
    /// CTOR with needed range param
    /// </summary>
    /// <param name="sizeInBytes">The size in bytes</param>
    /// <param name="dataValue">The MBUS telegram value</param>
    /// <param name="dataFieldType">type of min and max values</param>
    public MbusValueIntOverflow(int sizeInBytes, int dataValue, MbusDataInformationField.EDataFieldType dataFieldType)
      : base(sizeInBytes, dataValue)
    {
      if (dataFieldType != MbusDataInformationField.EDataFieldType.NoData)
      {
        maxValue = MbusDataInformationField.GetMaxValue(dataFieldType);
      }
      else
      {
        SetValid(false);
      }

      if (sizeInBytes > 4) // bits - 32 | bytes 4
      {
        SetValid(false);
      }
    }



    /// <summary>
    /// Calculates the max value allowed by the BCD coding of this object
    /// </summary>
    /// <returns>The max value allowed by the BCD coding of this object</returns>
    public uint GetMaxBcdValue()
    {
      int numDigits = (this.SizeInBytes) * 2;
      uint erg = 0;

      if (Valid)
      {
        erg = Convertor.GetMaxBcdValue(numDigits);
      }

      return erg;
    }


    /// <summary>
    /// Truncates the given value to the allowed range defined by maxvalue
    /// </summary>
    /// <param name="result">The value to be truncated</param>
    /// <param name="maxValue">The upper limit of the value datatype</param>
    /// <returns>truncated value</returns>
    public static long TruncateResult(long result, uint maxValue)
    {
      if (result > 0 && maxValue != 0)
      {
        if (maxValue == UInt32.MaxValue)
        {
          result = result & 0xffffffff;
        }
        else
        {
          result %= maxValue + 1;
        }
      }
      else
        if (result != 0)
        {
          if (maxValue != 0)
          {
            while (result < 0)
            {
              if (maxValue == uint.MaxValue)
              {
                result += (maxValue + 1L);
              }
              else
              {
                result += (maxValue + 1);
              }
            }
          }
        }
      return result;
    }


    public override long Normalize(long data)
    {
      data = TruncateResult(data, maxValue);
      return data;
    }

    /// <summary>
    /// Used in subtraction
    /// </summary>
    static int RoundDown(int data, MbusValueIntOverflow roundBy)
    {
      if (roundBy == null)
        throw new ArgumentNullException("roundBy");

      bool maxIsExceeded;
      int roundByVal = roundBy.GetMultiplier(out maxIsExceeded);
      int erg = data;

      if (maxIsExceeded == false)
      {
        if (roundByVal > 1)
        {
          erg = ((data / roundByVal) * roundByVal);
        }
      }

      return erg;
    }


    static long RoundDown(long data, int multiplier)
    {
      long erg = data;
      if (multiplier > 1)
      {
        erg = (data / multiplier) * multiplier;
      }

      return erg;
    }


    /// <summary>
    /// Implements the addition operation including the check for overflow
    /// </summary>
    /// <param name="a">CommonTools.Value to be added</param>
    /// <returns>0</returns>
    public int Add(MbusValueIntOverflow a)
    {
      int erg = 0;

      if (Valid && a.Valid)
      {
        long p1;
        long p2;

        if (DecimalPlaces == a.DecimalPlaces)
        {
          p1 = MbusValueIntOverflow.TruncateResult(dataValue, maxValue);
          p2 = MbusValueIntOverflow.TruncateResult(a.dataValue, maxValue);
        }
        else
        {
          p1 = MbusValueIntOverflow.TruncateResult(dataValue, maxValue);
          p2 = MbusValueIntOverflow.TruncateResult((long)a.NumericValue, maxValue);
        }


        long result = p1 + p2;


        result = MbusValueIntOverflow.TruncateResult(result, maxValue);
        this.dataValue = (int)result;
      }

      return erg;
    }

    /// <summary>
    /// Implements the subtraction operation including the check for overflow
    /// </summary>
    /// <param name="a">CommonTools.Value to be subtracted</param>
    /// <returns>0</returns>
    public int Subtract(MbusValueIntOverflow a)
    {
      int erg = 0;
      long p1 = 0;
      long p2 = 0;

      if (Valid && a.Valid)
      {
        int mul1 = 1;
        if (this.MultiplierAdditional > 0)
          mul1 = (int)Math.Round(Math.Pow(10.0, this.MultiplierAdditional), 0);

        int mul2 = 1;
        if (a.MultiplierAdditional > 0)
          mul2 = (int)Math.Round(Math.Pow(10.0, a.MultiplierAdditional), 0);



        if (MetricPrefix == a.MetricPrefix)
        {
          if (DecimalPlaces == a.DecimalPlaces)
          {
            p1 = (MbusValueIntOverflow.TruncateResult(MbusValueIntOverflow.RoundDown(dataValue, mul2), maxValue)) * mul1;
            p2 = MbusValueIntOverflow.TruncateResult(a.dataValue, maxValue) * mul2;
          }
          else
          {
            p1 = ((MbusValueIntOverflow.TruncateResult(MbusValueIntOverflow.RoundDown(dataValue, a), maxValue)) * mul1);
            p2 = MbusValueIntOverflow.TruncateResult((long)a.NumericValue, maxValue) * mul2;
          }
        }
        else
        {
          p1 = ((MbusValueIntOverflow.TruncateResult(MbusValueIntOverflow.RoundDown(dataValue, a), maxValue)) * mul1);
          p2 = MbusValueIntOverflow.TruncateResult((long)a.NumericValue, maxValue) * mul2;
        }


        long result = p1 - p2;
        result = MbusValueIntOverflow.TruncateResult(result, maxValue);
        this.dataValue = (int)result;
      }


      return erg;
    }


    /// <summary>
    /// Creates a string out of the internal value with implied values like metrix or measure unit
    /// </summary>
    public override string ToExString()
    {
      return Convertor.ToExString(NumericValue, DecimalPlaces, MetricPrefix, MultiplierAdditional, MaxValue);
    }




    public uint MaxValue
    {
      get { return maxValue; }
    }



    /// <summary>
    /// cloning
    /// </summary>
    /// <returns>clone of mbusValue class</returns>
    /// <exception cref="System.MissingMemberException"/>
    public object Clone()
    {

      var t = GetType();
      var types = new[] { typeof(int), typeof(int), typeof(MbusDataInformationField.EDataFieldType) };
      System.Reflection.ConstructorInfo cinfo = null;
      cinfo = t.GetConstructor(types);

      MbusValueIntOverflow erg = null;
      if (cinfo != null)
      {
        var par = new object[] { SizeInBytes, DataValue, MbusDataInformationField.EDataFieldType.Integer32 };
        erg = (MbusValueIntOverflow)cinfo.Invoke(par);
        erg.maxValue = MaxValue;
        erg.MultiplierCode = MultiplierCodeIn;
        erg.UpdateMeasurePrefix();
        erg.MultiplierAdditional = MultiplierAdditional;
      }
      else
        throw new System.MissingMemberException(this.GetType().ToString(), this.GetType().ToString() + "(int,int,MbusDataInformationField.EDataFieldType)");

      return erg;
    }




  } // class MbusValueIntOverflow

} // namespace MbusLib

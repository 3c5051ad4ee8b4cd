using CommonTools;
using System;


namespace MbusLib
{
  public abstract class MbusValueBigInteger : MbusValue
  {
    readonly long dataValue;



    /// <param name="sizeInBytes">only for backup the original data size and to transmit this size</param>
    /// <param name="dataValue">raw MBus data</param>
    public MbusValueBigInteger(int sizeInBytes, long dataValue)
      : base(sizeInBytes)
    {
      this.dataValue = dataValue;
    }



    public override MbusValue.EValueType ValueType
    {
      get { return MbusValue.EValueType.BigInteger; }
    }

    public override object DataValue
    {
      get { return dataValue; }
    }




    /// <summary>
    /// false, no container used
    /// </summary>
    public override bool IsDataContainer
    {
      get { return false; }
    }



  } // class MbusValueBigInteger






  /// <summary>
  /// for EnergyWh; 64Bit
  /// </summary>
  public class MbusValueEnergyWhBig : MbusValueBigInteger
  {

    public MbusValueEnergyWhBig(int sizeInBytes, long dataValue)
      : base(sizeInBytes, dataValue)
    {
    }


    /// <summary>
    /// Name of the class (string)
    /// </summary>
    public override string Name
    {
      get { return "EnergyBig"; }
    }


    /// <summary>
    /// measure units (string)
    /// </summary>
    public override string MeasureUnit
    {
      get { return CommonTools.Metric.GetShortMetricPrefix(this.MetricPrefix) + MultiLang.ml.ml_string(22, "Wh-b"); }
    }

    /// <summary>
    /// corresponding measure units (string)
    /// </summary>
    public override string MeasureUnitLong
    {
      get { return CommonTools.Metric.GetLongMetricPrefix(this.MetricPrefix) + MultiLang.ml.ml_string(23, "Watt-hour 64 bit"); }
    }


    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.EnergyWhBig; }
    }

    public override int PowerOffset { get { return -3; } }

  }





  /// <summary>
  /// for ModelVersion; 64Bit
  /// </summary>
  public class MbusValueModelVersion : MbusValueBigInteger
  {

    public MbusValueModelVersion(int sizeInBytes, long dataValue)
      : base(sizeInBytes, dataValue)
    {
    }


    /// <summary>
    /// Name of the class (string)
    /// </summary>
    public override string Name
    {
      get { return MultiLang.ml.ml_string(91, "ModelVersion"); }
    }


    /// <summary>
    /// measure units (string)
    /// </summary>
    public override string MeasureUnit
    {
      get { return ""; }
    }

    /// <summary>
    /// corresponding measure units (string)
    /// </summary>
    public override string MeasureUnitLong
    {
      get { return ""; }
    }






    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.ModelVersion; }
    }


    public override string ToString()
    {
      long FullModelVersion = (long)this.DataValue;
      var Major = (short)((FullModelVersion & 0xffff00000000) >> 32);
      var Minor = (short)((FullModelVersion & 0x0000ffff0000) >> 16);
      var Release = (short)((FullModelVersion & 0x00000000ffff) >> 0);

      return string.Format("{0}.{1}.{2}", Major.ToString("d04"), Minor.ToString("d04"), Release.ToString("d04"));
    }

    public override string ToExString()
    {
      return ToString();
    }

  }


} // namespace MbusLib

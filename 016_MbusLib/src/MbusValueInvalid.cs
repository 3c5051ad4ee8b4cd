using CommonTools;
using System;


namespace MbusLib
{
  #region OBJECT
  /// <summary>
  /// Represents an undefined/invalid value
  /// </summary>
  public class MbusValueInvalid : MbusValue
  {
    /// <summary>
    /// CTOR
    /// </summary>
    public MbusValueInvalid()
      : base(0)
    {
      SetValid(false);
    }


    /// <summary>
    /// Name of the class (string)
    /// </summary>
    public override string Name
    {
      get { return MultiLang.ml.ml_string(90, "Invalid value"); }
    }


    /// <summary>
    /// measure units (string)
    /// </summary>
    public override string MeasureUnit
    {
      get { return "xxx"; }
    }

    /// <summary>
    /// corresponding measure units (string)
    /// </summary>
    public override string MeasureUnitLong
    {
      get { return MultiLang.ml.ml_string(89, "invalid value"); }
    }


    public override MbusValue.EValueType ValueType
    {
      get { return MbusValue.EValueType.NoData; }
    }

    public override object DataValue
    {
      get { return 0; }
    }


    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.ErrorValue; }
    }



    /// <summary>
    /// false, no container
    /// </summary>
    public override bool IsDataContainer
    {
      get { return false; }
    }




  } // class MbusValueInvalid
  #endregion



} // namespace MbusLib

/*
 * Turns raw bytes into text by reading them from last to first, one char per byte, and builds
 * counter and battery values that pair such a text name with an integer. MbusValueSmokeCounter
 * reports the integer as its data value and type, while the text stays readable through DataName
 * and PlainText; the three counter subclasses change only the name key and object id.
 */
using CommonTools;
using System;

namespace MbusLib
{
  #region PLAINTEXT
  internal class MbusValuePlainText : MbusValue
  {
    readonly string plainText;

    public MbusValuePlainText(byte[] data)
      : base(data != null ? data.Length : 0)
    {
      plainText = "";
      if (data != null)
      {
        // Bytes are read last to first, so { 'c', 'b', 'a' } as bytes gives "abc"; null input
        // leaves an empty string.
        for (int i = data.Length - 1; i >= 0; --i)
        {
          char v = (char)data[i];
          plainText += v.ToString();
        }
      }
    }



    public override string Name
    {
      get { return MultiLang.ml.ml_string(120, "PlainText"); }
    }

    public override string MeasureUnit
    {
      get { return ""; }
    }

    public override string MeasureUnitLong
    {
      get { return ""; }
    }

    public override MbusValue.EValueType ValueType
    {
      get { return MbusValue.EValueType.String; }
    }

    public override object DataValue
    {
      get { return plainText; }
    }

    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.PlainText; }
    }

    /// <summary>
    /// false, no container
    /// </summary>
    public override bool IsDataContainer
    {
      get { return false; }
    }




    public string PlainText
    {
      get { return this.plainText; }
    }
  }
  #endregion

  #region OBJECT
  internal class MbusValuePowerConcuptionMainBattery : MbusValue
  {
    readonly int dataValue;
    readonly MbusValuePlainText dataName = null;



    /// <summary>
    /// The item size is fixed at 1 regardless of the name bytes.
    /// </summary>
    public MbusValuePowerConcuptionMainBattery(byte[] dataName, int dataValue)
      : base(1)
    {
      // The name bytes are decoded into their own text value, while DataValue reports only the
      // integer.
      this.dataName = new MbusValuePlainText(dataName);
      this.dataValue = dataValue;
    }
  
    public override string Name
    {
      get { return MultiLang.ml.ml_string(121, "PowerConsumptionMainBattery"); }
    }

    public override string MeasureUnit
    {
      get { return "%"; }
    }

    public override string MeasureUnitLong
    {
      get { return "%"; }
    }

    public override MbusValue.EValueType ValueType
    {
      get { return MbusValue.EValueType.Integer; }
    }

    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.PowerConsumptionMainBattery; }
    }

    /// <summary>
    /// false, no container
    /// </summary>
    public override bool IsDataContainer
    {
      get { return false; }
    }




    public string DataName
    {
      get { return this.dataName != null ? this.dataName.PlainText : ""; }
    }

    public int Value
    {
      get { return this.dataValue; }
    }

    public override object DataValue
    {
      get { return this.dataValue; }
    }

  }
  #endregion



  #region OBJECT
  /// <summary>
  /// Each counter subclass only changes the display name key and the object id; parsing and values
  /// come from MbusValueSmokeCounter.
  /// </summary>
  internal class MbusValuePlainTextDismantleCounter : MbusValueSmokeCounter
  {



    public MbusValuePlainTextDismantleCounter(byte[] dataName, int dataValue)
      : base(dataName, dataValue)
    {
    }
  
    public override string Name
    {
      get { return MultiLang.ml.ml_string(300, "PlainText"); }
    }


    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.RWMDismantlementCounter; }
    }

  }
  #endregion


  #region OBJECT
  internal class MbusValuePlainTextFunctenCounter : MbusValueSmokeCounter
  {



    public MbusValuePlainTextFunctenCounter(byte[] dataName, int dataValue)
      : base(dataName, dataValue)
    {
    }
  
    public override string Name
    {
      get { return MultiLang.ml.ml_string(301, "PlainText"); }
    }



    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.RWMFunctionTestCounter; }
    }

  }
  #endregion


  #region OBJECT
  internal class MbusValuePlainTextAlertCounter : MbusValueSmokeCounter
  {



    public MbusValuePlainTextAlertCounter(byte[] dataName, int dataValue)
      : base(dataName, dataValue)
    {
    }
  
    public override string Name
    {
      get { return MultiLang.ml.ml_string(302, "PlainText"); }
    }


    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.RWMAlertCounter; }
    }

  }
  #endregion

  #region OBJECT
  /// <summary>
  /// Derives from the text value so the name bytes become the base plain text, yet reports the
  /// integer as its data value with type Integer.
  /// </summary>
  internal class MbusValueSmokeCounter : MbusValuePlainText
  {
    readonly int dataValue;
    string dateValue;
    readonly MbusValuePlainText dataName = null;



    public MbusValueSmokeCounter(byte[] dataName, int dataValue)
      : base(dataName)
    {
      // Decodes the same bytes a second time into its own text value, which DataName and PlainText
      // read.
      this.dataName = new MbusValuePlainText(dataName);
      this.dataValue = dataValue;
      this.DateValue = string.Empty;
    }
  

    public string DataName
    {
      get { return this.dataName != null ? this.dataName.PlainText : ""; }
    }

    public int Value
    {
      get { return this.dataValue; }
    }

    public override object DataValue
    {
      get { return this.dataValue; }
    }

    public override MbusValue.EValueType ValueType
    {
      get { return MbusValue.EValueType.Integer; }
    }

    /// <summary>
    /// Hides the base PlainText rather than overriding it, so the result depends on the static type
    /// used, though both decode the same bytes to the same text.
    /// </summary>
    public string PlainText
    {
      get { return this.DataName; }
    }

    /// <summary>
    /// Starts empty; nothing in this class fills it, so callers assign it.
    /// </summary>
    public string DateValue
    {
      get { return this.dateValue; }
      set { this.dateValue = value; }
    }
  }
  #endregion




} // namespace MbusLib

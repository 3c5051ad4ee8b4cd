/*
 * Integer value reporting a baud rate, with localized name and unit texts; value handling comes
 * from MbusValueInteger.
 */
namespace MbusLib
{
  internal class MbusValuesBaudRate : MbusValueInteger
  {
    public MbusValuesBaudRate(int sizeInBytes, int dataValue)
      : base(sizeInBytes, dataValue)
    {

    }




    /// <summary>
    /// The number passed to ml_string picks the localized text and the string is the fallback.
    /// </summary>
    public override string Name
    {
      get { return MultiLang.ml.ml_string(159, "BaudRate"); }
    }

    public override string MeasureUnit
    {
      get { return MultiLang.ml.ml_string(160, "Baud"); }
    }

    public override string MeasureUnitLong
    {
      get { return MultiLang.ml.ml_string(161, "Symbols per second"); }
    }

    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.BaudRate; }
    }

  } // class MbusValuesBaudRate
} // namespace MbusLib

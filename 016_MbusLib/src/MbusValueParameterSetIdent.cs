/*
 * Wraps a raw byte array as a parameter set identifier and shows it as text with the byte order
 * reversed. The array is stored as given, its length becomes the item size, and a null array gives
 * size 0 and an empty string.
 */
using CommonTools;
using System;

namespace MbusLib
{
  #region OBJECT
  public class MbusValueParameterSetIdent : MbusValue
  {
    byte[] data = null;



    public MbusValueParameterSetIdent(byte[] dataValue)
      : base(dataValue != null ? dataValue.Length : 0)
    {
      this.data = dataValue;
    }





    public override string Name
    {
      get { return "ParameterSetIdent"; }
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
      get { return MbusValue.EValueType.BytesSequence; }
    }


    public override object DataValue
    {
      get { return data; }
    }


    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.ParameterSetIdent; }
    }





    /// <summary>
    /// false, no container
    /// </summary>
    public override bool IsDataContainer
    {
      get { return false; }
    }




    public override string ToString()
    {
      string erg = "";

      if (this.data == null)
        return erg;

      // Walks from the last byte to the first, each byte becoming one char; e.g. { 0x43, 0x42,
      // 0x41 } gives "ABC".
      for (int i = this.data.Length-1; i >= 0; --i)
      {
        byte v = this.data[i];
        erg += ((char)v).ToString();
      }

      return erg;
    }


    public override string ToExString()
    {
      return ToString();
    }
  } // class MbusValueParameterSetIdent
  #endregion OBJECT



} // namespace MbusLib

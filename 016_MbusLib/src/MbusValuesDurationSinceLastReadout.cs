/*
 * Integer value for the time since the last readout, whose unit text is chosen by an extension
 * code fixed at construction; value handling comes from MbusValueInteger.
 */
namespace MbusLib
{
  internal class MbusValuesDurationSinceLastReadout : MbusValueInteger
  {
    readonly int extension;


    public MbusValuesDurationSinceLastReadout(int sizeInBytes, int dataValue, int extension)
      : base(sizeInBytes, dataValue)
    {
      this.extension = extension;
    }



    public override string Name
    {
      get { return MultiLang.ml.ml_string(166, "DurationSinceLastReadout"); }
    }

    public override string MeasureUnit
    {
      get
      {
        string erg = MultiLang.ml.ml_string(219, "s");
        // Codes 0-3 select seconds, minutes, hours and days; any other code keeps the seconds text
        // set above.
        switch (extension)
        {
          case 0: erg = MultiLang.ml.ml_string(219, "s"); break;
          case 1: erg = MultiLang.ml.ml_string(72, "m"); break;
          case 2: erg = MultiLang.ml.ml_string(73, "h"); break;
          case 3: erg = MultiLang.ml.ml_string(74, "d"); break;
        }

        return erg;
      }
    }

    public override string MeasureUnitLong
    {
      get
      {
        // Uses the same code-to-unit mapping as MeasureUnit, with the same fallback to seconds.
        string erg = MultiLang.ml.ml_string(162, "second(s)");
        switch (extension)
        {
          case 0: erg = MultiLang.ml.ml_string(162, "second(s)"); break;
          case 1: erg = MultiLang.ml.ml_string(163, "minute(s)"); break;
          case 2: erg = MultiLang.ml.ml_string(164, "hour(s)"); break;
          case 3: erg = MultiLang.ml.ml_string(165, "day(s)"); break;
        }

        return erg;
      }
    }

    public override MbusConst.EOBJECT_ID Id
    {
      get { return MbusConst.EOBJECT_ID.DurationSinceLastReadout; }
    }

  } // class MbusValuesDurationSinceLastReadout
} // namespace MbusLib

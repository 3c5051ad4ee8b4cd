/*
 * Integer base whose short and long measure units are both the empty string, for values without a
 * physical unit.
 */
namespace MbusLib
{
	public abstract class MbusValueIntegerNoMeasureUnit : MbusValueInteger
	{
		public MbusValueIntegerNoMeasureUnit	(int sizeInBytes, int dataValue) : 
			base (sizeInBytes, dataValue)
		{
		}

		public override string MeasureUnit
		{
			get
			{
				return "";
			}
		}

		public override string MeasureUnitLong
		{
			get
			{
				return "";
			}
		}
	}
}

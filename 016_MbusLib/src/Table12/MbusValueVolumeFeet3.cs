/*
 * Volume value in cubic feet on MbusValueInteger. The constructor passes size and raw integer
 * through. The class sets the Volume name, the unit strings, the VolumeFeet3 id and a PowerOffset
 * of 0.
 */
using CommonTools;
using MbusLib.Table09;


namespace MbusLib.Table12
{
	public class MbusValueVolumeFeet3 : MbusValueInteger
    {
		public MbusValueVolumeFeet3(int sizeInBytes, int dataValue)
			: base(sizeInBytes, dataValue)
		{ }

		// Properties
		#region public properties
		public override string Name { get { return MultiLang.ml.ml_string(99, "Volume"); } }
		public override string MeasureUnit { get { return MultiLang.ml.ml_string(68, "feet^3"); } }
		public override string MeasureUnitLong { get { return MultiLang.ml.ml_string(69, "cubic feet"); } }
		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.VolumeFeet3; } }
		public override int PowerOffset { get { return 0; } }
		#endregion

	}
}

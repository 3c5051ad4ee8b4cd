/*
 * Mass value in tonnes on top of MbusValueInteger. The constructor forwards size and raw integer.
 * The class supplies the name, the unit strings, the MassT id and a PowerOffset of 2 for the base
 * to apply.
 */
using CommonTools;
using MbusLib.Table09;


namespace MbusLib.Table12
{
	public class MbusValueMassT : MbusValueInteger
    {
		public MbusValueMassT(int sizeInBytes, int dataValue)
			: base(sizeInBytes, dataValue)
		{ }

		// Properties
		#region public properties
		public override string Name { get { return MultiLang.ml.ml_string(100, "Mass"); } }
		public override string MeasureUnit { get { return MultiLang.ml.ml_string(66, "t"); } }
		public override string MeasureUnitLong { get { return MultiLang.ml.ml_string(67, "tonn"); } }
		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.MassT; } }
		public override int PowerOffset { get { return 2; } }
		#endregion

	}
}

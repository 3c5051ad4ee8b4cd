/*
 * Reactive-energy value in kVARh on MbusValueInteger. It forwards size and raw integer and sets
 * the shared Energy name, the kVARh unit strings and its id. PowerOffset is 0, so no extra power
 * offset is applied.
 */
using CommonTools;
using MbusLib.Table09;


namespace MbusLib.Table12
{
	public class MbusValueReactiveEnergyKVARh : MbusValueInteger
    {
		public MbusValueReactiveEnergyKVARh(int sizeInBytes, int dataValue)
			: base(sizeInBytes, dataValue)
		{ }

		// Properties
		#region public properties
		public override string Name { get { return MultiLang.ml.ml_string(172, "Energy"); } }
		public override string MeasureUnit { get { return MultiLang.ml.ml_string(62, "kVARh"); } }
		public override string MeasureUnitLong { get { return MultiLang.ml.ml_string(63, "Kilovolt-Ampere-Reactance-hour"); } }
		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.ReactiveEnergyKVARh; } }
        public override int PowerOffset { get { return 0; } }
		#endregion

	}
}

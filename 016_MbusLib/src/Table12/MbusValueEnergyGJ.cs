/*
 * Energy value in gigajoules built on MbusValueInteger. The constructor forwards size and raw
 * integer unchanged. The class sets the name, the short and long unit strings, the EnergyGJ id and
 * a PowerOffset of -1 for the base class to apply.
 */
using CommonTools;
using MbusLib.Table09;


namespace MbusLib.Table12
{
	public class MbusValueEnergyGJ : MbusValueInteger
    {
		public MbusValueEnergyGJ(int sizeInBytes, int dataValue)
			: base(sizeInBytes, dataValue)
		{ }

		// Properties
		#region public properties
		public override string Name { get { return MultiLang.ml.ml_string(172, "Energy"); } }
		public override string MeasureUnit { get { return MultiLang.ml.ml_string(64, "GJ"); } }
		public override string MeasureUnitLong { get { return MultiLang.ml.ml_string(65, "Gigajoule"); } }
		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.EnergyGJ; } }
        /// <summary>
        /// Same offset as MbusValueEnergyMWh, so both energy units are scaled the same way by the
        /// base class.
        /// </summary>
        public override int PowerOffset { get { return -1; } }
		#endregion

	}
}

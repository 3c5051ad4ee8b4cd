/*
 * Manufacturer integer item with no measure unit. The constructor hands size and value to
 * MbusValueIntegerNoMeasureUnit; only the name string and object id are overridden here.
 */
using CommonTools;

namespace MbusLib.Table11
{
	public class MbusValueManufacturer : MbusValueIntegerNoMeasureUnit
    {
		public MbusValueManufacturer(int sizeInBytes, int dataValue)
			: base(sizeInBytes, dataValue)
        { }

		// Properties
		#region public properties
		public override string Name { get { return MultiLang.ml.ml_string(113, "Hersteller"); } }
		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.Manufacturer; } }
		#endregion

	}
}

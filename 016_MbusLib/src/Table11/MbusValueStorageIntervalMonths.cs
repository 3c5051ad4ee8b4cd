/*
 * Storage-interval-in-months integer item with no measure unit. The constructor passes size and
 * value to MbusValueIntegerNoMeasureUnit, and only the name string and EOBJECT_ID are overridden.
 */
using CommonTools;

namespace MbusLib.Table11
{
	public class MbusValueStorageIntervalMonths : MbusValueIntegerNoMeasureUnit
    {
		public MbusValueStorageIntervalMonths(int sizeInBytes, int dataValue)
			: base(sizeInBytes, dataValue)
        { }

		// Properties
		#region public properties
		public override string Name { get { return MultiLang.ml.ml_string(116, "StorageIntervalMonths"); } }
		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.StorageIntervalMonths; } }
		#endregion

	}
}

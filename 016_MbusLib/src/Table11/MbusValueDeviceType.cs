/*
 * Device-type integer item with no measure unit. The size and value go unchanged to
 * MbusValueIntegerNoMeasureUnit, and only the name string and EOBJECT_ID are overridden.
 */
using CommonTools;

namespace MbusLib.Table11
{
	public class MbusValueDeviceType : MbusValueIntegerNoMeasureUnit
    {
		public MbusValueDeviceType(int sizeInBytes, int dataValue)
			: base(sizeInBytes, dataValue)
        { }

		// Properties
		#region public properties
		public override string Name { get { return MultiLang.ml.ml_string(112, "DeviceType"); } }
		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.DeviceType; } }
		#endregion

	}
}

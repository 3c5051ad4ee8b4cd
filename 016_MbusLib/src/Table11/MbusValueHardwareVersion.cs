/*
 * Hardware-version integer item with no measure unit. It forwards size and value to
 * MbusValueIntegerNoMeasureUnit and overrides only the name string and EOBJECT_ID.
 */
using CommonTools;

namespace MbusLib.Table11
{
	public class MbusValueHardwareVersion : MbusValueIntegerNoMeasureUnit
    {
		public MbusValueHardwareVersion(int sizeInBytes, int dataValue)
			: base(sizeInBytes, dataValue)
        { }

		// Properties
		#region public properties
		public override string Name { get { return MultiLang.ml.ml_string(114, "HardwareVersion"); } }
		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.HardwareVersion; } }
		#endregion

	}
}

/*
 * Integer item without a measure unit for listening-window management data type L. Size and value
 * pass unchanged to MbusValueIntegerNoMeasureUnit; this class contributes only the name string and
 * its EOBJECT_ID.
 */
using CommonTools;

namespace MbusLib.Table11
{
	public class MbusValueListeningWindowManagementDataTypeL : MbusValueIntegerNoMeasureUnit
    {
		public MbusValueListeningWindowManagementDataTypeL(int sizeInBytes, int dataValue)
			: base(sizeInBytes, dataValue)
        { }

		// Properties
		#region public properties
		public override string Name { get { return MultiLang.ml.ml_string(117, "ListeningWindowManagementDataTypeL"); } }
		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.ListeningWindowManagementDataTypeL; } }
		#endregion

	}
}

/*
 * Remote-control integer item with no measure unit. It forwards size and value to
 * MbusValueIntegerNoMeasureUnit and supplies only the name string and EOBJECT_ID.
 */
using CommonTools;

namespace MbusLib.Table11
{
	public class MbusValueRemoteControl : MbusValueIntegerNoMeasureUnit
    {
		public MbusValueRemoteControl(int sizeInBytes, int dataValue)
			: base(sizeInBytes, dataValue)
        { }

		// Properties
		#region public properties
		public override string Name { get { return MultiLang.ml.ml_string(119,  "RemoteControl"); } }
		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.RemoteControl; } }
		#endregion

	}
}

/*
 * Error-flag integer item with no measure unit. The constructor forwards size and value to
 * MbusValueIntegerNoMeasureUnit; the class adds only its name string and object id.
 */
using CommonTools;

namespace MbusLib.Table11
{
	public class MbusValueErrorFlag : MbusValueIntegerNoMeasureUnit
    {
		public MbusValueErrorFlag(int sizeInBytes, int dataValue)
			: base(sizeInBytes, dataValue)
        { }

		// Properties
		#region public properties
		public override string Name { get { return MultiLang.ml.ml_string(118, "ErrorFlag"); } }
		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.ErrorFlag; } }
		#endregion

	}
}

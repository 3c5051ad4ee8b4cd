/*
 * Storage-block-size integer item with no measure unit. Size and value go unchanged to
 * MbusValueIntegerNoMeasureUnit; the class overrides only its name string and object id.
 */
using CommonTools;

namespace MbusLib.Table11
{
	public class MbusValueSizeOfStorageBlock : MbusValueIntegerNoMeasureUnit
    {
		public MbusValueSizeOfStorageBlock(int sizeInBytes, int dataValue)
			: base(sizeInBytes, dataValue)
        { }

		// Properties
		#region public properties
		public override string Name { get { return MultiLang.ml.ml_string(115, "SizeOfStorageBlock"); } }
		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.SizeOfStorageBlock; } }
		#endregion

	}
}

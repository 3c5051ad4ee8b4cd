using CommonTools;
using MbusLib.Table09;


namespace MbusLib.Table12
{
	/// <summary>
	/// Volume variant that inherits name, units and parsing from MbusValueVolume, passing size,
	/// value and data field type through. It changes only the object id and a PowerOffset of 2.
	/// </summary>
	public class MbusValueVolumeKM3 : MbusLib.Table09.MbusValueVolume
    {
		public MbusValueVolumeKM3(int sizeInBytes, int dataValue, MbusDataInformationField.EDataFieldType dataFieldType)
			: base(sizeInBytes, dataValue, dataFieldType)
		{ }

		// Properties
		#region public properties
		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.VolumeKM3; } }
		public override int PowerOffset { get { return 2; } }
		/// <summary>
		/// The empty override stops the base class from adjusting the measure prefix.
		/// </summary>
		public override void UpdateMeasurePrefix() { } // stays in m3
		#endregion

	}
}

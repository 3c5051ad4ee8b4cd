namespace Act46ApplicationLib
{
	/// <summary>
	/// Name under which a data collector is shown. This build is no OEM version, so every
	/// collector keeps its own name.
	/// </summary>
	public class OEMVersionExtension
	{
		public string GetOEMCollecterDeviceName(string deviceName_)
		{
			return deviceName_;
		}
	}
}

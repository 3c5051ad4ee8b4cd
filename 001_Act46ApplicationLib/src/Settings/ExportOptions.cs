namespace Act46ApplicationLib.Settings
{
	/// <summary>
	/// Which received devices an export writes; stored by name in the settings.
	/// </summary>
	public enum ExportOptions
	{
		Invalid = 0,
		/// <summary>
		/// only the devices of the imported list
		/// </summary>
		RequestedReceivedDevices,
		/// <summary>
		/// also the devices received in addition
		/// </summary>
		AllDevices
	}
}

/*
 * Serves as the library's entry point: the constructor builds one ReadoutManager and hands that
 * manager's supported-device list to a DeviceFinder, so finder and readout manager share the same
 * set of controllers.
 */
using System.Collections.Generic;
using ACT46Lib.Connection;
using ACT46Lib.Readout;
using CommonTools;
using Communications.Bluetooth;

// ReSharper disable once CheckNamespace
namespace ACT46Lib
{
	public class ACT46WalkBy
	{
		public ACT46WalkBy()
		{
			var readoutManager = new ReadoutManager();
			ReadoutManager = readoutManager;
			SupportedReadoutDevices = readoutManager.SupportedReadoutDevices;
			DeviceFinder = new DeviceFinder(readoutManager.SupportedReadoutDevices);
		}

		public void Shutdown()
		{
			// The check avoids creating the shared Bluetooth manager just to shut it down when
			// nothing has used it.
			if (Singleton<BluetoothManager>.IsInitialized)
			{
				Singleton<BluetoothManager>.Object.Shutdown();
			}
		}

		public IDeviceFinder DeviceFinder { get; private set; }

		public IReadoutManager ReadoutManager { get; private set; }

		public IEnumerable<ISupportedReadoutDevice> SupportedReadoutDevices { get; private set; }
	}
}

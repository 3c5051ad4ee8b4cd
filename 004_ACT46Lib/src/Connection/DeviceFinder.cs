/*
 * Finds devices over USB or Bluetooth and identifies which supported readout device sits behind a
 * chosen connection. Search runs a searcher for the connection type and relays each discovery
 * through NewConnectionFound. IdentifyDevice turns connection data into parameters and, for
 * Bluetooth, waits until a matching COM port appears. It then connects, runs DeviceIdentification
 * on the stream and matches the collector id against the supported devices, which also supply
 * configurations. Blocking steps run on pool tasks so callers can await them.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ACT46Lib.Logging;
using ACT46Lib.Readout;

namespace ACT46Lib.Connection
{
	/// <summary>
	/// Reported in this order through IdentifyDevice's progress callback;
	/// WaitingForSystemInitialization only occurs for Bluetooth while no matching COM port exists
	/// yet.
	/// </summary>
	public enum DeviceFinderIdentificationProgress
	{
		Invalid = 0,
		WaitingForSystemInitialization = 1,
		Connecting = 2,
		Identifiying = 3,
	}

	/// <summary>
	/// IdentifyDevice never returns Invalid. ConnectionError means Connect failed, UnableToIdentify
	/// means there was no valid answer or the call was canceled, and Unsupported means no supported
	/// device accepts the identified id.
	/// </summary>
	public enum DeviceIdentificationResult
	{
		Invalid = 0,
		OK = 1,
		ConnectionError = 2,
		UnableToIdentify = 3,
		Unsupported = 4,
	}

	public enum DeviceIdentificationErrors
	{
		None,
		Disconnected,
		Timeout,
		UnexpectedAnswer,
		Canceled,
		UnknownError,
		UnsupportedDevice,
	}

	public interface IDeviceFinder
	{
		event EventHandler<NewDeviceFoundEventArgs> NewConnectionFound;
		Task Search(ConnectionTypes connectionType_, CancellationToken cancellationToken_ = default(CancellationToken));

		Task<DeviceFinderIdentificationResult> IdentifyDevice(
			ConnectionData connectionData_,
			CancellationToken cancellationToken_,
			Action<DeviceFinderIdentificationProgress> progressAction_ = null);

		DataCollectorConfiguration GetConfiguration(DataCollectorId dataCollectorId_);
	}

	internal class DeviceFinder : IDeviceFinder
	{
		#region Construction / Destruction

		public DeviceFinder(IEnumerable<ISupportedReadoutDevice> supportedReadoutDevices_)
		{
			_supportedReadoutDevices = supportedReadoutDevices_;
		}

		#endregion

		#region Search

		public async Task Search(ConnectionTypes connectionType_, CancellationToken cancellationToken_)
		{
			DeviceSearcher searcher;

			switch (connectionType_)
			{
			case ConnectionTypes.USB:
				searcher = new ComPortSearcher();
				break;
			case ConnectionTypes.Bluetooth:
				searcher = new BluetoothSearcher();
				break;
			default:
				throw new InvalidEnumArgumentException(nameof(connectionType_), (int)connectionType_, typeof(ConnectionTypes));
			}

			searcher.NewDeviceFound += OnNewDeviceFound;
			await searcher.Search(cancellationToken_);
			searcher.NewDeviceFound -= OnNewDeviceFound;
		}

		#endregion

		#region Identification

		public async Task<DeviceFinderIdentificationResult> IdentifyDevice(
			ConnectionData connectionData_,
			CancellationToken cancellationToken_,
			Action<DeviceFinderIdentificationProgress> progressAction_ = null)
		{
			var deviceIdentificationError = DeviceIdentificationErrors.None;

			if (progressAction_ == null)
			{
				// A no-op default lets every later step call the progress action without a null
				// check.
				progressAction_ = delegate { };
			}

			var parameters = connectionData_.Source.Apply(connectionData_);

			// This runs on a pool task because the Bluetooth wait blocks with Thread.Sleep; it may
			// set parameters.ComPort, which Identify then uses.
			await Task.Factory.StartNew(() => ApplyBluetoothWorkaround(parameters, cancellationToken_, progressAction_));

			var identificationResult = DeviceIdentificationResult.Invalid;

			if (!cancellationToken_.IsCancellationRequested)
			{
				progressAction_(DeviceFinderIdentificationProgress.Connecting);
				// Identify blocks on stream I/O, so it runs on a pool task and writes its result
				// and error into the captured locals.
				await Task.Factory.StartNew(() => identificationResult = Identify(parameters, out deviceIdentificationError, cancellationToken_, progressAction_));
			}
			else
			{
				deviceIdentificationError = DeviceIdentificationErrors.Canceled;
				identificationResult = DeviceIdentificationResult.UnableToIdentify;
			}

			return new DeviceFinderIdentificationResult(parameters, identificationResult, deviceIdentificationError);
		}

		/// <summary>
		/// Polls the system COM port list once per second until a port with the device's MAC
		/// address appears or cancellation is requested. On the first miss it starts a single
		/// long-running attempt that connects with the workaround off, which uses the Bluetooth
		/// connector, and then disconnects. Parameters for other connection types pass through
		/// unchanged.
		/// </summary>
		private static void ApplyBluetoothWorkaround(ConnectionParameters parameters, CancellationToken cancellationToken_, Action<DeviceFinderIdentificationProgress> progressAction_)
		{
			if (parameters.ConnectionType == ConnectionTypes.Bluetooth)
			{
				// Wait until the system offers a usable comport...

				var comPortSearcher = new ComPortSearcher();
				Task connectingTask = null;
				while (!cancellationToken_.IsCancellationRequested)
				{
					var port = comPortSearcher.GetComPortList().FirstOrDefault(port_ => port_.MacAddress == parameters.DeviceMacAddress);

					if (port != null)
					{
						parameters.ComPort = port.Name;
						break;
					}

					if (connectingTask == null)
					{
						progressAction_(DeviceFinderIdentificationProgress.WaitingForSystemInitialization);
						connectingTask = Task.Factory.StartNew(() =>
						{
							// Initiate the connection process
							var connectionHelper = new ConnectionHelper(parameters, useBluetoothWorkaround_: false);
							try
							{
								connectionHelper.Connect();
							}
							finally
							{
								connectionHelper.Disconnect();
							}
						}, TaskCreationOptions.LongRunning);
					}

					Thread.Sleep(1000);
				}
			}
		}

		/// <summary>
		/// Returns the configuration from the first supported device that accepts the id, or the
		/// default value when none does.
		/// </summary>
		public DataCollectorConfiguration GetConfiguration(DataCollectorId dataCollectorId_)
		{
			return _supportedReadoutDevices
				.Where(readoutDevice_ => readoutDevice_.CanConnectTo(dataCollectorId_))
				.Select(readoutDevice_ => readoutDevice_.GetConfiguration(dataCollectorId_))
				.FirstOrDefault();
		}

		private DeviceIdentificationResult Identify(ConnectionParameters parameters_, out DeviceIdentificationErrors deviceIdentificationError_, CancellationToken cancellationToken_, Action<DeviceFinderIdentificationProgress> progressAction_)
		{
			deviceIdentificationError_ = DeviceIdentificationErrors.None;

			// With the workaround flag set, a Bluetooth device whose COM port has been resolved
			// connects through the COM port connector.
			var connectionHelper = new ConnectionHelper(parameters_, useBluetoothWorkaround_: true);

			bool isConnected = false;
			try
			{
				if (connectionHelper.Connect())
				{
					progressAction_(DeviceFinderIdentificationProgress.Identifiying);

					var connector = connectionHelper.Connector;
					isConnected = true;
					var deviceIdentification = new DeviceIdentification();
					if (deviceIdentification.Identify(connector.Communication.Stream, cancellationToken_))
					{
						// The identified id is stored on the parameters even when no supported
						// device matches, so the returned result carries it in both cases.
						parameters_.DataCollectorId = deviceIdentification.DataCollectorId;

						var device = _supportedReadoutDevices.FirstOrDefault(device_ => device_.CanConnectTo(parameters_.DataCollectorId));
						if (device != null)
						{
							device.AdjustConnectionParameters(parameters_);
							return DeviceIdentificationResult.OK;
						}

						return DeviceIdentificationResult.Unsupported;
					}

					deviceIdentificationError_ = deviceIdentification.Error;
					return DeviceIdentificationResult.UnableToIdentify;
				}

				return DeviceIdentificationResult.ConnectionError;
			}
			finally
			{
				// When Connect failed there is no connector to release, so Disconnect is only
				// needed after a successful connect.
				if (isConnected) connectionHelper.Disconnect();
			}
		}

		#endregion
		
		private void OnNewDeviceFound(object sender_, NewDeviceFoundEventArgs args_)
		{
			// The delegate is copied before the null check so that an unsubscription in between
			// cannot cause a null call; the finder replaces the searcher as sender.
			var handler = NewConnectionFound;
			if (handler != null) handler(this, args_);
		}

		#region Fields

		public event EventHandler<NewDeviceFoundEventArgs> NewConnectionFound;

		private readonly IEnumerable<ISupportedReadoutDevice> _supportedReadoutDevices;

		#endregion
	}
}

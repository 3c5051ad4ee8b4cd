/*
 * Builds, opens and tears down one device connector from connection parameters, choosing a COM
 * port or Bluetooth connector by connection type. Connect first drops any existing connector,
 * checks the settings that connector needs, initializes it with a key/value dictionary and keeps
 * it only when it opened with a usable stream. Connector and IsConnected expose that state. A
 * shared lock serializes Connect and Disconnect, so one thread cannot replace a connector while
 * another closes it.
 */
using System;
using System.ComponentModel;
using Communications.Comport;
using Communications.Common;
using ACT46Lib.Logging;
using Communications.Bluetooth;

namespace ACT46Lib.Connection
{
	internal class ConnectionHelper
	{
		#region Construction / Destruction

		/// <summary>
		/// Creates the device connection helper.
		/// </summary>
		/// <param name="connectionParameters_">The connection parameters.</param>
		/// <param name="useBluetoothWorkaround_">True, if the Bluetooth workaround should be used. This workaround should only be used for system initialization (disconnection and comport determination).</param>
		public ConnectionHelper(ConnectionParameters connectionParameters_, bool useBluetoothWorkaround_)
		{
			_connectionParameters = connectionParameters_;
			_useBluetoothWorkaround = useBluetoothWorkaround_;
		}

		#endregion


		#region Connect/Disconnect

		/// <summary>
		/// Returns false rather than throwing, because InitializeConnection reports empty settings
		/// and unknown types as exceptions, which are logged here. Disconnect takes the same lock
		/// again inside this lock, which works because C# locks are re-entrant on the owning
		/// thread.
		/// </summary>
		public bool Connect(bool ignoreReceivedData_ = true)
		{
			lock (_connectionLock)
			{
				Disconnect();

				ICommunicationConnector connector;
				try
				{
					connector = InitializeConnection();
				}
				catch (Exception ex)
				{
					Logger.Exception("InitializeConnection failed", ex, LogLevels.Error);
					return false;
				}

				try
				{
					// The connector is kept only when Open succeeds and it exposes a non-null
					// stream; otherwise Connector stays null and the method returns false.
					if (connector != null)
					{
						if (connector.Open(ignoreReceivedData_))
						{
							if (connector.Communication != null)
							{
								if (connector.Communication.Stream != null)
								{
									Connector = connector;
									return true;
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					Logger.Exception("Connection could not be established", ex, LogLevels.Warning);
				}

				return false;
			}
		}

		public void Disconnect()
		{
			// This unlocked check covers the case where there is nothing to close. It is repeated
			// inside the lock because another thread may have cleared Connector in between.
			if (Connector == null)
				return;

			lock (_connectionLock)
			{
				if (Connector == null)
					return;

				// Failures from closing the connector and from closing its stream are swallowed
				// separately, so Connector is reset to null even when closing fails.
				try
				{
					Connector.Close();
				}
				catch
				{
				}

				try
				{
					if (Connector.Communication != null)
					{
						if (Connector.Communication.Stream != null)
						{
							Connector.Communication.Stream.Close();
						}
					}
				}
				catch
				{
				}

				Connector = null;
			}
		}

		#endregion

		#region Connection initialization

		private ICommunicationConnector InitializeConnection()
		{
			ICommunicationConnector connector;

			switch (_connectionParameters.ConnectionType)
			{
				case ConnectionTypes.USB:
					CheckComPortSettings();
					connector = new ComportConnector();
					break;

				case ConnectionTypes.Bluetooth:
					// With the workaround enabled and a COM port already resolved, a Bluetooth
					// device is reached through the COM port connector; otherwise the Bluetooth
					// connector needs a device name and MAC address.
					if (_useBluetoothWorkaround && !string.IsNullOrEmpty(_connectionParameters.ComPort))
					{
						CheckComPortSettings();
						connector = new ComportConnector();
					}
					else
					{
						CheckBluetoothSettings();
						connector = new BlueToothConnector();
					}
					break;

				default:
					throw new InvalidEnumArgumentException();
			}

			var connectionDictionary = new DataValueTypeDictionary();
			connectionDictionary.Add("PortName");

			connectionDictionary.Add("DeviceName");
			connectionDictionary.Add("DeviceMacAddress");
			connectionDictionary.Add("DeviceMBusMode");

			connectionDictionary["PortName"] = _connectionParameters.ComPort;
			connectionDictionary["DeviceName"] = _connectionParameters.DeviceName;
			connectionDictionary["DeviceMacAddress"] = _connectionParameters.DeviceMacAddress;

			connector.Init(connectionDictionary);

			return connector;
		}

		private void CheckComPortSettings()
		{
			CheckString(_connectionParameters.ComPort, "ComPort has an invalid value.");
		}

		private void CheckBluetoothSettings()
		{
			CheckString(_connectionParameters.DeviceName, "DeviceName has an invalid value.");
			CheckString(_connectionParameters.DeviceMacAddress, "DeviceMacAddress has an invalid value.");
		}

		private void CheckString(string str_, string errorMessage_)
		{
			if (string.IsNullOrEmpty(str_))
			{
				throw new InvalidOperationException(errorMessage_);
			}
		}

		#endregion

		#region Properties

		public ICommunicationConnector Connector { get; set; }

		public bool IsConnected
		{
			get
			{
				return Connector != null;
			}
		}

		#endregion

		#region Fields

		private static readonly ILog Logger = LogManager.Current.GetLogger(typeof(ConnectionHelper));
		private readonly object _connectionLock = new object();
		private readonly ConnectionParameters _connectionParameters;
		private readonly bool _useBluetoothWorkaround;

		#endregion
	}
}

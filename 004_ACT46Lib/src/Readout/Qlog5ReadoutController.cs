/*
 * Runs a readout session with a Qlog5 dongle. StartCore identifies the device and publishes its
 * identification as dongle data. It then sets stream timeouts to infinite, creates the Qlog5
 * object and wires its events to the base class callbacks. Up to three ActionScheduler loops are
 * then started: one alternates the wireless M-Bus mode when S1xC1 is requested, one polls the
 * battery level, and one sends heartbeat requests. The parameter-changed and data-received events
 * resume or satisfy these loops. OnListeningFinished stops all the loops, disposes the device and
 * reports how the readout ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using ACT46Lib.Connection;
using ACT46Lib.Logging;
using ACT46Lib.Utilities;
using CommonTools;
using MbusLib;
using Bravovo.Device.Qlog5;
using Bravovo.Device.Qlog5.Parameters;
using Bravovo.Device.Qlog5.Parameters.Enums;
using Bravovo.Protocol.Kerner;

namespace ACT46Lib.Readout
{
	internal class Qlog5ReadoutController : ReadoutController
	{
		private static readonly ILog Logger = LogManager.Current.GetLogger(typeof(Qlog5ReadoutController));
		/// <summary>
		/// Once this flag has been seen in _parametersReceived, each later parameter change
		/// releases the paused battery checker.
		/// </summary>
		private const Qlog5.Parameters RequiredParameters = Qlog5.Parameters.BatteryChargeLevelInPercent;
		private static readonly TimeSpan CheckBatteryStatusInterval = TimeSpan.FromSeconds(60);
		/// <summary>
		/// Used as PauseTimeLimit, so a scheduler waits at most this long for the device to confirm
		/// a request before moving on.
		/// </summary>
		private static readonly TimeSpan PauseLimit = TimeSpan.FromMilliseconds(5500.0); // ~wake-up + startup (4s) + 1s for safety
		private const string QlogV0_5AlbatrosId = "0813.0001.0010";

		private Qlog5 _qlog5;
		/// <summary>
		/// Flags accumulate through OR and are only cleared in StartCore.
		/// </summary>
		private Qlog5.Parameters _parametersReceived;
		private ActionScheduler _mbusModeSwitcher;
		private ActionScheduler _batteryStatusChecker;
		private ActionScheduler _heartbeat;
		/// <summary>
		/// Volatile because the DataReceived handler sets it and the heartbeat scheduler thread
		/// reads and clears it.
		/// </summary>
		private volatile bool _heartbeatReceived = true;
		private List<DescriptionItem> _identificationItems;

		public Qlog5ReadoutController(IReadoutHandler readoutHandler_)
			: base(readoutHandler_)
		{}

		public override bool CanConnectTo(DataCollectorId dataCollectorId_)
		{
			// The pattern is not anchored, so it matches any id that contains "0813.0001.0"
			// followed by three digits.
			return Regex.IsMatch(dataCollectorId_.AlbatrosId, @"0813\.0001\.0\d\d\d");
		}

		public override DataCollectorConfiguration GetConfiguration(DataCollectorId dataCollectorId_)
		{
			if (CanConnectTo(dataCollectorId_))
			{
				var serialNumber = dataCollectorId_.SerialNumber;
				string primaryAddress;
				// Example: serial 11000255 gives 255, written as four hex digits "00FF". Serials
				// outside 11000000..11065535, or devices with other ids, use the decimal serial
				// unchanged.
				if (dataCollectorId_.AlbatrosId == "0813.0001.0010" &&
				    serialNumber >= 11000000 && serialNumber <= 11065535)
				{
					primaryAddress = (serialNumber - 11000000).ToString("X4");
				}
				else
				{
					primaryAddress = serialNumber.ToString();
				}
					return new DataCollectorConfiguration(
						new []
						{
							WirelessMBusModes.S1,
							WirelessMBusModes.C1,
							WirelessMBusModes.S1xC1
						},
						primaryAddress);
			}
			// A null result means this controller does not handle the given collector.
			return null;
		}

		public override void AdjustConnectionParameters(ConnectionParameters parameters_)
		{
			base.AdjustConnectionParameters(parameters_);

			if (parameters_.DataCollectorId.AlbatrosId == QlogV0_5AlbatrosId)
			{
				// A zero interval disables heartbeats entirely, because StartCore only creates the
				// heartbeat scheduler for intervals above zero.
				parameters_.HeartbeatInterval = TimeSpan.Zero;
			}
			else
			{
				parameters_.HeartbeatInterval = TimeSpan.FromSeconds(5);
			}
		}

		protected override void CheckConnectionParameters(ConnectionParameters connectionParameters_)
		{
			if (connectionParameters_.WirelessMBusMode != WirelessMBusModes.S1 &&
				connectionParameters_.WirelessMBusMode != WirelessMBusModes.C1 &&
				connectionParameters_.WirelessMBusMode != WirelessMBusModes.S1xC1)
			{
				throw new ArgumentException(string.Format("Invalid Wireless MBus mode ({0}).", connectionParameters_.WirelessMBusMode));
			}
		}
		

		protected override bool IsBluetoothWorkaroundNecessary()
		{
			return true;
		}

		protected override bool StartCore()
		{
			var stream = Communication.Stream;

			/*The device is already connected, 
			 * so we must ignore any further data comming via
			 * the BlueTooth port.*/
			Communication.IgnoreReceivedData = true;
			// Identification must succeed before the Qlog5 object is created; on failure the
			// readout is reported as ended with an error and nothing else is started.
			var identification = new DeviceIdentification();
			if (!identification.Identify(stream, CancellationToken)) //This is going to turn vib scanner into Remote Control Mode
			{
				OnReadoutEnded(ReadoutStoppingReason.Error);
				return false;
			}

            //expose this information to the app via OnDongleData and Qlog5IdentificationItem
			_identificationItems = identification.UserData.GetList().Cast<DescriptionItem>().ToList();
		    OnDongleData(identification.UserData);


			if (stream.CanTimeout)
			{
                // Errors or Blutooth timeouts will no occur anymore starting from here- BY DESIGN: idea is to wait for parameter changes
				stream.ReadTimeout = Timeout.Infinite;
				stream.WriteTimeout = Timeout.Infinite;
			}

			// Handlers are attached before Start so that no message or parameter change sent right
			// after starting is missed.
			_qlog5 = new Qlog5(stream, new Qlog5Parameters());
			_qlog5.MBusMessageReceived += OnMBusMessageReceived;
			_qlog5.Error += (sender_, args_) => OnError(args_.GetException());
			_qlog5.ParameterChanged += Qlog5OnParameterChanged;

			_parametersReceived = Qlog5.Parameters.None;

			try
			{
                //this call starts receiving of Meterdata. This function only returns when the scanner is controlled to leave remote control mode via a specific command- or when communication is broken (OR cancel action aborts it)
				_qlog5.Start(CancellationToken, OnListeningFinished);
				// A single mode is set once and reported at once. S1xC1 instead alternates S1 and
				// C1, each held for its configured timeslot.
				if (ConnectionParameters.WirelessMBusMode != WirelessMBusModes.S1xC1)
				{
					switch (ConnectionParameters.WirelessMBusMode)
					{
						case WirelessMBusModes.S1:
							_qlog5.WirelessMBusMode = QWirelessMBusModes.ModeS1;
							break;
						case WirelessMBusModes.C1:
							_qlog5.WirelessMBusMode = QWirelessMBusModes.ModeC1;
							break;
						default:
							throw new InvalidEnumArgumentException();
					}
					OnWirelessMBusModeChanged(ConnectionParameters.WirelessMBusMode);
				}
				else
				{
					// After each switch the scheduler pauses until the device reports the new mode
					// (Resume below) or PauseLimit runs out, and only then starts timing the slot.
					_mbusModeSwitcher = new ActionScheduler
					{
						PauseAfterEachJob = true,
						PauseTimeLimit = PauseLimit  // ~wake-up + startup (4s) + 1s for safety
					};
					_mbusModeSwitcher.AddJob(ConnectionParameters.TimeslotSMode, () => SwitchWirelessMBusMode(QWirelessMBusModes.ModeS1));
					_mbusModeSwitcher.AddJob(ConnectionParameters.TimeslotCMode, () => SwitchWirelessMBusMode(QWirelessMBusModes.ModeC1));
					_mbusModeSwitcher.Start();

					// Reports the confirmed mode to the handler before releasing the switcher, so
					// listeners learn of each change as it takes effect.
					_qlog5.ParameterChanged += (sender_, args_) =>
					{
						if (args_.ChangedParameter.HasFlag(Qlog5.Parameters.WirelessMBusMode))
						{
							ForwardWirelessMBusMode(_qlog5.WirelessMBusMode);
							_mbusModeSwitcher.Resume();
						}
					};
				}

				_batteryStatusChecker = new ActionScheduler
				{
					PauseAfterEachJob = true,
					PauseTimeLimit = PauseLimit  // ~wake-up + startup (4s) + 1s for safety
				};
				_batteryStatusChecker.AddJob(CheckBatteryStatusInterval, CheckBatteryStatus);
				// Passing the interval to Start delays the first battery request by 60 s; each
				// request then pauses the loop until Qlog5OnParameterChanged resumes it or
				// PauseLimit elapses.
				_batteryStatusChecker.Start(CheckBatteryStatusInterval);

				if (ConnectionParameters.HeartbeatInterval > TimeSpan.Zero)
				{
					var heartbeatInterval = ConnectionParameters.HeartbeatInterval;
					var minHeartbeatInterval = TimeSpan.FromSeconds(1);
					// Example: a configured 500 ms interval is raised to 1 s.
					if (heartbeatInterval < minHeartbeatInterval)
					{
						heartbeatInterval = minHeartbeatInterval;
					}

					_heartbeatReceived = true;
					_heartbeat = new ActionScheduler();
					_heartbeat.AddJob(heartbeatInterval, SendHeartbeatRequest);
					// Any data from the device counts as a heartbeat, not only the reply to the
					// heartbeat request.
					_heartbeat.Start(heartbeatInterval);

					_qlog5.DataReceived += (sender_, args_) => { _heartbeatReceived = true; };
				}

				OnInitializationFinished();

                /*This allows command time outs to happen in the background without errors 
                 * being generated.*/
				_qlog5.IgnoreCommandTimeout = true;
				return true;
			}
			catch (OperationCanceledException)
			{}
			catch (Exception ex)
			{
				OnError(ex);
			}
			// Reached after cancellation or a reported error; the caller treats false as a failed
			// start.
			return false;
		}

		private void SendHeartbeatRequest()
		{
			// The field is copied first because OnListeningFinished can set it to null on another
			// thread.
			var qlog5 = _qlog5;
			if (qlog5 != null)
			{
				// No data arrived during a whole interval since the last request, so the heartbeat
				// stops itself and the readout ends with an error.
				if (!_heartbeatReceived)
				{
					Logger.Warning("No heartbeat, terminating connection.");
					var heartbeat = _heartbeat;
					_heartbeat = null;
					if (heartbeat != null)
					{
						heartbeat.Stop();
					}
					OnReadoutEnded(ReadoutStoppingReason.Error);
					return;
				}
				_heartbeatReceived = false;
				// Any parameter read works here; the reply only has to produce incoming data that
				// sets _heartbeatReceived.
				qlog5.RequestParameterValue(Qlog5.Parameters.VendorRevision);
			}
		}

		private void SwitchWirelessMBusMode(QWirelessMBusModes mode_)
		{
			var qlog5 = _qlog5;
			if (qlog5 != null)
			{
				qlog5.WirelessMBusMode = mode_;
			}
		}

		private void CheckBatteryStatus()
		{
			if (_qlog5 != null)
			{
				_qlog5.RequestParameterValue(Qlog5.Parameters.BatteryChargeLevelInPercent);
			}
		}

		/// <summary>
		/// Runs as the completion callback passed to Qlog5.Start. It stops every scheduler before
		/// disposing the device, so no job can use the device after disposal.
		/// </summary>
		private void OnListeningFinished()
		{
			if (_mbusModeSwitcher != null)
			{
				_mbusModeSwitcher.Stop();
				_mbusModeSwitcher = null;
			}
			if (_batteryStatusChecker != null)
			{
				_batteryStatusChecker.Stop();
				_batteryStatusChecker = null;
			}
			if (_heartbeat != null)
			{
				_heartbeat.Stop();
				_heartbeat = null;
			}

			_qlog5.Dispose();
			_qlog5 = null;

			// A cancelled token means the stop was requested; any other end of listening counts as
			// an error.
			var reason = CancellationToken.IsCancellationRequested ? ReadoutStoppingReason.Request : ReadoutStoppingReason.Error;
			OnReadoutEnded(reason);
		}

		protected override void StopCore()
		{
			var qlog5 = _qlog5;
			if (qlog5 != null)
			{
                /*This call only returns if a specific command of Qlog5 is executed, which 
                 * controls the Qlog5 to leave remote control mode. */
                qlog5.Stop(Disconnect);
			}
		}

		private void OnMBusMessageReceived(object sender_, MBusMessageReceivedArgs args_)
		{
			MBusMessage message = args_.Message;

			// Messages that MBusUserData72Qlog5 cannot parse, or whose parse yields null, are
			// dropped.
			if (MBusUserData72Qlog5.CanParse(message))
			{
				var userData = MBusUserData72Qlog5.FromQlog5(message);
				if (userData != null)
				{
					OnMBusData(userData);
				}
			}
		}

		private void Qlog5OnParameterChanged(object sender_, Qlog5ParameterChangedEventArgs args_)
		{
			// Flags are OR-ed in, so once the battery level has arrived, every later change of any
			// parameter also refreshes the dongle data.
			_parametersReceived |= args_.ChangedParameter;
			if (_parametersReceived.HasFlag(Qlog5.Parameters.BatteryChargeLevelInPercent))
			{
				UpdateDongleMessage();
			}

			if (_parametersReceived.HasFlag(RequiredParameters))
			{
				_batteryStatusChecker.Resume();
			}
		}

		/// <summary>
		/// Does nothing until identification has run. Otherwise it replaces the battery entry with
		/// id 0x10475, or adds one if none exists, so repeated updates never add duplicates. It
		/// then sends the whole list again.
		/// </summary>
		private void UpdateDongleMessage()
		{
			if (_identificationItems == null)
				return;

			var batteryLevel = new DescriptionItem(0x10475, true, null, _qlog5.BatteryChargeLevelInPercent.ToString(), "%");
			var index = _identificationItems.FindIndex(item_ => item_.Id == 0x10475);
			if (index == -1)
			{
				_identificationItems.Add(batteryLevel);
			}
			else
			{
				_identificationItems[index] = batteryLevel;
			}

			OnDongleData(new Qlog5IdentificationItem(_identificationItems.ToArray()));
		}

		private void ForwardWirelessMBusMode(QWirelessMBusModes mode_)
		{
            // Any device mode other than S1 or C1 is reported as Invalid.
            var newMode = WirelessMBusModes.Invalid;
			switch (mode_)
			{
				case QWirelessMBusModes.ModeS1:
					newMode = WirelessMBusModes.S1;
					break;
				case QWirelessMBusModes.ModeC1:
					newMode = WirelessMBusModes.C1;
					break;
			}

			OnWirelessMBusModeChanged(newMode);
		}

		/// <summary>
		/// Read-only wrapper that lets the identification list travel as dongle data: it is always
		/// valid, has item id 0 and empty raw data, and throws on Parse and Write.
		/// </summary>
		private class Qlog5IdentificationItem : MbusRWItemBase
		{
			private readonly IList _values;

			public Qlog5IdentificationItem(IList values_)
			{
				RawData = new byte[0];
				_values = values_;
			}

			public override bool Valid
			{
				get { return true; }
			}

			public override int ItemId
			{
				get { return 0; }
			}

			public override void Parse(MbusStreamReader streamReader_)
			{
				throw new NotSupportedException();
			}

			public override void Write(MbusStreamWriter streamWriter_)
			{
				throw new NotSupportedException();
			}

			public override IList GetList()
			{
				return _values;
			}

			public override bool ContainsListCollection
			{
				get { return true; }
			}
		}	
	}
}

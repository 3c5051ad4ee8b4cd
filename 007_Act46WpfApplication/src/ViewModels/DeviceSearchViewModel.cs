/*
 * Runs a device-picker window. On load it empties AvailableDevices and starts an asynchronous
 * search through the injected finder. The finder's NewConnectionFound events insert each
 * connection into that list in natural name order. Applying a selected device runs identification
 * behind a cancellable busy dialog that shows progress text, and HandleResult then either stores
 * the ConnectionParameters and closes the window or shows a localized message. Open creates the
 * window through the window manager and then returns the flag that a successful identification
 * sets. Apply and Refresh are re-enabled or disabled whenever the selection or the search flag
 * changes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.Threading;
using Act46ApplicationLib.UiRequest;
using Act46WpfApplication.Utility;
using Act46WpfApplication.Utility.WPF;
using Act46ApplicationLib;
using ACT46Lib.Connection;
using Bravovo.Logger;
using Act46WpfApplication.Managers.WindowManagement;

namespace Act46WpfApplication.ViewModels
{
	public class DeviceSearchViewModel : ViewModelBase
	{
		private readonly IDeviceFinder _deviceFinder;
		private readonly ConnectionTypes _connectionType;
		private static readonly ILog Logger;
        private readonly ViewModelBase _parent;
        /// <summary>
        /// Captures the dispatcher of the thread that constructs the view model, so construction
        /// has to happen on the UI thread for list inserts to be marshalled there.
        /// </summary>
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
		private ConnectionData _selectedDevice;
		private bool _isSearchInProgress;
		private bool _settingsChanged;


		static DeviceSearchViewModel()
		{
			Logger = LogManager.Current.GetLogger(typeof(DeviceSearchViewModel));

			// Registers localized texts for result and error enum values once per type;
			// HandleResult reads them back with EnumText.GetDescription and fills the {0}
			// placeholders with string.Format.
			EnumText.SetDescription(DeviceIdentificationResult.ConnectionError, Utility.MultiLang.ml.ml_string(17,"Es konnte keine Verbindung zum angegebem Gerät/Anschluss aufgebaut werden.\nIst das Gerät eingeschaltet?"));
			EnumText.SetDescription(DeviceIdentificationResult.UnableToIdentify, Utility.MultiLang.ml.ml_string(18,"Das Gerät konnte nicht identifiziert werden{0}\nWurde das richtige Gerät / der richtige Anschluss ausgewählt?"));
			EnumText.SetDescription(DeviceIdentificationResult.Unsupported, Utility.MultiLang.ml.ml_string(19,"Das Gerät mit der Kennung \"{0}\" wird nicht unterstützt."));
            EnumText.SetDescription(DeviceIdentificationErrors.Disconnected, Utility.MultiLang.ml.ml_string(158,"Die Verbindung wurde getrennt."));
            EnumText.SetDescription(DeviceIdentificationErrors.Timeout, Utility.MultiLang.ml.ml_string(159,"Zeitüberschreitung bei der Datenübertragung."));
            EnumText.SetDescription(DeviceIdentificationErrors.UnexpectedAnswer, Utility.MultiLang.ml.ml_string(160,"Das Gerät hat ungültige Daten gesendet."));
			EnumText.SetDescription(DeviceIdentificationErrors.UnknownError, Utility.MultiLang.ml.ml_string(161,"Ein unbekannter Fehler ist aufgetreten."));
		}

		public DeviceSearchViewModel(ViewModelBase parent_, IDeviceFinder deviceFinder_, ConnectionTypes connectionType_)
		{
			_parent = parent_;
			_deviceFinder = deviceFinder_;
			_connectionType = connectionType_;

			this.AvailableDevices = new ObservableCollection<ConnectionData>();
			// Found connections arrive through this event; OnNewConnectionFound routes them
			// through _dispatcher before touching the bound collection.
			deviceFinder_.NewConnectionFound += OnNewConnectionFound;

			this.ApplyCommand = new RelayCommandEx(OnApply);
			this.RefreshCommand = new RelayCommandEx(OnRefresh);
			this.CancelCommand = new RelayCommand(OnCancel);
		}
				
		public RelayCommandEx RefreshCommand { get; private set; }
		public RelayCommandEx ApplyCommand { get; private set; }
		public ICommand CancelCommand { get; private set; }

		public ObservableCollection<ConnectionData> AvailableDevices { get; private set; }

		public ConnectionData SelectedDevice
		{
			get
			{
				return _selectedDevice;
			}
			set
			{
				// Button states are refreshed only when SetProperty reports that the selection
				// actually changed.
				if (SetProperty(ref _selectedDevice, value, "SelectedDevice"))
				{
					UpdateButtonStatus();
				}
			}
		}

		public ConnectionParameters ConnectionParameters { get; private set; }

		private bool IsSearchInProgress
		{
			get
			{
				return _isSearchInProgress;
			}
			set
			{
				// Ignores repeated assignments of the same value, so UpdateButtonStatus runs only
				// on real transitions.
				if (_isSearchInProgress != value)
				{
					_isSearchInProgress = value;
					UpdateButtonStatus();
				}
			}
		}


		private async void OnApply()
		{
			if (SelectedDevice != null)
			{
				var busyController = UiRequestHelpers.OpenBusyDialog(UiRequest, Utility.MultiLang.ml.ml_string(20,"Identifikation"), true);

				try
				{
					// Lets the user abort identification; the dialog's CancellationToken is passed
					// to IdentifyDevice below.
					busyController.CanCancel = true;

					// Maps each progress stage to a status line in the busy dialog; an unlisted
					// stage throws ArgumentOutOfRangeException inside the callback.
					Action<DeviceFinderIdentificationProgress> progressIndicationEventHandler = progress_ =>
						{
							string text;
							switch (progress_)
							{
								case DeviceFinderIdentificationProgress.WaitingForSystemInitialization:
								    text = Utility.MultiLang.ml.ml_string(173,"Warte auf Initialisierung der Gerätetreiber...");
									break;
								case DeviceFinderIdentificationProgress.Connecting:
								    text = Utility.MultiLang.ml.ml_string(172,"Verbinde...");
									break;
								case DeviceFinderIdentificationProgress.Identifiying:
								    text = Utility.MultiLang.ml.ml_string(22,"Identifizierung...");
									break;
								default:
									throw new ArgumentOutOfRangeException("progress_", progress_, null);
							}

							busyController.StatusText = text;
						};

					var identificationResult =
						await _deviceFinder.IdentifyDevice(SelectedDevice, busyController.CancellationToken,
						                                   progressIndicationEventHandler);

					// An UnsupportedDevice error skips HandleResult entirely, so no message
					// appears and the search window stays open.
					if (identificationResult.IdentificationError != DeviceIdentificationErrors.UnsupportedDevice)
					{
						HandleResult(identificationResult.IdentificationResult, identificationResult.IdentificationError,
						             identificationResult.ConnectionParameters);
					}
				}
				finally
				{
					// Closes the busy dialog even when identification throws or is cancelled.
					busyController.Close();
				}
			}
		}

		private void HandleResult(DeviceIdentificationResult identificationResult_, DeviceIdentificationErrors deviceIdentificationError_, ConnectionParameters parameters_)
		{
			Logger.Debug("Identification result: {0}; Error: {1}; Parameters: {2}", identificationResult_, deviceIdentificationError_, parameters_);

			switch (identificationResult_)
			{
				case DeviceIdentificationResult.OK:
					// Parameters are stored and the success flag returned by Open is set only for
					// an OK result without an UnsupportedDevice error, but an OK result closes the
					// window in either case.
					if (deviceIdentificationError_ != DeviceIdentificationErrors.UnsupportedDevice)
					{
						ConnectionParameters = parameters_;
						_settingsChanged = true;
					}
					OnCancel();
					break;
				case DeviceIdentificationResult.ConnectionError:
					var couldNotConnectToDeviceMessage = EnumText.GetDescription(identificationResult_);

					UiRequestHelpers.ShowMessageBox(UiRequest, couldNotConnectToDeviceMessage, Utility.MultiLang.ml.ml_string(23,"Verbindungsfehler"), MessageBoxImage.Hand, MessageBoxButton.OK);
					break;
				case DeviceIdentificationResult.UnableToIdentify:
					// The error description built here is inserted into the {0} of the
					// UnableToIdentify text registered in the static constructor.
					var errorText = EnumText.GetDescription(deviceIdentificationError_, ":\n{0}\n", ".");
					var identificationErrorMessage = string.Format(EnumText.GetDescription(identificationResult_), errorText);

					UiRequestHelpers.ShowMessageBox(UiRequest, identificationErrorMessage, Utility.MultiLang.ml.ml_string(24,"Identifizierungfehler"), MessageBoxImage.Exclamation, MessageBoxButton.OK);
					break;
                case DeviceIdentificationResult.Unsupported:
					OEMVersionExtension OEMExtension = new OEMVersionExtension();
					// Shows the OEM collector device name derived from
					// parameters_.DataCollectorId.Name, so parameters_ must be non-null for an
					// Unsupported result.
					string simName = OEMExtension.GetOEMCollecterDeviceName(
					parameters_.DataCollectorId.Name);
					var unsupportedDeviceMessage = string.Format(EnumText.GetDescription(identificationResult_), simName); 

					UiRequestHelpers.ShowMessageBox(UiRequest, unsupportedDeviceMessage, Utility.MultiLang.ml.ml_string(25,"Nicht unterstütztes Gerät"), MessageBoxImage.Exclamation,
					                                MessageBoxButton.OK);
					break;
				default:
					// Any result value not handled above throws rather than being silently
					// ignored.
					throw new InvalidEnumArgumentException();
			}
		}

		private void OnRefresh()
		{
			StartSearch();
		}

		private void OnCancel()
		{
			UiRequestHelpers.CloseWindow(UiRequest);
		}

		private void OnNewConnectionFound(object sender_, NewDeviceFoundEventArgs args_)
		{
			Logger.Trace("Device found: {0}", args_.ConnectionData);
			
			_dispatcher.InvokeIfNecessary(() =>
				{
					var newDeviceIndex = 0;

					// Steps past every entry whose name sorts at or before the new one under
					// StrCmpLogicalW, which compares digit runs numerically. Example: existing
					// "COM2" and "COM10" with new "COM3": "COM3" ≥ "COM2" advances to index 1,
					// "COM3" < "COM10" stops, and the new entry is inserted at index 1. Equal
					// names are placed after existing ones.
					while (newDeviceIndex < AvailableDevices.Count && Win32Functions.StrCmpLogicalW(args_.ConnectionData.Name, AvailableDevices[newDeviceIndex].Name) >= 0)
					{
						newDeviceIndex++;
					}

					AvailableDevices.Insert(newDeviceIndex, args_.ConnectionData);
				});
		}

		private async void StartSearch()
		{
			var busyDialogController = UiRequestHelpers.OpenBusyDialog(UiRequest, Utility.MultiLang.ml.ml_string(26,"Verbindung suchen"), Utility.MultiLang.ml.ml_string(133,"Suche abbrechen"), true);
			busyDialogController.StatusText = Utility.MultiLang.ml.ml_string(27,"Bitte warten, es werden Verbindungen gesucht...");
			// When the user cancels, the status text changes right away while Search winds down.
			busyDialogController.CancellationToken.Register(() => busyDialogController.StatusText = Utility.MultiLang.ml.ml_string(28,"Suche wird abgebrochen..."));
			try
			{
				Logger.Debug("Searching for devices");

				// Disables Refresh for the whole search; the finally block re-enables it even if
				// Search throws.
				IsSearchInProgress = true;

				// Empties the list before searching so that it holds only the connections this
				// search reports.
				while (AvailableDevices.Count > 0)
				{
					AvailableDevices.RemoveAt(0);
				}

				await _deviceFinder.Search(_connectionType, busyDialogController.CancellationToken);
			}
			finally
			{
				IsSearchInProgress = false;
				busyDialogController.Close();
			}
		}

		public bool Open()
		{
            WindowManager.Default.CreateWindow(this, _parent);
			return _settingsChanged;
		}

		public override void OnLoaded()
		{
			base.OnLoaded();

			// Every load starts a search; Refresh runs the same routine again.
			StartSearch();
		}

		private void UpdateButtonStatus()
		{
			// Apply needs a selection; Refresh stays disabled while a search runs.
			ApplyCommand.IsEnabled = SelectedDevice != null;
			RefreshCommand.IsEnabled = !IsSearchInProgress;
		}
	}
}

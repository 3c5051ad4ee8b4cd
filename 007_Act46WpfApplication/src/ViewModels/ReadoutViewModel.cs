/*
 * Drives one readout of a mobile data collector from the UI. The start command checks the
 * file-based completion state and the connection parameters, opens a busy dialog and passes itself
 * to the readout manager as the handler. The manager's callbacks (connected, started, data, ended
 * or start failed) switch the start and stop commands, IsIdle and the dialogs. While a readout
 * runs, a long-running task ticks once per second to publish the elapsed time and a traffic-light
 * state. Battery changes raise warnings at falling thresholds, and errors are shown to the user at
 * most once per readout.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Act46WpfApplication.Controls;
using Act46WpfApplication.Utility.WPF;
using ACT46Lib.Connection;
using ACT46Lib.Readout;
using ACT46Lib.Misc;
using Act46WpfApplication.Managers;
using Act46ApplicationLib;
using Act46ApplicationLib.ReadoutController;
using Act46ApplicationLib.Settings;
using Act46ApplicationLib.UiRequest;
using Bravovo.Logger;
using System.Collections.Generic;

namespace Act46WpfApplication.ViewModels
{
    public class ReadoutViewModel : ViewModelBase, IReadoutHandler
    {
        private static readonly ILog Logger = LogManager.Current.GetLogger(typeof (ReadoutViewModel));
        /// <summary>
        /// Raw-data log; this class writes only the readout start and end markers to it.
        /// </summary>
        private static readonly ILog RawLogger = LogManager.RawData.GetLogger(typeof (ReadoutViewModel));
        private readonly IReadoutManager _readoutManager;
        private readonly DatabaseManager _databaseManager;

        /// <summary>
        /// Seconds without a new package before the traffic light turns yellow; ControlTime turns
        /// it into a TimeSpan of seconds.
        /// </summary>
        private const int YellowTrafficLightTime = 115;

        /// <summary>
        /// Seconds before the light turns red; e.g. 120 s since the last package gives yellow, 240
        /// s gives red.
        /// </summary>
        private const int RedTrafficLightTime = 235;

        // begin showing battery warnings for 20% and lower charges
        private const int ShowBatteryWarningThreshold = 20;

        // from now on show battery warnings in 5% steps
        private const int ShowBatteryWarningInterval = 5;

        /// <summary>
        /// Receives the dongle and M-Bus data and reports battery charge changes; it is reset at
        /// every start.
        /// </summary>
        private readonly ReadoutModel _readoutModel;

        private string _deviceName;

        private bool _isIdle;

        private DateTime _startDateTime;

        /// <summary>
        /// Time of the last non-additional package; OnNewDevice sets it and the timer loop reads it
        /// to choose the traffic-light colour.
        /// </summary>
        private DateTime _dateTimeofLastPackage;

        /// <summary>
        /// Loop flag of ControlTime; StartTimeControlTask sets it and OnReadoutEnded clears it, so
        /// the loop exits on its next one-second tick.
        /// </summary>
        private bool _readoutRunning;

        /// <summary>
        /// When true, a file-based readout stops itself once no devices are missing. OnStartReadout
        /// clears it if all devices were already received before the start, so such a readout keeps
        /// running.
        /// </summary>
        private bool _stopReadoutIfAllDevicesAreReceived;

        /// <summary>
        /// Raised only when IsIdle actually changes value.
        /// </summary>
        public event EventHandler IdleStatusChanged;

        public ReadoutViewModel(IReadoutManager readoutManager_, DatabaseManager databaseManager_)
        {
            _readoutManager = readoutManager_;
            _databaseManager = databaseManager_;
            // Every new device package from the database manager goes through OnNewDevice, which
            // refreshes the traffic-light timestamp and may end the readout.
            _databaseManager.ReceivedNewDevicePackageModel += OnNewDevice;

            _readoutModel = new ReadoutModel(_databaseManager);
            _readoutModel.BatteryChargeChanged += ReadoutModelOnBatteryChargeChanged;

            StartReadoutCommand = new RelayCommandEx(OnStartReadout);
            StopReadoutCommand = new RelayCommandEx(OnStopReadout);

            // Start is enabled here; StopReadoutCommand is only enabled later, in
            // OnReadoutStarted.
            IsIdle = true;
            StartReadoutCommand.IsEnabled = true;
        }

        /// <summary>
        /// Shows a battery popup when the charge reaches the current threshold, then lowers the
        /// threshold to the next multiple of five below the charge, so the same level does not warn
        /// twice.
        /// </summary>
        private void ReadoutModelOnBatteryChargeChanged(object sender_, EventArgs eventArgs_)
        {
            double batteryChargePercent = _readoutModel.BatteryCharge.Value;
            PopupImage = MessageBoxImage.Warning;
            // NaN means no charge value was transmitted; this popup is shown on every such change
            // and the threshold stays as it is.
            if (double.IsNaN(batteryChargePercent))
            {
                PopupText =
                    MultiLang.ml.ml_string(36, "Der Batteriezustand Ihres Mobilen Datensammlers ist nicht übertragen worden.\nWenden Sie sich bitte an den Support.");
                ShowPopup = true;
            }
            else
            {
                // Negative readings count as 0 %; at 0 % the threshold becomes floor(-1 / 5) * 5 =
                // -5, so no later warning follows.
                batteryChargePercent = Math.Max(0.0, batteryChargePercent);
                if (batteryChargePercent <= _currentShowBatteryWarningThreshold)
                {
                    PopupText = string.Format(
                        MultiLang.ml.ml_string(37, "Der Batteriezustand des Mobilen Datensammlers beträgt nur {0:0.#} %.\n") +
                        MultiLang.ml.ml_string(38, "Falls es zum Abbruch der Verbindung kommt, wechseln Sie bitte die Batterie bzw. laden sie das Gerät.")
                                             , batteryChargePercent);
                    if (batteryChargePercent <= _currentShowBatteryWarningThreshold)
                    {
                        ShowPopup = true;
                        // The next threshold is the multiple of five strictly below the charge:
                        // 18.3 % gives floor(17.3 / 5) * 5 = 15, and exactly 15 % gives floor(14 /
                        // 5) * 5 = 10.
                        _currentShowBatteryWarningThreshold = (int) Math.Floor((batteryChargePercent - 1.0) / 5.0) * 5;
                    }
                }
                // If the charge has risen, this pulls the threshold back up to the multiple of
                // five that lies at least five below the charge. At 18.3 % this gives 10, so 15 is
                // kept; a later 30 % gives 25, which the next line caps.
                _currentShowBatteryWarningThreshold = Math.Max(_currentShowBatteryWarningThreshold, (int)Math.Floor((batteryChargePercent - 5.0) / 5.0) * 5);
                // Caps the threshold at ShowBatteryWarningThreshold, so a recovered battery starts
                // warning again at 20 %.
                _currentShowBatteryWarningThreshold = Math.Min(ShowBatteryWarningThreshold, _currentShowBatteryWarningThreshold);
            }
        }


        private void OnNewDevice(bool isAdditionalDevice_)
        {
            // Only packages that are not additional reset the time used for the traffic light.
            if (!isAdditionalDevice_)
            {
                _dateTimeofLastPackage = DateTime.UtcNow;
            }
            // if it's a SDF / AHW file and _stopReadoutIfAllDevicesAreReceived is set, stop readout as soon as the last device arrives
            switch (_databaseManager.DatabaseSourceFileOption)
            {
                // With no source file there is no list of expected devices, so this handler never
                // stops the readout.
                case DatabaseSourceFileOptions.None:
                    break;
                case DatabaseSourceFileOptions.AHW:
                case DatabaseSourceFileOptions.Plant:
                case DatabaseSourceFileOptions.Sdf:
                    // Stops as soon as the last expected device has arrived, unless the user
                    // started while nothing was missing.
                    if (_databaseManager.MissingDevicesCount == 0 && _stopReadoutIfAllDevicesAreReceived)
                    {
                        OnStopReadout();
                        UiRequest.ShowMessageBox(MultiLang.ml.ml_string(39, "Auslesung abgeschlossen.\nAlle Geräte empfangen.")
                            , MultiLang.ml.ml_string(40, "Auslesung"),
                            MessageBoxImage.Asterisk, MessageBoxButton.OK);
                    }
                    break;
                default:
                    // Option values not listed here throw instead of being ignored.
                    throw new InvalidEnumArgumentException();
            }
        }

        private void OnStartReadout()
        {
            // The per-readout state is reset first, so even a start that is declined or has no
            // collector clears the status text, the error flag and the battery threshold.
            StatusText = null;
            _readoutModel.Reset();
            _errorShownToUser = false;
            _currentShowBatteryWarningThreshold = ShowBatteryWarningThreshold;

            _stopReadoutIfAllDevicesAreReceived = true;
            if (_databaseManager.DatabaseSourceFileOption != DatabaseSourceFileOptions.None)
            {
                if (_databaseManager.MissingDevicesCount == 0)
                {
                    // When every expected device is already present, the user is asked first. No
                    // aborts the start; Yes clears the auto-stop flag so the next package does not
                    // end the readout at once.
                    if (UiRequest.ShowMessageBox(MultiLang.ml.ml_string(41, "Sie haben bereits alle gesuchten Geräte empfangen.\nWollen Sie die Auslesung dennoch starten?")
                        , MultiLang.ml.ml_string(42, "Auslesung starten"), MessageBoxImage.Question, 1,
                                               MessageBoxButton.YesNo) == MessageBoxResult.No)
                    {
                        return;
                    }
                    _stopReadoutIfAllDevicesAreReceived = false;
                }
            }

            var connectionParameters = Act46Settings.Default.GetConnectionParameters();
            Logger.Debug("Connection parameters: " + connectionParameters);
            // With no data collector selected nothing starts, and IsIdle and the commands keep
            // their current state.
            if (connectionParameters.DataCollectorId == null)
            {
                return;
            }

            // Both commands stay disabled while the connection is set up. OnReadoutStarted enables
            // Stop; OnReadoutEnded or OnReadoutStartingFailed enables Start again.
            IsIdle = false;
            StartReadoutCommand.IsEnabled = false;
            StopReadoutCommand.IsEnabled = false;

            OEMVersionExtension oemVersionExtension = new OEMVersionExtension();
            _deviceName = oemVersionExtension.GetOEMCollecterDeviceName(connectionParameters.DataCollectorId.Name);
            // The readout manager gets this busy dialog's cancellation token, and the started,
            // ended or start-failed callback closes the dialog.
            _busyDialogController = UiRequest.OpenBusyDialog(string.Format(MultiLang.ml.ml_string(167, "Verbindungsaufbau ({0})"), _deviceName), true);
            _busyDialogController.StatusText = MultiLang.ml.ml_string(168
                , "Verbindung zum Datensammler wird aufgebaut...");

            // Only in S1xC1 mode does OnWirelessMBusModeChanged write the active mode into
            // StatusText.
            _showStatusText = connectionParameters.WirelessMBusMode == WirelessMBusModes.S1xC1;

            // Passes this instance as the IReadoutHandler, so the callbacks below receive the
            // progress of this readout.
            _readoutManager.StartReadout(connectionParameters, this, _busyDialogController.CancellationToken);
        }

        private void StartTimeControlTask()
        {
            _readoutRunning = true;

            // A dedicated long-running task, because ControlTime blocks in a loop of one-second
            // sleeps until _readoutRunning turns false.
            Task.Factory.StartNew(ControlTime, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Runs on the background task. It resets both timestamps and the traffic light, may keep
        /// the computer awake, then publishes the elapsed time and the light colour once per second
        /// until the readout ends.
        /// </summary>
        private void ControlTime()
        {
            _startDateTime = DateTime.UtcNow;
            _dateTimeofLastPackage = DateTime.UtcNow;
            _databaseManager.DevicePackageReceivedState = TrafficLightViewModel.TrafficLightState.Green;
            _databaseManager.TimeSinceReadoutStarted = TimeSpan.MinValue.ToString();
            // before readout started prevent the computer from going to sleep, once readout is started, we are using "our" functionality to prevent going to sleep
            bool autoSleepDuringReadout = Act46Settings.Default.PreventComputerFromGoingToSleepDuringReadout;
            if (autoSleepDuringReadout)
            {
                // ES_CONTINUOUS keeps the execution state until it is changed again,
                // ES_SYSTEM_REQUIRED blocks system sleep, and ES_DISPLAY_REQUIRED also keeps the
                // display on.
                EXECUTION_STATE esFlags = EXECUTION_STATE.ES_SYSTEM_REQUIRED | EXECUTION_STATE.ES_CONTINUOUS;
                if (Act46Settings.Default.PreventDisplayFromTurningOffDuringReadout)
                {
                    esFlags |= EXECUTION_STATE.ES_DISPLAY_REQUIRED;
                }
                Logger.Debug("SetThreadExecutionState: " + esFlags);
                // The state belongs to the calling thread; the reset in the finally block runs on
                // this same task thread.
                Win32Functions.SetThreadExecutionState(esFlags);
            }

            try
            {
                while (_readoutRunning)
                {
                    TimeSpan timeoverAll = DateTime.UtcNow - _startDateTime;

                    // The elapsed-time string is written through the UI dispatcher, and Invoke
                    // waits until the UI thread has applied it.
                    Application.Current.Dispatcher.Invoke(() =>
                        _databaseManager.TimeSinceReadoutStarted = timeoverAll.ToString("hh\\:mm\\:ss"));
                    TimeSpan timeSinceLastPackage = DateTime.UtcNow - _dateTimeofLastPackage;

                    // The colour comes from the time since the last package: up to 115 s green,
                    // over 115 s yellow, over 235 s red.
                    if (timeSinceLastPackage > new TimeSpan(0, 0, 0, YellowTrafficLightTime))
                    {
                        if (timeSinceLastPackage > new TimeSpan(0, 0, 0, RedTrafficLightTime))
                        {
                            _databaseManager.DevicePackageReceivedState = TrafficLightViewModel.TrafficLightState.Red;
                        }
                        else
                        {
                            _databaseManager.DevicePackageReceivedState = TrafficLightViewModel.TrafficLightState.Yellow;
                        }
                    }
                    else
                    {
                        _databaseManager.DevicePackageReceivedState = TrafficLightViewModel.TrafficLightState.Green;
                    }

                    // Sleeps until the next whole second since the start: at 3.250 s elapsed it
                    // sleeps 750 ms, so the ticks do not drift by the loop's own run time.
                    Thread.Sleep(1000 - timeoverAll.Milliseconds);
                }
            }
            finally
            {
                // Runs when the loop ends or throws, so the keep-awake request is withdrawn in
                // both cases.
                if (autoSleepDuringReadout)
                {
                    Logger.Debug("SetThreadExecutionState: " + EXECUTION_STATE.ES_CONTINUOUS);
                    // rest state (allow to go to sleep, but after Act.46 App is closed).
                    Win32Functions.SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS);
                }
            }
        }

        /// <summary>
        /// Only asks the manager to stop; the commands, IsIdle and the timer loop are reset in
        /// OnReadoutEnded, not here.
        /// </summary>
        private void OnStopReadout()
        {
            Logger.Info("Stopping readout");
            _readoutManager.StopReadout();
        }

        /// <summary>
        /// Closes the given dialog but clears _busyDialogController only if it is that same
        /// instance, so closing the split dialog leaves the connection dialog reference alone.
        /// </summary>
        private void CloseBusyDialog(IBusyDialogController busyDialogControler_)
        {
            if (busyDialogControler_ != null)
            {
                busyDialogControler_.Close();
                if (ReferenceEquals(busyDialogControler_, _busyDialogController))
                {
                    _busyDialogController = null;
                }
                busyDialogControler_ = null;
            }
        }

        #region Callbacks

        /// <summary>
        /// Second stage of connecting: updates the text of the busy dialog opened in
        /// OnStartReadout.
        /// </summary>
        public void OnConnected()
        {
            _busyDialogController.StatusText = MultiLang.ml.ml_string(170
                , "Datensammler wird initialisiert...");
        }

        /// <summary>
        /// From here on the readout runs: Stop becomes usable, the once-per-second timer starts and
        /// the connection dialog closes.
        /// </summary>
        public void OnReadoutStarted()
        {
            Logger.Info("Readout started");
            RawLogger.Debug("Readout started");
            StopReadoutCommand.IsEnabled = true;
            StartTimeControlTask();
            _databaseManager.ReceivedDevicesCounter = 0;

            CloseBusyDialog(_busyDialogController);
        }

        #region OnReadoutEnded
        /// <summary>
        /// Final callback. It closes the connection dialog, stops the timer loop and clears the
        /// traffic light, then either splits a multi-import database or reports the result.
        /// </summary>
        public void OnReadoutEnded(ReadoutStoppingReason reason_)
        {
            Logger.Info("Readout ended because of: " + reason_);
            RawLogger.Debug("Readout ended");
            CloseBusyDialog(_busyDialogController);

            // Start stays disabled until the queued action runs, and the wait cursor marks that
            // time; the action also removes the cursor.
            Mouse.OverrideCursor = Cursors.Wait;
            ReadoutModel.QueueAction(() =>
                                     {
                                         StartReadoutCommand.IsEnabled = true;
                                         StopReadoutCommand.IsEnabled = false;
                                         IsIdle = true;
                                         Mouse.OverrideCursor = null;
                                     });

            // Ends the ControlTime loop at its next tick, within about a second.
            _readoutRunning = false;
            _databaseManager.DevicePackageReceivedState = TrafficLightViewModel.TrafficLightState.None;

            // After an error no split is tried. Otherwise a multi-import readout splits its merged
            // database on a background task with its own busy dialog and reports the result
            // afterwards.
            if (reason_ != ReadoutStoppingReason.Error
                && _databaseManager.CalledforMultiImport)
            {
                var busyDialog = UiRequest.OpenBusyDialog(MultiLang.ml.ml_string(206
                    , "Splitten"), false);
                busyDialog.StatusText = MultiLang.ml.ml_string(207
                    , "Splitten der Multimerge DB...");
                Task.Factory.StartNew(() => StartSplitDb(busyDialog, reason_));
            }
            else
                CheckErrorShowToUser(reason_);
        }

        /// <summary>
        /// Shows the generic connection error only if no error was shown during this readout.
        /// OnReadoutError sets the same flag, so a detailed message is not followed by this one.
        /// </summary>
        private void CheckErrorShowToUser(ReadoutStoppingReason reason_)
        {
            if (!_errorShownToUser)
            {
                _errorShownToUser = true;
                if (reason_ == ReadoutStoppingReason.Error)
                {
                    UiRequest.ShowMessageBox(MultiLang.ml.ml_string(138, "Die Auslesung wurde mit folgendem Fehler beendet:") + "\n" + MultiLang.ml.ml_string(139, "Die Verbindung zum Datensammler ist gestört."), MultiLang.ml.ml_string(44, "Fehler beim Auslesen"), MessageBoxImage.Error, MessageBoxButton.OK);
                }
            }

            StatusText = null;
        }

        /// <summary>
        /// An exception from the split goes to OnReadoutError, which sets _errorShownToUser, so the
        /// CheckErrorShowToUser call that follows shows no second message.
        /// </summary>
        private void StartSplitDb(IBusyDialogController busyDialog_, ReadoutStoppingReason reason_)
        {
            try
            {
                _databaseManager.SplitMultiMergeDb(busyDialog_);
            }
            catch (Exception ex)
            {
                OnReadoutError(ex);
            }
            finally
            {
                CloseBusyDialog(busyDialog_);
            }

            CheckErrorShowToUser(reason_);
        }        
        
        #endregion

        /// <summary>
        /// Set by the first error message of a readout and reset in OnStartReadout, which limits
        /// error messages to one per readout.
        /// </summary>
        private bool _errorShownToUser;
        private string _statusText;
        private IBusyDialogController _busyDialogController;
        /// <summary>
        /// Charge percentage at or below which the next battery warning appears; it starts at 20
        /// for each readout.
        /// </summary>
        private int _currentShowBatteryWarningThreshold;
        private bool _showStatusText;

        /// <summary>
        /// The connection could not be set up: shows a hint to check that the data collector is on,
        /// re-enables Start and closes the busy dialog.
        /// </summary>
        public void OnReadoutStartingFailed()
        {
            Logger.Info("Readout start failed");
            OEMVersionExtension oemVersionExtension = new OEMVersionExtension();
            _deviceName = oemVersionExtension.GetOEMCollecterDeviceName(_deviceName);

            var deviceIsOffText = string.Format(MultiLang.ml.ml_string(45, "Verbindung zum {0} konnte nicht hergestellt werden.\n\nIst der Datensammler eingeschaltet?"), _deviceName);

            UiRequest.ShowMessageBox(deviceIsOffText
                , MultiLang.ml.ml_string(46, "Fehler beim Verbindungsaufbau"),
                MessageBoxImage.Error,
                MessageBoxButton.OK);

            StartReadoutCommand.IsEnabled = true;
            IsIdle = true;

            CloseBusyDialog(_busyDialogController);
        }

        /// <summary>
        /// Logs every error but shows only the first one per readout.
        /// </summary>
        public void OnReadoutError(Exception details_)
        {
            Logger.Exception("Error during readout", details_);
            if (_errorShownToUser)
            {
                return;
            }

            _errorShownToUser = true;
            var aggregateEx_ = details_ as AggregateException;
            // The plural heading is used only for an AggregateException with more than one inner
            // exception; e.g. two inner exceptions give the plural heading followed by two lines,
            // one per exception.
            StringBuilder errorText
                = new StringBuilder((aggregateEx_ != null && aggregateEx_.InnerExceptions.Count > 1)
                ? MultiLang.ml.ml_string(140, "Die Auslesung wurde mit folgenden Fehlern beendet:")
                : MultiLang.ml.ml_string(138, "Die Auslesung wurde mit folgendem Fehler beendet:"));

            // An AggregateException without inner exceptions falls through to the else branch and
            // shows its own message.
            if (aggregateEx_ != null
                && aggregateEx_.InnerExceptions.Count > 0)
            {
                foreach (var innerException in aggregateEx_.InnerExceptions)
                {
                    errorText.AppendLine();
                    errorText.Append(GetExceptionMessage(innerException));
                }
            }
            else
            {
                errorText.Append(GetExceptionMessage(details_));
            }

            UiRequest.ShowMessageBox(errorText.ToString(), MultiLang.ml.ml_string(44, "Fehler beim Auslesen"), MessageBoxImage.Error, MessageBoxButton.OK);
        }

        /// <summary>
        /// An end of stream on the connection is shown as the connection-disturbed text instead of
        /// the raw exception message.
        /// </summary>
        private static string GetExceptionMessage(Exception exception_)
        {
            if (exception_ is System.IO.EndOfStreamException)
            {
                return MultiLang.ml.ml_string(139, "Die Verbindung zum Datensammler ist gestört.");
            }
            return exception_.Message;
        }

        /// <summary>
        /// Data callbacks are passed unchanged to the readout model.
        /// </summary>
        public void OnDongleData(IEnumerable<MBusItem> mbusItems_)
        {
            _readoutModel.OnDongleData(mbusItems_);
        }

        public void OnWirelessMBusModeChanged(WirelessMBusModes newMode_)
        {
            if (_showStatusText)
            {
                StatusText = string.Format(MultiLang.ml.ml_string(153
                    , "Aktiv: {0}"), newMode_);
            }
        }

        public void OnMbusData(IEnumerable<MBusItem> mbusItems_)
        {
            _readoutModel.OnMbusData(mbusItems_);
        }
        #endregion

        #region Properties

        public RelayCommandEx StartReadoutCommand { get; private set; }

        public RelayCommandEx StopReadoutCommand { get; private set; }

        /// <summary>
        /// Gets or sets if idle. 
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is idle; otherwise, <c>false</c> .
        /// </value>
        public bool IsIdle
        {
            get { return _isIdle; }
            // Raises IdleStatusChanged only when SetProperty reports a change; the handler is
            // copied first, so a concurrent unsubscribe cannot null it between the check and the
            // call.
            private set
            {
                var valueChanged = SetProperty(ref _isIdle, value);
                if (valueChanged)
                {
                    var tmp = IdleStatusChanged;
                    tmp?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private bool _showPopup;
        /// <summary>
        /// The setter is public, unlike those of PopupText and PopupImage, so a binding can write
        /// the value back.
        /// </summary>
        public bool ShowPopup
        {
            get { return _showPopup; }
            set { SetProperty(ref _showPopup, value); }
        }

        private string _popupText;
        public string PopupText
        {
            get { return _popupText; }
            private set { SetProperty(ref _popupText, value); }
        }

        private MessageBoxImage _popupImage;
        public MessageBoxImage PopupImage
        {
            get { return _popupImage; }
            private set { SetProperty(ref _popupImage, value); }
        }

        /// <summary>
        /// Cleared at the start and end of a readout; in S1xC1 readouts it holds the active mode.
        /// </summary>
        public string StatusText
        {
            get { return _statusText; }
            set { SetProperty(ref _statusText, value); }
        }

        #endregion
    }
}

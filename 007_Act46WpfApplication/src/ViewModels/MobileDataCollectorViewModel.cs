using System;
using System.Collections.ObjectModel;
using ACT46Lib.Connection;
using Act46ApplicationLib;
using Act46ApplicationLib.Settings;
using System.Linq;

namespace Act46WpfApplication.ViewModels
{
    /// <summary>
    /// ViewModel for the Params tab of the Mobiles Auslesen window.
    /// Due to a legacy this view model represents also the state of the mobile data collector related controls in other tabs.
    /// </summary>
    public class MobileDataCollectorViewModel : ViewModelBase
    {
        private readonly Act46Settings.ConnectionSettings _settings;
        private readonly IDeviceFinder _deviceFinder;
        private MbusModeViewModel _selectedMbusModeViewModel;
        private bool _isMbusModeSelectionEnabled;
        private DataCollectorId _collectorId;
        private string _dataCollectorName;
        private bool _hasValidDeviceConfiguration;
        private int _timeslotSMode;
        private int _timeslotCMode;
        private string _timeslotSModeTextBox;
        private string _timeslotCModeTextBox;

        public MobileDataCollectorViewModel(Act46Settings.ConnectionSettings settings_, ConnectionTypes connectionType_, IDeviceFinder deviceFinder_)
        {
            AvailableMbusModeViewModels = new ObservableCollection<MbusModeViewModel>();
            ConnectionType = connectionType_;
            _settings = settings_;
            _deviceFinder = deviceFinder_;
            UpdateAvailableMBusModes();
        }

        /// <summary>
        /// Used when binding to Source or Destination selectors.
        /// </summary>
        public override string ToString()
        {
            return ConnectionType.GetDescription();
        }

        /// <summary>
        /// Read available M-Bus modes and update the combobox.
        /// </summary>
        private void UpdateAvailableMBusModes()
        {
            AvailableMbusModeViewModels.Clear();

            if (CollectorId == null)
            {
                ClearDataCollector();
                return;
            }

            var selectedMode =
                SelectedMbusMode
                ?? _settings.WirelessMBusMode;

            var configuration = _deviceFinder.GetConfiguration(CollectorId);

            if (configuration != null)
            {
                foreach (var mode in configuration.AvailableMBusModes)
                {
                    AvailableMbusModeViewModels.Add(new MbusModeViewModel(mode));
                }

                SelectedMbusMode = selectedMode;

                HasValidDeviceConfiguration = true;

                OEMVersionExtension oemVersionExtension = new OEMVersionExtension();
                var oemCollecterDeviceName = oemVersionExtension.GetOEMCollecterDeviceName(CollectorId.Name);
                DataCollectorName = $"{oemCollecterDeviceName} ({configuration.DataCollectorIdentification})";
                IsMbusModeSelectionEnabled = AvailableMbusModeViewModels.Count > 1;
            }
            else
            {
                ClearDataCollector();
            }
        }

        private void ClearDataCollector()
        {
            DataCollectorName = MultiLang.ml.ml_string(35, "Kein Datensammler ausgewählt.");
            IsMbusModeSelectionEnabled = false;
            HasValidDeviceConfiguration = false;
        }

        private T Select<T>(System.Collections.Generic.IList<T> availableItems_, Func<T, bool> selector_, int defaultIndex_ = 0)
            where T : class
        {
            if (availableItems_.Count == 0)
            {
                return default(T);
            }

            var found = availableItems_.FirstOrDefault(selector_);
            if (found == null)
            {
                found = availableItems_[defaultIndex_];
            }
            return found;
        }

        private static string /*value_ or oldValue_ as string*/
            EnsureStringValueIsInRage(string value_, string oldValue_, int min_, int max_, out int /*value_ or oldValue_ as int*/ valueAsInt_)
        {
            if (!int.TryParse(value_, out valueAsInt_))
            {
                // if not valid take old value (which is must produce valid integer)
                int.TryParse(oldValue_, out valueAsInt_);
            }

            valueAsInt_ = Math.Max(min_, Math.Min(valueAsInt_, max_));
            return valueAsInt_.ToString();
        }

        /// <summary>
        /// The selected data collector identifier.
        /// </summary>
        public DataCollectorId CollectorId
        {
            get { return _collectorId; }
            set
            {
                if (_collectorId == value)
                {
                    return;
                }

                _collectorId = value;
                UpdateAvailableMBusModes();
            }
        }

        /// <summary>
        /// Type of connection like serial RS-232, wireless M-Bus, TCP/IP and so on.
        /// </summary>
        /// <remarks>Must be readonly because it's used as a key for the storage of device finders in a dictionary.</remarks>
        public ConnectionTypes ConnectionType { get; private set; }


        /// <summary>
        /// Name of data collector and its identifier.
        /// </summary>
        public string DataCollectorName
        {
            get { return _dataCollectorName; }
            private set { SetProperty(ref _dataCollectorName, value); }
        }

        /// <summary>
        /// Available M-Bus modes that are selectable in the combo box and get bound to <see cref="SelectedMbusMode" />.
        /// </summary>
        public ObservableCollection<MbusModeViewModel> AvailableMbusModeViewModels { get; private set; }

        /// <summary>
        /// Selected M-Bus mode. Is null if not set yet or read from data collector.
        /// </summary>
        public WirelessMBusModes? SelectedMbusMode
        {
            get { return SelectedMbusModeViewModel?.MbusMode; }
            set
            {
                SelectedMbusModeViewModel = Select(AvailableMbusModeViewModels,
                    (mode_) => mode_.MbusMode == value);
            }
        }

        /// <summary>
        /// ViewModel for the combo box that holds the selected M-Bus mode. Use this within your binding instead of. <see cref="SelectedMbusMode" />.
        /// </summary>
        public MbusModeViewModel SelectedMbusModeViewModel
        {
            get
            {
                return _selectedMbusModeViewModel;
            }
            set { SetProperty(ref _selectedMbusModeViewModel, value); }
        }

        /// <summary>
        /// <c>True</c> if user can change M-Bus mode (e.g. a dual mode data collector is connected without preset).
        /// </summary>
        public bool IsMbusModeSelectionEnabled
        {
            get { return _isMbusModeSelectionEnabled; }
            private set { SetProperty(ref _isMbusModeSelectionEnabled, value); }
        }

        /// <summary>
        /// Set to <c>true</c> if a valid configuration was found otherwise <c>false</c>.
        /// </summary>
        public bool HasValidDeviceConfiguration
        {
            get { return _hasValidDeviceConfiguration; }
            private set { SetProperty(ref _hasValidDeviceConfiguration, value); }
        }

        public int TimeslotSMode
        {
            get { return _timeslotSMode; }
            set
            {
                value = Math.Max(1, Math.Min(value, 300));
                if (SetProperty(ref _timeslotSMode, value))
                    TimeslotSModeTextBox = value.ToString();
            }
        }

        public int TimeslotCMode
        {
            get { return _timeslotCMode; }
            set
            {
                value = Math.Max(1, Math.Min(value, 300));
                if (SetProperty(ref _timeslotCMode, value))
                    TimeslotCModeTextBox = value.ToString();
            }
        }

        public string TimeslotSModeTextBox
        {
            get { return _timeslotSModeTextBox; }
            set
            {
                int valueInRange;
                var stringValueInRange = EnsureStringValueIsInRage(value, _timeslotSModeTextBox, min_: 1,max_: 300, valueAsInt_: out valueInRange);
                if (SetProperty(ref _timeslotSModeTextBox, stringValueInRange))
                    TimeslotSMode = valueInRange;
            }
        }

        public string TimeslotCModeTextBox
        {
            get { return _timeslotCModeTextBox; }
            set
            {
                int valueInRange;
                var stringValueInRange = EnsureStringValueIsInRage(value, _timeslotCModeTextBox, min_: 1, max_: 300, valueAsInt_: out valueInRange);
                if (SetProperty(ref _timeslotCModeTextBox, stringValueInRange))
                    TimeslotCMode = valueInRange;
            }
        }
    }
}

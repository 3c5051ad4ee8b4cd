/*
 * Backs a settings window: it loads language, export mode, database folder, privacy warning, zoom
 * and the USB and Bluetooth data collector setup from Act46Settings.Default in ResetSettings, lets
 * bound commands edit them, and writes them back and saves in OnConfirmSettings. Some properties
 * (DatabasePath, ShowPrivacyWarningOnExport) read and write Act46Settings.Default directly, so a
 * snapshot of the privacy flag is kept to undo unconfirmed changes on cancel. Cancelling calls
 * ResetSettings to discard edits and closes the window. A device search can replace the connection
 * parameters of the active connection type. Validity of that device setup is reported through
 * IsDeviceConfigurationValidChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Act46ApplicationLib;
using Act46ApplicationLib.Settings;
using Act46ApplicationLib.UiRequest;
using Act46WpfApplication.Utility.WPF;
using Act46WpfApplication.ViewModels;
using ACT46Lib.Connection;

namespace Act46WpfApplication.Managers
{
    public class SettingsManager : ViewModelBase
    {
        /// <summary>
        /// Two export choices; each gets a label and a description from MultiLang.ml.ml_string by
        /// numeric key, an ExportOptions value and one or two brushes. ResetSettings picks among
        /// these by matching ExportOption against the saved mode.
        /// </summary>
        readonly List<ExportOptionViewModel> _exportOptions = new List<ExportOptionViewModel>
                                                                  {
                                                                      new ExportOptionViewModel(
                                                                          MultiLang.ml.ml_string(
                                                                              53,
                                                                              "Angeforderte empfangene Geräte"),
                                                                          Act46ApplicationLib.Settings.ExportOptions.RequestedReceivedDevices,
                                                                          new Brush[] {Brushes.Lime})
                                                                          {
                                                                              // Both descriptions end with the same note (key
                                                                              // 113), joined to the first text by
                                                                              // Environment.NewLine.
                                                                              DescriptionText =
                                                                                  MultiLang.ml.ml_string(
                                                                                      114,
                                                                                      "Nur die gefundenen Geräte werden exportiert.") +
                                                                                  Environment.NewLine +
                                                                                  MultiLang.ml.ml_string(
                                                                                      113,
                                                                                      "Hinweis: Die Exportoption betrifft nicht den Export in eine AHW-Datei!")
                                                                          },
                                                                      new ExportOptionViewModel(
                                                                          MultiLang.ml.ml_string(
                                                                              54,
                                                                              "Alle empfangenen Geräte"),
                                                                          Act46ApplicationLib.Settings.ExportOptions.AllDevices,
                                                                          new Brush[] {Brushes.Lime, Brushes.Turquoise})
                                                                          {
                                                                              DescriptionText =
                                                                                  MultiLang.ml.ml_string(
                                                                                      132,
                                                                                      "Es werden die gefundenen und\r\ndie zusätzlich empfangenen Geräte exportiert.") + Environment.NewLine +
                                                                                  MultiLang.ml.ml_string(
                                                                                      113,
                                                                                      "Hinweis: Die Exportoption betrifft nicht den Export in eine AHW-Datei!")
                                                                          }
                                                                  };
        readonly IDeviceFinder _deviceFinder;
        readonly MobileDataCollectorViewModel _usbMobileDataCollectorViewModel;
        readonly MobileDataCollectorViewModel _bluetoothMobileDataCollectorViewModel;
        /// <summary>
        /// Used only to close the database before the application restarts after a language change.
        /// </summary>
        Act46MainWindowViewModel _mainwindow;
        MobileDataCollectorViewModel _mobileDataCollectorViewModel;
        /// <summary>
        /// Per-type connection parameters, loaded in ResetSettings, replaced by a successful device
        /// search and copied into the settings on confirm.
        /// </summary>
        ConnectionParameters _comPortConnectionParameters;
        ConnectionParameters _bluetoothConnectionParameters;
        /// <summary>
        /// Cached so IsDeviceConfigurationValidChanged fires only when the value really flips.
        /// </summary>
        bool _isDeviceConfigurationValid;
        bool _hasDatabasePathChanged;
        LanguagesList _languagesList;
        string _newDatabasePath;
        Language _selectedLanguage;
        ExportOptionViewModel _selectedExportOption;

        /// <summary>
        ///   Raised when <see cref="IsDeviceConfigurationValid" /> has changed.
        /// </summary>
        public event EventHandler IsDeviceConfigurationValidChanged;

        /// <summary>
        /// The order matters: both collector view models and AvailableConnectionTypes must exist,
        /// and the privacy snapshot must be taken, before ResetSettings, which indexes
        /// AvailableConnectionTypes and restores the flag from that snapshot.
        /// </summary>
        public SettingsManager(IDeviceFinder deviceFinder_, Act46MainWindowViewModel mainwindow_)
        {
            _deviceFinder = deviceFinder_;
            _mainwindow = mainwindow_;
            _usbMobileDataCollectorViewModel = new MobileDataCollectorViewModel(Act46Settings.Default.USBSettings,
                                                                                ConnectionTypes.USB, deviceFinder_);
            _bluetoothMobileDataCollectorViewModel = new MobileDataCollectorViewModel(
                Act46Settings.Default.BluetoothSettings, ConnectionTypes.Bluetooth, deviceFinder_);

            RegisterCommands();

            // Index 0 is USB and index 1 is Bluetooth; ResetSettings relies on this order when
            // choosing the active collector.
            AvailableConnectionTypes = new[] { _usbMobileDataCollectorViewModel, _bluetoothMobileDataCollectorViewModel };

            SaveShowPrivacyWarningDefault();

            ResetSettings();
        }

        /// <summary>
        /// Rereads every edited value from Act46Settings.Default, so any change not confirmed is
        /// dropped; used both at construction and on cancel.
        /// </summary>
        public void ResetSettings()
        {
            var settings = Act46Settings.Default;
            SelectedLanguage =
                LanguagesList.Find(language_ => language_.Culture.ToString() == settings.SelectedLanguage);
            // Set first to index 0 and then overwritten by the Find below; Find gives null when no
            // entry matches the saved mode.
            SelectedExportOption = ExportOptions[0];

            _comPortConnectionParameters = settings.USBSettings.AsParameters();
            _bluetoothConnectionParameters = settings.BluetoothSettings.AsParameters();
            // The DatabasePath setter writes the same value back and raises change notices;
            // NewDatabasePath is then set equal, which makes HasDatabasePathChanged false.
            DatabasePath = settings.DatabasePath;
            NewDatabasePath = settings.DatabasePath;
            // Undoes any direct write the privacy checkbox made to the settings since the last
            // snapshot.
            ShowPrivacyWarningOnExport = ShowPrivacyWarningOnExportDefaultSetting;
            SelectedExportOption =
                ExportOptions.Find(option_ => option_.ExportOption == settings.SelectedExportMode);

            NewDatabasePath = DatabasePath;

            _comPortConnectionParameters = settings.USBSettings.AsParameters();
            _bluetoothConnectionParameters = settings.BluetoothSettings.AsParameters();
            _usbMobileDataCollectorViewModel.CollectorId = settings.USBSettings.DeviceIdentification;
            _usbMobileDataCollectorViewModel.SelectedMbusMode = settings.USBSettings.WirelessMBusMode;
            _usbMobileDataCollectorViewModel.TimeslotSMode = settings.USBSettings.TimeslotSMode;
            _usbMobileDataCollectorViewModel.TimeslotCMode = settings.USBSettings.TimeslotCMode;

            _bluetoothMobileDataCollectorViewModel.CollectorId = settings.BluetoothSettings.DeviceIdentification;
            _bluetoothMobileDataCollectorViewModel.SelectedMbusMode = settings.BluetoothSettings.WirelessMBusMode;
            _bluetoothMobileDataCollectorViewModel.TimeslotSMode = settings.BluetoothSettings.TimeslotSMode;
            _bluetoothMobileDataCollectorViewModel.TimeslotCMode = settings.BluetoothSettings.TimeslotCMode;

            // Bluetooth selects index 1; every other connection type selects the USB collector at
            // index 0. The setter refreshes IsDeviceConfigurationValid if the instance changes.
            MobileDataCollectorViewModel = AvailableConnectionTypes[settings.SelectedConnectionType == ConnectionTypes.Bluetooth ? 1 : 0];

            // Restores the zoom levels held by GuiManager, so zoom changes made without confirming
            // are reverted.
            GuiManager.Instance.Zoom = settings.ApplicationZoom;
            GuiManager.Instance.ToolbarZoom = settings.ToolbarExtraZoom;
        }

        void OnConfirmSettings()
        {
            // Adopting NewDatabasePath first means the value written to settings below is the
            // newly chosen folder.
            DatabasePath = NewDatabasePath;

            var settings = Act46Settings.Default;


            Boolean inPopClo = false;

            // Compared before the language is overwritten, since afterwards the stored and
            // selected culture would always match.
            if (settings.SelectedLanguage != SelectedLanguage.Culture.ToString())
            {
                inPopClo = true;
            }


            settings.SelectedLanguage = SelectedLanguage.Culture.ToString();
            settings.DatabasePath = DatabasePath;
            settings.ShowPrivacyWarningOnExport = ShowPrivacyWarningOnExport;
            // Refreshes the snapshot so a later cancel restores this confirmed value rather than
            // the older one.
            SaveShowPrivacyWarningDefault();
            settings.SelectedExportMode = SelectedExportOption.ExportOption;
            settings.SelectedConnectionType = MobileDataCollectorViewModel.ConnectionType;
            settings.USBSettings.FromParameters(_comPortConnectionParameters);
            settings.BluetoothSettings.FromParameters(_bluetoothConnectionParameters);
            // A null mode is stored as the default value of its type.
            settings.USBSettings.WirelessMBusMode =
                _usbMobileDataCollectorViewModel.SelectedMbusMode.GetValueOrDefault();
            settings.USBSettings.TimeslotSMode = _usbMobileDataCollectorViewModel.TimeslotSMode;
            settings.USBSettings.TimeslotCMode = _usbMobileDataCollectorViewModel.TimeslotCMode;
            settings.BluetoothSettings.WirelessMBusMode =
                _bluetoothMobileDataCollectorViewModel.SelectedMbusMode.GetValueOrDefault();
            settings.BluetoothSettings.TimeslotSMode = _bluetoothMobileDataCollectorViewModel.TimeslotSMode;
            settings.BluetoothSettings.TimeslotCMode = _bluetoothMobileDataCollectorViewModel.TimeslotCMode;
            settings.ApplicationZoom = GuiManager.Instance.Zoom;
            settings.ToolbarExtraZoom = GuiManager.Instance.ToolbarZoom;
            settings.Save();

            // The language is already saved at this point; answering No keeps the app running in
            // the old language until the next start.
            if (inPopClo == true)
            {
                var esq = MultiLang.ml.ml_string(195, "Die Sprache der Applikation hat sich geändert!") + "\n\n" + MultiLang.ml.ml_string(196, "Ein Neustart der Applikation ist erforderlich...") + "\n" + MultiLang.ml.ml_string(197, "Die Applikation startet nun automatisch!");
                var result = UiRequestHelpers.ShowMessageBox(UiRequest, esq, string.Format(MultiLang.ml.ml_string(182, "Hinweis")), MessageBoxImage.Asterisk, 0, MessageBoxButton.YesNo);

                if(result == MessageBoxResult.Yes)
                {
                    // The database is closed before a new instance is started from the entry
                    // assembly location and this one shuts down.
                    _mainwindow.CloseDatabase();

                    System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);                    
                    Application.Current.Shutdown();

                }

                
            }

            UiRequestHelpers.CloseWindow(UiRequest);
        }

        void RegisterCommands()
        {
            ConfirmSettingsCommand = new RelayCommand(OnConfirmSettings);
            CancelSettingsCommand = new RelayCommand(OnCancelSettings);
            SelectAttatchmentPathCommand = new RelayCommand(
                sender_ =>
                    {
                        // The folder dialog starts at the current new path; a null result leaves
                        // NewDatabasePath unchanged.
                        var result = GuiManager.Instance.ShowSelectFolderDialog(NewDatabasePath);
                        if (result != null)
                        {
                            NewDatabasePath = result;
                        }
                    });
            SearchConnectionCommand = new RelayCommand(OnSearchConnection);
            OpenZoomWindowCommand = new RelayCommand(o_ =>
                {
                    GuiManager.Instance.ShowZoomWindow(this);
                });
            CopyOldDataCommand = new RelayCommand(CopyOldData);
        }

        /// <summary>
        /// Copies the *.sdf files in the top level of the current database folder into
        /// NewDatabasePath without overwriting. Files that already exist at the target are skipped
        /// and listed in one warning. For example, with a.sdf and b.sdf in the old folder and b.sdf
        /// already in the new one, only a.sdf is copied and b.sdf is listed.
        /// </summary>
        void CopyOldData()
        {
            try
            {
                var databaseDir = new System.IO.DirectoryInfo(DatabasePath);
                var files = databaseDir.GetFiles("*.sdf");
                var notCopied = new List<System.IO.FileInfo>();

                foreach (var file in files)
                {
                    var newFileName = System.IO.Path.Combine(NewDatabasePath, file.Name);

                    if (System.IO.File.Exists(newFileName))
                    {
                        notCopied.Add(file);
                    }
                    else
                    {
                        System.IO.File.Copy(file.FullName, newFileName);
                    }
                }

                if (notCopied.Count > 0)
                {

                    var fileList = string.Join("\n", notCopied.Select(filename_ => "\t• " + filename_));
                    UiRequestHelpers.ShowMessageBox(UiRequest,
                                                    MultiLang.ml.ml_string(55, "Folgende Dateien wurden nicht kopiert, da sie schon vorhanden sind: \n\n") +
                                                    fileList,
                                                    MultiLang.ml.ml_string(56, "Nicht kopierte Dateien!"),
                                                    MessageBoxImage.Warning, MessageBoxButton.OK);

                }

                // Cleared even when some files were skipped; it is not reached when an exception
                // occurs.
                HasDatabasePathChanged = false;
            }
            catch (Exception)
            {
                // Any failure (missing folder, IO error) gives one generic error; files copied
                // before the failure stay in place.
                UiRequestHelpers.ShowMessageBox(UiRequest,
                                                MultiLang.ml.ml_string(57, "Fehler beim kopieren der alten Daten."),
                                                MultiLang.ml.ml_string(58, "Fehler beim Kopieren!"),
                                                MessageBoxImage.Error, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Resetting before closing keeps the shared settings object free of the cancelled edits.
        /// </summary>
        void OnCancelSettings()
        {
            ResetSettings();
            UiRequestHelpers.CloseWindow(UiRequest);
        }

        /// <summary>
        /// Opens a device search for the active connection type; only when Open returns true are
        /// that type's parameters and the collector id replaced and validity recomputed.
        /// </summary>
        void OnSearchConnection()
        {
            var connectionType = MobileDataCollectorViewModel.ConnectionType;
            var viewModel = new DeviceSearchViewModel(this, _deviceFinder, connectionType);
            var opened = viewModel.Open();
            if (opened)
            {
                switch (connectionType)
                {
                    case ConnectionTypes.USB:
                        _comPortConnectionParameters = viewModel.ConnectionParameters;
                        break;
                    case ConnectionTypes.Bluetooth:
                        _bluetoothConnectionParameters = viewModel.ConnectionParameters;
                        break;
                    default:
                        // Only USB and Bluetooth have parameter slots; any other value throws.
                        throw new InvalidEnumArgumentException();
                }

                MobileDataCollectorViewModel.CollectorId = viewModel.ConnectionParameters.DataCollectorId;
                UpdateIsDeviceConfigurationValid();
            }

        }

        void UpdateIsDeviceConfigurationValid()
        {
            // No active collector counts as an invalid configuration.
            IsDeviceConfigurationValid = MobileDataCollectorViewModel != null && MobileDataCollectorViewModel.HasValidDeviceConfiguration;
        }

        void SaveShowPrivacyWarningDefault()
        {
            // Snapshot of the stored privacy flag, used by ResetSettings to undo direct writes
            // made by ShowPrivacyWarningOnExport.
            ShowPrivacyWarningOnExportDefaultSetting = Act46Settings.Default.ShowPrivacyWarningOnExport;
        }

        #region Properties

        public ICommand ConfirmSettingsCommand { get; set; }
        public ICommand CancelSettingsCommand { get; set; }
        public ICommand SelectAttatchmentPathCommand { get; set; }
        public ICommand CopyOldDataCommand { get; set; }
        public ICommand OpenZoomWindowCommand { get; private set; }

         /// <summary>
         /// Null when no alternative configuration name is set, otherwise the localized note with
         /// the name inserted.
         /// </summary>
         public string AlternateConfig
        {
            get { return String.IsNullOrEmpty(Act46Settings.AlternativeConfigName) ? null : string.Format(MultiLang.ml.ml_string(152, "Hinweis: Alternative Konfiguration {0} wird benutzt."), Act46Settings.AlternativeConfigName); }
        }

        /// <summary>
        /// Has no backing field; reading and writing go straight to Act46Settings.Default.
        /// </summary>
        public string DatabasePath
        {
            get { return Act46Settings.Default.DatabasePath; }
            set
            {
                Act46Settings.Default.DatabasePath = value;
                OnPropertyChanged("DatabasePath");
                // DatabaseName is derived from this path, so it is notified as well.
                OnPropertyChanged("DatabaseName");
                // Recomputed on both path setters so the flag tracks whether the chosen folder
                // differs from the active one.
                HasDatabasePathChanged = DatabasePath != NewDatabasePath;
            }
        }

        public string DatabaseName
        {
            // Last segment of the path, e.g. "C:\Data\Act46" gives "Act46"; a trailing separator
            // gives an empty string.
            get { return System.IO.Path.GetFileName(Act46Settings.Default.DatabasePath); }
        }

        public string NewDatabasePath
        {
            get { return _newDatabasePath; }
            set
            {
                SetProperty(ref _newDatabasePath, value, "NewDatabasePath");
                HasDatabasePathChanged = DatabasePath != NewDatabasePath;
            }
        }

        public bool HasDatabasePathChanged
        {
            get { return _hasDatabasePathChanged; }
            set { SetProperty(ref _hasDatabasePathChanged, value, "HasDatabasePathChanged"); }
        }

        public bool ShowPrivacyWarningOnExport
        {
            // Writes through at once, before confirmation; ResetSettings reverts it from
            // ShowPrivacyWarningOnExportDefaultSetting.
            get { return Act46Settings.Default.ShowPrivacyWarningOnExport; }
            set
            {
                Act46Settings.Default.ShowPrivacyWarningOnExport = value;
                OnPropertyChanged("ShowPrivacyWarningOnExport");
            }
        }

        public LanguagesList LanguagesList
        {
            get
            {
                // Created on first access and reused afterwards.
                if (_languagesList == null)
                {
                    _languagesList = new LanguagesList();
                }
                return _languagesList;
            }
        }

        public Language SelectedLanguage
        {
            get { return _selectedLanguage; }
            set { SetProperty(ref _selectedLanguage, value, "SelectedLanguage"); }
        }

        public List<ExportOptionViewModel> ExportOptions
        {
            get { return _exportOptions; }
        }

        public ExportOptionViewModel SelectedExportOption
        {
            get { return _selectedExportOption; }
            set { SetProperty(ref _selectedExportOption, value, "SelectedExportOption"); }
        }

        public IList<MobileDataCollectorViewModel> AvailableConnectionTypes { get; private set; } 

        public MobileDataCollectorViewModel MobileDataCollectorViewModel
        {
            get { return _mobileDataCollectorViewModel; }
            set
            {
                // Validity is recomputed only when SetProperty reports that the instance changed.
                if (SetProperty(ref _mobileDataCollectorViewModel, value, "MobileDataCollectorViewModel"))
                {
                    UpdateIsDeviceConfigurationValid();
                }
            }
        }

        public ICommand SearchConnectionCommand { get; private set; }

        /// <summary>
        ///   Gets a value whether the <see cref="MobileDataCollectorViewModel" /> has a valid device configuration.
        /// </summary>
        public bool IsDeviceConfigurationValid
        {
            get { return _isDeviceConfigurationValid; }
            // Raises only IsDeviceConfigurationValidChanged, not a property change notice, and
            // only when the value differs from the cached one.
            private set
            {
                if (_isDeviceConfigurationValid != value)
                {
                    _isDeviceConfigurationValid = value;
                    var handler = IsDeviceConfigurationValidChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Holds the privacy flag as last saved, set in the constructor and on each confirm.
        /// </summary>
        public bool ShowPrivacyWarningOnExportDefaultSetting
        {
            get;
            private set;
        }
    
        #endregion
    }
}

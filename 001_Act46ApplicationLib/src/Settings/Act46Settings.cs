using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

using ACT46Lib;
using ACT46Lib.Connection;

using Act46ApplicationLib.ImportExport;

using CommandLine;
using CommandLine.Text;

using MultiLang;

using Bravovo.Logger;

namespace Act46ApplicationLib.Settings
{
	[Serializable]
	public class Act46Settings
	{
		private const string DefaultConfigName = "Default";
		private static readonly string ConfigFile;
		private static readonly bool FirstStart;
		private static readonly string ConfigName;

		#region Singelton

		private static Act46Settings _instance;

		public static Act46Settings Default
		{
			get { return _instance; }
		}
		#endregion

		private Act46Settings()
		{
			this.DatabasePath = @"C:\Act46\Databases";

			this.SelectedConnectionType = ConnectionTypes.USB;
			this.SelectedExportMode = ExportOptions.RequestedReceivedDevices;
		    this.LastUsedSelectFileFilterIndex = 0;

            this.ShowPrivacyWarningOnExport = true;
            this.PreventComputerFromGoingToSleepDuringReadout = true;

            this.SortAHWList = true;
            this.SortPLTList = true;

		    this.MainWindowHorizontalSplitGridLength = new GridLength(1, GridUnitType.Star);
            this.MainWindowHorizontalSplit2GridLength = new GridLength(1, GridUnitType.Star);
            this.MainWindowVerticalSplitGridLength = new GridLength(200);

            this.IsMenuVisible = true;
		}

		private void ValidateSettings()
		{
            this.ConfigurationVersion = 1;

		    this.ValidateLanguage();

		    if (this.SelectedConnectionType == ConnectionTypes.Invalid)
			{
				this.SelectedConnectionType = ConnectionTypes.USB;
			}

			if (this.SelectedExportMode == ExportOptions.Invalid)
			{
				this.SelectedExportMode = ExportOptions.RequestedReceivedDevices;
			}

			if (this.USBSettings == null)
			{
				this.USBSettings = new USBConnectionSettings {TimeslotSMode = 20, TimeslotCMode = 20};
			}

			if (this.BluetoothSettings == null)
			{
				this.BluetoothSettings = new BluetoothConnectionSettings {TimeslotSMode = 20, TimeslotCMode = 20};
			}

			foreach(var settings in new ConnectionSettings[] {this.USBSettings, this.BluetoothSettings})
			{
				settings.TimeslotSMode = Math.Max(1, Math.Min(300, settings.TimeslotSMode));
				settings.TimeslotCMode = Math.Max(1, Math.Min(300, settings.TimeslotCMode));
			}

            this.InitLogger();
		}

		#region Properties - Developer Settings

		public static bool DeveloperSettingsEnabled
		{
			get
			{
#if GUI_INTERNAL
				return true;
#else
				return false;
#endif
			}
		}

		#endregion

		#region Properties - Act46Settings

        [XmlAttribute]
        public int ConfigurationVersion { get; set; }

		private void ValidateLanguage()
		{
            // if language is valid, we don't have to do anything
            if(!string.IsNullOrWhiteSpace(this.SelectedLanguage)
                && ml.SupportedCultures.Contains(this.SelectedLanguage)
                ) return;

		    // try getting default language from "Default.lng"
            try {
                var directory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                var lngDefaultPath = Path.Combine(directory, "Default.lng");
                if (File.Exists(lngDefaultPath)) {
                    var lng = File.ReadLines(lngDefaultPath).FirstOrDefault();
                    if (lng != null) {
                        lng = lng.Trim();
                        if (ml.SupportedCultures.Contains(lng)) {
                            this.SelectedLanguage = lng;
                        }
                    }
                }
            } catch {
                // ignore
            }

            if(string.IsNullOrWhiteSpace(this.SelectedLanguage) || !ml.SupportedCultures.Contains(this.SelectedLanguage)) {
		        this.SelectedLanguage = "de";
            }
		}

		public string SelectedLanguage { get; set; }
		public string DatabasePath { get; set; }

		public bool ShowPrivacyWarningOnExport { get; set; }

		public ConnectionTypes SelectedConnectionType { get; set; }
		public ExportOptions SelectedExportMode { get; set; }

		public USBConnectionSettings USBSettings { get; set; }
		public BluetoothConnectionSettings BluetoothSettings { get; set; }

	    public int LastUsedSelectFileFilterIndex { get; set; }

        public bool SortAHWList { get; set; }
        public bool SortPLTList { get; set; }

	    public bool PreventComputerFromGoingToSleepDuringReadout { get; set; }
	    public bool PreventDisplayFromTurningOffDuringReadout { get; set; }

	    public double ApplicationZoom { get; set; }
		public double ToolbarExtraZoom { get; set; }

	    public bool IsMenuVisible { get; set; }

	    public string LastSavePath { get; set; }
	    public string LastOpenPath { get; set; }

	    public string LastMergeFirstFilePath { get; set; }
	    public string LastMergeSecondFilePath { get; set; }
	    public string LastMergeDestinationFilePath { get; set; }

        [XmlIgnore]
	    public GridLength MainWindowHorizontalSplitGridLength { get; set; }
        [XmlIgnore]
	    public GridLength MainWindowHorizontalSplit2GridLength { get; set; }

        public double MainWindowHorizontalSplit
	    {
            get { return this.MainWindowHorizontalSplitGridLength.Value / MainWindowHorizontalSplit2GridLength.Value; }
            set { this.MainWindowHorizontalSplitGridLength = new GridLength(value, GridUnitType.Star); }
	    }

        [XmlIgnore]
        public GridLength MainWindowVerticalSplitGridLength { get; set; }
        public double MainWindowVerticalSplit
        {
            get { return this.MainWindowVerticalSplitGridLength.IsAuto ? 0 : this.MainWindowVerticalSplitGridLength.Value; }
            set { this.MainWindowVerticalSplitGridLength = value <= 0 ? GridLength.Auto : new GridLength(value); }
        }

	    public WINDOWPLACEMENT? MainWindowPlacement { get; set; }

        public bool UseHardwareAcceleratedRendering { get; set; }

        // -------------------- LOGGING SETTINGS -----------------------

        /// <summary>
        /// Use explicit log level and don't overwrite it with a default for release builds.
        /// </summary>
        public LogLevels? LogLevel { get; set; }
        public bool ShouldSerializeLogLevel() => this.LogLevel != null;

        /// <summary>
        /// Set to empty or null to disable logging to file.
        /// </summary>
        [DefaultValue(null)]
        public string LogFile { get; set; }

        public bool? TrafficLoggingEnabled { get; set; }
        public bool ShouldSerializeTrafficLoggingEnabled() => this.TrafficLoggingEnabled != null;

        /// <summary>
        /// Set to empty or null to disable logging of gauge mbus traffic to file.
        /// </summary>
        [DefaultValue(null)]
        public string TrafficLogFile { get; set; }

        public bool? ShowFileMergeInMenu { get; set; }
        public bool ShouldSerializeShowFileMergeInMenu() => this.ShowFileMergeInMenu != null;
        public bool? IgnoreQlogTimeoutError { get; set; }
        public bool ShouldSerializeIgnoreQlogTimeoutError() => this.IgnoreQlogTimeoutError != null;
		#endregion

		#region Globals

		[XmlIgnore]
		public static string ConfigFolder { get; private set; }
		[XmlIgnore]
		public static CommandLineOptions CommandLine { get; private set; }

        [XmlIgnore]
        public static string AlternativeConfigName { get; set; }
		#endregion

		#region Inner Classes

		public class CommandLineOptions
		{
			[Option('c', "config", Required = false)]
			public string Config { get; set; }

			[Option('h', "help", Required = false)]
			public bool Help { get; set; }
		}

		#region Settings Classes

		#region Base Class

		[Serializable]
		public abstract class ConnectionSettings
		{
			public string Port { get; set; }

            [DefaultValue(default(WirelessMBusModes))]
            public WirelessMBusModes WirelessMBusMode { get; set; }
            
            public DataCollectorId DeviceIdentification { get; set; }

			#region Timeslots & Heartbeat

			/// <summary>
			/// Seconds
			/// </summary>
			public int TimeslotSMode { get; set; }

			/// <summary>
			/// Seconds
			/// </summary>
			public int TimeslotCMode { get; set; }

			/// <summary>
			/// Milliseconds
			/// </summary>
			public int HeartbeatInterval { get; set; }

			#endregion

			public ConnectionParameters AsParameters()
			{
				var parameters = new ConnectionParameters
				{
                    WirelessMBusMode = this.WirelessMBusMode,
					DataCollectorId = DeviceIdentification,
					TimeslotSMode = TimeSpan.FromSeconds(TimeslotSMode),
					TimeslotCMode = TimeSpan.FromSeconds(TimeslotCMode),
					HeartbeatInterval = TimeSpan.FromMilliseconds(HeartbeatInterval),
					ComPort = Port
				};

				FillParameters(parameters);

				return parameters;
			}

			public virtual void FromParameters(ConnectionParameters parameters_)
			{
				this.WirelessMBusMode = parameters_.WirelessMBusMode;
				this.DeviceIdentification = parameters_.DataCollectorId;
				this.TimeslotSMode = (int)parameters_.TimeslotSMode.TotalSeconds;
				this.TimeslotCMode = (int)parameters_.TimeslotCMode.TotalSeconds;
				this.HeartbeatInterval = (int)parameters_.HeartbeatInterval.TotalMilliseconds;
				this.Port = parameters_.ComPort;
			}

			protected abstract void FillParameters(ConnectionParameters parameters_);

		}

		#endregion

		#region USB

		[Serializable]
		public class USBConnectionSettings : ConnectionSettings
		{
			protected override void FillParameters(ConnectionParameters parameters_)
			{
				parameters_.ConnectionType = ConnectionTypes.USB;
			}
		}

		#endregion

		#region Bluetooth

		[Serializable]
		public class BluetoothConnectionSettings : ConnectionSettings
		{
			public override void FromParameters(ConnectionParameters parameters_)
			{
				base.FromParameters(parameters_);

				this.DeviceName = parameters_.DeviceName;
				this.DeviceMacAddress = parameters_.DeviceMacAddress;
			}

			public string DeviceName { get; set; }
			public string DeviceMacAddress { get; set; }

			protected override void FillParameters(ConnectionParameters parameters_)
			{
				parameters_.ConnectionType = ConnectionTypes.Bluetooth;
				parameters_.DeviceName = DeviceName;
				parameters_.DeviceMacAddress = this.DeviceMacAddress;
			}
		}

		#endregion

		#endregion

		#endregion


		static Act46Settings()
		{
			CommandLine = new CommandLineOptions();

			var helpWriter = new StringWriter();

			var parser = new Parser(cfg_ => cfg_.HelpWriter = helpWriter);
			parser.ParseArguments(Environment.GetCommandLineArgs(), CommandLine);

			ConfigName = CommandLine.Config;
			if (ConfigName == null || !Regex.IsMatch(ConfigName, @"^\w+$"))
			{
				ConfigName = Act46Settings.DefaultConfigName;
			} else {
                Act46Settings.AlternativeConfigName = ConfigName;
            }

			var appDataFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			ConfigFolder = Path.Combine(appDataFolder, "ACT46");

			if(!Directory.Exists(ConfigFolder))
			{
				FirstStart = true;

				Directory.CreateDirectory(ConfigFolder);
			}

			ConfigFile = Path.Combine(ConfigFolder, "Config." + ConfigName + ".xml");
		}

		public static void CheckForHelpCommandlineParameter()
		{
			if(CommandLine != null && CommandLine.Help)
			{
				var helpTexts = new Dictionary<char, string>()
				                {
									{ 'c', string.Format(ml.ml_string(38,@"Konfigurationsname unter dem die Einstellungen gespeichert werden. Der Name darf nur Buchstaben, Nummern und Unterstriche enhalten.
Default Name: {0}"), Act46Settings.DefaultConfigName) },

				                    { 'h', ml.ml_string(40, "Zeigt die Hilfe und Beendet.") }
				                };

				var helpTextHead = ml.ml_string(37, "Kommandozeilenparameter für ACT46")  + " " + Assembly.GetEntryAssembly().GetName().Version;
				var helpText = new StringBuilder(helpTextHead);

				var helpTextFormatter = new HelpText
				                        {
				                        	AdditionalNewLineAfterOption = false,
				                        	MaximumDisplayWidth = 1000
				                        };
				helpTextFormatter.FormatOptionHelpText += (sender_, args_) =>
				                                          {
				                                          		helpText.AppendLine();
				                                          		helpText.AppendLine();

				                                          		var option = args_.Option;
				                                          		helpText.AppendFormat("-{0} --{1}\n{2}", option.ShortName, option.LongName, helpTexts[option.ShortName.Value]);
				                                          };

				helpTextFormatter.AddOptions(CommandLine);

				MessageBox.Show(helpText.ToString(), ml.ml_string(41, "Hilfe"), System.Windows.MessageBoxButton.OK, MessageBoxImage.Question);

				Environment.Exit(0);
			}
		}

		#region Load & Save

		public static void Load()
		{
			var loadedFromFile = false;
			try
			{
				if(File.Exists(ConfigFile))
				{
					using(var stream = File.OpenRead(ConfigFile))
					{
						var serializer = XmlSerializer.FromTypes(new[] {typeof (Act46Settings)})[0];

						try
						{
							_instance = (Act46Settings) serializer.Deserialize(stream);
							loadedFromFile = true;
						}
						catch
						{
						}
					}
				}

				if (!loadedFromFile)
				{
					_instance = new Act46Settings();

					if(FirstStart)
					{
						_instance.TryLoadSettingsFromOldApplication();
					}
				}

			}
			finally
			{
				if (_instance == null)
				{
					_instance = new Act46Settings();
				}
				_instance.ValidateSettings();
			}
		}

		private void TryLoadSettingsFromOldApplication()
		{
			try
			{
				var appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				var bravovoSettingsFolder = Path.Combine(appDataFolder, "BRAVOVO_GmbH");

				var configFiles = Directory.EnumerateFiles(bravovoSettingsFolder, "user.config", SearchOption.AllDirectories);

				var orderedConfigFiles = configFiles.Where(file_ => file_.Contains("\\ACT46.exe_Url_"))
					.Select(file_ => new FileInfo(file_))
					.OrderByDescending(fi_ => fi_.LastWriteTimeUtc)
					.Select(fi_ => fi_.FullName);

				foreach(var configFile in orderedConfigFiles)
				{
					if(TryLoadSettingsFromOldApplication(configFile))
					{
						break;
					}

                    // otherwise, just continue loading
				}

			}
			catch
			{
			}
		}

		private bool TryLoadSettingsFromOldApplication(string configFile_)
		{
			try
			{
				string language = null;
				bool? showPrivacyNotice = null, exportAllData = null;
				string dbPath = null;

				using(var stream = File.OpenText(configFile_))
				{
					var configXml = new XmlDocument();
					configXml.XmlResolver = null;
					configXml.Load(stream);

					// root element
					var e = configXml.DocumentElement;
					if(e != null)
					{
						// userSettings element
						var userSettingsElement = e["userSettings"];
						if(userSettingsElement != null)
						{
							var settingNode = userSettingsElement.FirstChild;

							foreach(XmlElement settingElem in settingNode)
							{
                                var name = settingElem.GetAttribute("name");

							    // value element
								var valueElem = settingElem["value"];
								if(valueElem != null)
								{
                                    var value = valueElem.InnerText;
                                    switch(name) {
                                        case "Language":
                                            language = value;
                                            break;
                                        case "ShowDataProtectionNotice":
                                            showPrivacyNotice = value == true.ToString();
                                            break;
                                        case "ExportAllDatas":
                                            exportAllData = value == true.ToString();
                                            break;
                                        case "Datenbankpfad":
                                            dbPath = value;
                                            break;
                                    }
								}
							}
						}
					}
				}

                if (language != null) {
                    this.SelectedLanguage = language;
                }

                if (showPrivacyNotice.HasValue) {
                    this.ShowPrivacyWarningOnExport = showPrivacyNotice.Value;
                }
                    
                if (exportAllData.HasValue) {
                    this.SelectedExportMode = exportAllData.Value
                        ? ExportOptions.AllDevices
                        : ExportOptions.RequestedReceivedDevices;
                }
                    
                if (dbPath != null) {
                    this.DatabasePath = dbPath;
                }

			    return true;
			}
			catch
			{
				return false;
			}
		}

        private void InitLogger() {
            LogLevels? logLevel = this.LogLevel;
            bool? trafficLoggingEnabled = this.TrafficLoggingEnabled;
            string logFile = this.LogFile;
            string trafficLogFile = this.TrafficLogFile;

            if (Act46Settings.DeveloperSettingsEnabled) {
                logLevel = LogLevels.Trace;
                trafficLoggingEnabled = true;
            }

            if (!logLevel.HasValue) {
                logLevel = LogLevels.Warning;
            }

            if (logLevel.Value != 0) {
                LogManager.Current.LogLevel = logLevel.Value;

                if (string.IsNullOrWhiteSpace(logFile)) {
                    logFile = "ACT46";
                }

                InitLogManager(LogManager.Current, logFile);
            }

            if (trafficLoggingEnabled ?? false) {
                if (string.IsNullOrWhiteSpace(trafficLogFile)) {
                    trafficLogFile = "Traffic";
                }

                LogManager.RawData.LogLevel = LogLevels.Debug;
                InitLogManager(LogManager.RawData, trafficLogFile);
            }

            ACT46LibConfiguration.Instance.DefaultLogProvider =
                classType_ => new BravovoLoggerWrapper(LogManager.Current.GetLogger(classType_));
            ACT46LibConfiguration.Instance.TrafficLogProvider =
                classType_ => new BravovoLoggerWrapper(LogManager.RawData.GetLogger(classType_));
        }

        private static void InitLogManager(LogManager logManager_, string filename_) {
            if (!string.IsNullOrEmpty(filename_)) {
                filename_ = filename_ + "." + ConfigName + ".log";

                if (!Path.IsPathRooted(filename_)) {
                    // path is relative; which makes it unusable
                    // -> change it to make it relative to the config folder
                    filename_ = Path.Combine(Act46Settings.ConfigFolder, "Logs", filename_);
                }

                logManager_.LogFile = filename_;
            }
        }

		public void Save()
		{
			using(var stream = File.Create(ConfigFile))
			{
				var serializer = XmlSerializer.FromTypes(new[] {typeof (Act46Settings)})[0];
				serializer.Serialize(stream, this);
			}
		}

		public ConnectionParameters GetConnectionParameters()
		{
			switch(this.SelectedConnectionType)
			{
				case ConnectionTypes.USB:
					return this.USBSettings.AsParameters();
				case ConnectionTypes.Bluetooth:
					return this.BluetoothSettings.AsParameters();
			    default:
			        throw new InvalidEnumArgumentException();
			}
		}

		#endregion

    }
}

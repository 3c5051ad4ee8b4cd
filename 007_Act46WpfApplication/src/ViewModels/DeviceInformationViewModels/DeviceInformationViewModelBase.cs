/*
 * Holds the device-information fields that a view binds to, each as an entry with a label, a
 * display value, a validity flag and a text brush. The nested entry view model stores those four
 * values, each set through SetProperty, and the outer class exposes fourteen such entries plus a
 * set of string lookup keys. Derived view models look up DisplayData records by key and turn each
 * record into an entry with GetDeviceInformationEntryFromDisplayData. The outer class fills no
 * entry itself, so every entry stays null until a derived constructor or a caller assigns it.
 */
using System.Windows;
using System.Windows.Media;

using BusinessObjects;

using Act46FormsModel.BusinessObjects;


using Act46WpfApplication.Dialogs;



namespace Act46WpfApplication.ViewModels.DeviceInformationViewModels
{
    public class DeviceInformationViewModelBase : ViewModelBase
    {
        /// <summary>
        /// One labelled value row. Its four properties are set independently, so Valid and
        /// TextColor agree only when the entry is built by GetDeviceInformationEntryFromDisplayData
        /// or when a caller updates both together.
        /// </summary>
        public class DeviceInformationEntryViewModel : ViewModelBase
        {
            /***********************************************/
            /// <summary>
            /// Value of device information entry
            /// </summary>
            /***********************************************/
            private string _value;
            /// <summary>
            /// When built from DisplayData, this text already has the measure unit appended after a
            /// space, so it is display text and not a raw number that can be parsed back directly.
            /// </summary>
            public string Value
            {
                get { return _value; }
                set { SetProperty(ref _value, value, "Value"); }
            }

            private Brush _textColor;
            /// <summary>
            /// Brush for the value text; GetDeviceInformationEntryFromDisplayData picks black for
            /// valid data and red for invalid data.
            /// </summary>
            public Brush TextColor
            {
                get { return _textColor; }
                set { SetProperty(ref _textColor, value, "TextColor"); }
            }

            /***********************************************/
            /// <summary>
            /// Value of device information entry valid
            /// </summary>
            /***********************************************/
            private bool _valid;
            public bool Valid
            {
                get { return _valid; }
                set { SetProperty(ref _valid, value, "Valid"); }
            }

            private string _name;
            /// <summary>
            /// Label text; entries built from DisplayData carry a trailing colon, so a view that
            /// places the label before the value needs no separator of its own.
            /// </summary>
            public string Name
            {
                get { return _name; }
                set { SetProperty(ref _name, value, "Name"); }
            }
        }

        private DeviceInformationEntryViewModel _deviceNumber;
        /// <summary>
        /// Every entry property here can hold null, because
        /// GetDeviceInformationEntryFromDisplayData returns null for a null record, so bindings to
        /// sub-properties such as DeviceNumber.Value must cope with a null entry.
        /// </summary>
        public DeviceInformationEntryViewModel DeviceNumber
        {
            get { return _deviceNumber; }
            set { SetProperty(ref _deviceNumber, value, "DeviceNumber"); }
        }

        private DeviceInformationEntryViewModel _manufacturer;
        public DeviceInformationEntryViewModel Manufacturer
        {
            get { return _manufacturer; }
            set { SetProperty(ref _manufacturer, value, "Manufacturer"); }
        }

        private DeviceInformationEntryViewModel _albatrosId;
        public DeviceInformationEntryViewModel AlbatrosId
        {
            get { return _albatrosId; }
            set { SetProperty(ref _albatrosId, value, "AlbatrosId"); }
        }

        private DeviceInformationEntryViewModel _deviceType;
        public DeviceInformationEntryViewModel DeviceType
        {
            get { return _deviceType; }
            set { SetProperty(ref _deviceType, value, "DeviceType"); }
        }

        private DeviceInformationEntryViewModel _softwareVersion;
        public DeviceInformationEntryViewModel SoftwareVersion
        {
            get { return _softwareVersion; }
            set { SetProperty(ref _softwareVersion, value, "SoftwareVersion"); }
        }

        private DeviceInformationEntryViewModel _operatingHours;
        public DeviceInformationEntryViewModel OperatingHours
        {
            get { return _operatingHours; }
            set { SetProperty(ref _operatingHours, value, "OperatingHours"); }
        }

        private DeviceInformationEntryViewModel _currentDate;
        public DeviceInformationEntryViewModel CurrentDate
        {
            get { return _currentDate; }
            set { SetProperty(ref _currentDate, value, "CurrentDate"); }
        }

        private DeviceInformationEntryViewModel _configuration;
        public DeviceInformationEntryViewModel Configuration
        {
            get { return _configuration; }
            set { SetProperty(ref _configuration, value, "Configuration"); }
        }

        private DeviceInformationEntryViewModel _errorCode;
        public DeviceInformationEntryViewModel ErrorCode
        {
            get { return _errorCode; }
            set { SetProperty(ref _errorCode, value, "ErrorCode"); }
        }

        private DeviceInformationEntryViewModel _batteryStatus;
        public DeviceInformationEntryViewModel BatteryStatus
        {
            get { return _batteryStatus; }
            set { SetProperty(ref _batteryStatus, value, "BatteryStatus"); }
        }

        private DeviceInformationEntryViewModel _productName;
        public DeviceInformationEntryViewModel ProductName
        {
            get { return _productName; }
            set { SetProperty(ref _productName, value, "ProductName"); }
        }

        private DeviceInformationEntryViewModel _dismantleCounter;
        public DeviceInformationEntryViewModel DismantleCounter
        {
            get { return _dismantleCounter; }
            set { SetProperty(ref _dismantleCounter, value, "DismantleCounter"); }
        }

        private DeviceInformationEntryViewModel _functionTestCounter;
        public DeviceInformationEntryViewModel FunctionTestCounter
        {
            get { return _functionTestCounter; }
            set { SetProperty(ref _functionTestCounter, value, "FunctionTestCounter"); }
        }

        private DeviceInformationEntryViewModel _alertCounter;
        public DeviceInformationEntryViewModel AlertCounter
        {
            get { return _alertCounter; }
            set { SetProperty(ref _alertCounter, value, "AlertCounter"); }
        }

        /// <summary>
        /// Lookup keys are kept as decimal strings and converted with Convert.ToInt32 before
        /// querying DisplayData, so each one must stay plain integer text or the conversion throws
        /// a FormatException or OverflowException.
        /// </summary>
        public const string AlbatrosIDKey = "65804";

        public const string DeviceTypeKey = "65803";

        public const string OperatingHoursKey = "65568";

        public const string CurrentDateKey = "327680";

        public const string ConfigurationKey = "65823";

        public const string ErrorCodeKey = "65815";

        public const string BatteryStatusKey = "66677";

        public const string ProductNameKey = "66678";

        /// <summary>
        /// Maps one DisplayData record to a new entry: Name gets a colon appended, Value joins the
        /// record's value and measure unit with one space, Valid is copied and TextColor follows
        /// it. For example, Name "Hours", Value "12", MeasureUnit "h" and Valid false give
        /// "Hours:", "12 h" and a red brush. A new entry object is created on every call, so
        /// assigning the result replaces the old entry instead of updating it.
        /// </summary>
        protected DeviceInformationEntryViewModel GetDeviceInformationEntryFromDisplayData(DisplayData displayData_)
        {
            // A null record gives a null entry instead of an exception, so constructors can pass
            // lookup results straight through even when a lookup returns null.
            if (null != displayData_)
            {
                DeviceInformationEntryViewModel _deviceInformationEntry = new DeviceInformationEntryViewModel
                {
                    Name = displayData_.Name + ":",
                    TextColor = (displayData_.Valid) ? Brushes.Black : Brushes.Red,
                    Value = (displayData_.Value + " " + displayData_.MeasureUnit),
                    Valid = displayData_.Valid
                };

                return _deviceInformationEntry;
            }
            else
            {
                return null;
            }
        }
    }
}

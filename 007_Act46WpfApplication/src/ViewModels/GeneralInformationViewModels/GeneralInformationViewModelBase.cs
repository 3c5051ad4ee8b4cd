using System.Windows.Media;

using BusinessObjects;

namespace Act46WpfApplication.ViewModels.GeneralInformationViewModels
{
    /// <summary>
    /// General information panel of the selected device: one entry per value, read from the
    /// device's display data by object id.
    /// </summary>
    public class GeneralInformationViewModelBase : ViewModelBase
    {
        public class InformationEntryViewModel : ViewModelBase
        {
            private string _value;
            public string Value
            {
                get { return _value; }
                set { SetProperty(ref _value, value, "Value"); }
            }

            private Brush _textColor;
            public Brush TextColor
            {
                get { return _textColor; }
                set { SetProperty(ref _textColor, value, "TextColor"); }
            }

            private bool _valid;
            public bool Valid
            {
                get { return _valid; }
                set { SetProperty(ref _valid, value, "Valid"); }
            }

            private string _name;
            public string Name
            {
                get { return _name; }
                set { SetProperty(ref _name, value, "Name"); }
            }
        }

        protected GeneralInformationViewModelBase()
        {
        }

        private InformationEntryViewModel _fabricationNumber;
        public InformationEntryViewModel FabricationNumber
        {
            get { return _fabricationNumber; }
            set { SetProperty(ref _fabricationNumber, value, "FabricationNumber"); }
        }

        private InformationEntryViewModel _deviceNumber;
        public InformationEntryViewModel DeviceNumber
        {
            get { return _deviceNumber; }
            set { SetProperty(ref _deviceNumber, value, "DeviceNumber"); }
        }

        private InformationEntryViewModel _manufacturer;
        public InformationEntryViewModel Manufacturer
        {
            get { return _manufacturer; }
            set { SetProperty(ref _manufacturer, value, "Manufacturer"); }
        }

        private InformationEntryViewModel _softwareVersion;
        public InformationEntryViewModel SoftwareVersion
        {
            get { return _softwareVersion; }
            set { SetProperty(ref _softwareVersion, value, "SoftwareVersion"); }
        }

        private InformationEntryViewModel _medium;
        public InformationEntryViewModel Medium
        {
            get { return _medium; }
            set { SetProperty(ref _medium, value, "Medium"); }
        }

        private InformationEntryViewModel _status;
        public InformationEntryViewModel Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value, "Status"); }
        }

        private InformationEntryViewModel _errorDate;
        public InformationEntryViewModel ErrorDate
        {
            get { return _errorDate; }
            set { SetProperty(ref _errorDate, value, "ErrorDate"); }
        }

        private InformationEntryViewModel _rx;
        public InformationEntryViewModel Rx
        {
            get { return _rx; }
            set { SetProperty(ref _rx, value, "Rx"); }
        }

        public const string FabricationNumberKey = "65656";

        public const string DeviceNumberKey = "16390";

        public const string ManufacturerKey = "16391";

        public const string SoftwareVersionKey = "16393";

        public const string MediumKey = "16394";

        public const string StatusKey = "16396";

        public const string ErrorDateKey = "16406";

        /// <summary>
        /// Device number as the AHW list writes it (GER_NR11): eight digits, zero-padded.
        /// </summary>
        public static string DeviceNumberToStr(int deviceNumber_)
        {
            return deviceNumber_.ToString("D8");
        }

        protected InformationEntryViewModel GetInformationEntryFromDisplayData(DisplayData displayData_)
        {
            if (null != displayData_)
            {
                return new InformationEntryViewModel
                {
                    Name = displayData_.Name + ":",
                    TextColor = (displayData_.Valid) ? Brushes.Black : Brushes.Red,
                    Value = (displayData_.Value + " " + displayData_.MeasureUnit),
                    Valid = displayData_.Valid
                };
            }
            else
            {
                return null;
            }
        }
    }
}

/*
 * Holds the entries of the general information panel as bindable properties, each raising change
 * notification through SetProperty under its own name. Derived view models fill them by turning
 * DisplayData into entries through GetInformationEntryFromDisplayData. The string keys are the
 * object ids under which the values are looked up; AhwGeneralInformationViewModel parses them with
 * int.Parse. A property that no derived constructor sets stays null.
 */
using System.Windows.Media;

using BusinessObjects;

using DeviceInformationEntryViewModel = Act46WpfApplication.ViewModels.DeviceInformationViewModels.DeviceInformationViewModelBase.DeviceInformationEntryViewModel;

namespace Act46WpfApplication.ViewModels.GeneralInformationViewModels
{
    /// <summary>
    /// General information panel of the selected device: one entry per value, read from the
    /// device's display data by object id.
    /// </summary>
    public class GeneralInformationViewModelBase : ViewModelBase
    {
        private DeviceInformationEntryViewModel _fabricationNumber;
        public DeviceInformationEntryViewModel FabricationNumber
        {
            get { return _fabricationNumber; }
            set { SetProperty(ref _fabricationNumber, value, "FabricationNumber"); }
        }

        private DeviceInformationEntryViewModel _deviceNumber;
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

        private DeviceInformationEntryViewModel _softwareVersion;
        public DeviceInformationEntryViewModel SoftwareVersion
        {
            get { return _softwareVersion; }
            set { SetProperty(ref _softwareVersion, value, "SoftwareVersion"); }
        }

        private DeviceInformationEntryViewModel _medium;
        public DeviceInformationEntryViewModel Medium
        {
            get { return _medium; }
            set { SetProperty(ref _medium, value, "Medium"); }
        }

        private DeviceInformationEntryViewModel _status;
        public DeviceInformationEntryViewModel Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value, "Status"); }
        }

        private DeviceInformationEntryViewModel _errorDate;
        public DeviceInformationEntryViewModel ErrorDate
        {
            get { return _errorDate; }
            set { SetProperty(ref _errorDate, value, "ErrorDate"); }
        }

        private DeviceInformationEntryViewModel _rx;
        public DeviceInformationEntryViewModel Rx
        {
            get { return _rx; }
            set { SetProperty(ref _rx, value, "Rx"); }
        }

        /// <summary>
        /// The keys are held as strings and must be parsed to int before they can be used as object
        /// ids.
        /// </summary>
        public const string FabricationNumberKey = "65656";

        public const string DeviceNumberKey = "16390";

        public const string ManufacturerKey = "16391";

        public const string SoftwareVersionKey = "16393";

        public const string MediumKey = "16394";

        public const string StatusKey = "16396";

        public const string ErrorDateKey = "16406";

        /// <summary>
        /// Device number as text, zero-padded to the eight digits of an M-Bus identification number;
        /// the AHW lookup compares it with GER_NR11 as a number.
        /// </summary>
        public static string DeviceNumberToStr(int deviceNumber_)
        {
            // "D8" pads with zeros to at least eight digits: 1234 gives "00001234". A larger
            // number keeps all its digits, and a negative one gets a minus sign before the eight
            // digits, so -5 gives "-00000005".
            return deviceNumber_.ToString("D8");
        }

        protected DeviceInformationEntryViewModel GetInformationEntryFromDisplayData(DisplayData displayData_)
        {
            if (null != displayData_)
            {
                // The name gets a trailing colon, and value and unit are joined by a space, so a
                // value without a unit ends in a blank: value "21" with unit "" gives "21 ".
                // Invalid data is shown in red.
                return new DeviceInformationEntryViewModel
                {
                    Name = displayData_.Name + ":",
                    TextColor = (displayData_.Valid) ? Brushes.Black : Brushes.Red,
                    Value = (displayData_.Value + " " + displayData_.MeasureUnit),
                    Valid = displayData_.Valid
                };
            }
            else
            {
                // Missing display data gives a null entry, so a value the device does not supply
                // leaves the property null.
                return null;
            }
        }
    }
}

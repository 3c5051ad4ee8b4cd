/*
 * Fills the location panel for one device of an AHW package with one entry per listed field, in
 * the order of the ids array. Each entry takes the field's name, value and validity from the
 * package's display data, and an invalid value is shown in red rather than black.
 */
using System.Windows.Media;

using BusinessObjects;

using Act46FormsModel.BusinessObjects;
using Act46WpfApplication.ViewModels.DeviceInformationViewModels;

namespace Act46WpfApplication.ViewModels.LocationInformationViewModels
{
    /// <summary>
    /// Location of a device from the AHW list: name, street, town, floor, room, device number and
    /// cut-off value.
    /// </summary>
    public class AhwDeviceLoacationViewModel : DeviceLocationViewModelBase
    {
        public AhwDeviceLoacationViewModel(AhwPackageModel ahwPackageModel_, string deviceNumber_)
        {
            int[] ids = { DisplayData.NAME, DisplayData.STRASSE, DisplayData.ORT, DisplayData.ETAGE, DisplayData.RAUM, DisplayData.GERAETENUMMER, DisplayData.STICHTAGSWERT };
            foreach (var id in ids)
            {
                // The lookup is made per device number, so the same package gives different
                // entries for each device.
                var displayData = ahwPackageModel_.GetDisplayData(id, deviceNumber_);
                Entries.Add(new DeviceInformationViewModelBase.DeviceInformationEntryViewModel
                {
                    Name = displayData.Name + ":",
                    Value = displayData.Value,
                    Valid = displayData.Valid,
                    TextColor = displayData.Valid ? Brushes.Black : Brushes.Red
                });
            }
        }
    }
}

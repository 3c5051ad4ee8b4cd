using System.Collections.ObjectModel;

using Act46WpfApplication.ViewModels.DeviceInformationViewModels;

namespace Act46WpfApplication.ViewModels.LocationInformationViewModels
{
    /// <summary>
    /// Location panel of the selected device: one entry per address value.
    /// </summary>
    public class DeviceLocationViewModelBase : ViewModelBase
    {
        protected DeviceLocationViewModelBase()
        {
            Entries = new ObservableCollection<DeviceInformationViewModelBase.DeviceInformationEntryViewModel>();
        }

        public ObservableCollection<DeviceInformationViewModelBase.DeviceInformationEntryViewModel> Entries { get; private set; }
    }
}

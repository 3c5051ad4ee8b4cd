using System.Collections.ObjectModel;

using Act46WpfApplication.ViewModels.GeneralInformationViewModels;

namespace Act46WpfApplication.ViewModels.LocationInformationViewModels
{
    /// <summary>
    /// Location panel of the selected device: one entry per address value.
    /// </summary>
    public class DeviceLocationViewModelBase : ViewModelBase
    {
        protected DeviceLocationViewModelBase()
        {
            Entries = new ObservableCollection<GeneralInformationViewModelBase.InformationEntryViewModel>();
        }

        public ObservableCollection<GeneralInformationViewModelBase.InformationEntryViewModel> Entries { get; private set; }
    }
}

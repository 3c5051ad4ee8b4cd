using Act46FormsModel.BusinessObjects;

namespace Act46WpfApplication.ViewModels.GeneralInformationViewModels
{
    /// <summary>
    /// General information of a received meter (heat cost allocator and every type without a panel of its own):
    /// the same fields as the plant panel.
    /// </summary>
    public class DeviceHkvePackageGeneralInformationViewModel : PlantGeneralInformationViewModel
    {
        public DeviceHkvePackageGeneralInformationViewModel(DevicePackageModel devicePackageModel_) : base(devicePackageModel_)
        {
        }
    }
}

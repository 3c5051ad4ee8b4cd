using Act46FormsModel.BusinessObjects;
using MbusLib;

namespace Act46WpfApplication.ViewModels.GeneralInformationViewModels
{
    /// <summary>
    /// General information of a received smoke detector: the fields of the plant panel, but its error flags
    /// and error date come in their own fields.
    /// </summary>
    public class DeviceRWMPackageGeneralInformationViewModel : PlantGeneralInformationViewModel
    {
        public DeviceRWMPackageGeneralInformationViewModel(DevicePackageModel devicePackageModel_) : base(devicePackageModel_)
        {
            Status = GetInformationEntryFromDisplayData(devicePackageModel_.GetDisplayData(MbusConst.FIELD_ERROR_FLAGS));
            ErrorDate = GetInformationEntryFromDisplayData(devicePackageModel_.GetDisplayData(MbusConst.DIFVIF_DESC_ERR_DATE_TIME_FIRST_CODE));
        }
    }
}

using BusinessObjects;

using Act46FormsModel.BusinessObjects;

using DeviceInformationEntryViewModel = Act46WpfApplication.ViewModels.DeviceInformationViewModels.DeviceInformationViewModelBase.DeviceInformationEntryViewModel;

namespace Act46WpfApplication.ViewModels.GeneralInformationViewModels
{
    /// <summary>
    /// General information of a device of the AHW list that has not been received: the values the
    /// list holds for it.
    /// </summary>
    public class AhwGeneralInformationViewModel : GeneralInformationViewModelBase
    {
        public AhwGeneralInformationViewModel(AhwModel ahwModel_) : base()
        {
            DeviceNumber = GetInformationEntryFromAhw(DeviceNumberKey, ahwModel_.GER_NR11);
            FabricationNumber = GetInformationEntryFromAhw(FabricationNumberKey, ahwModel_.GERAETNR);
            Medium = GetInformationEntryFromAhw(MediumKey, ahwModel_.GERAETART);
        }

        private DeviceInformationEntryViewModel GetInformationEntryFromAhw(string key_, string value_)
        {
            var objectId = int.Parse(key_);
            return GetInformationEntryFromDisplayData(new DisplayData(objectId, DevicePackage.GetFieldDisplayName(objectId), value_, "", "", true));
        }
    }
}

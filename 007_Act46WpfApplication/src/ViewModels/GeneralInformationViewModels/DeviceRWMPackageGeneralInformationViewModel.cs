using System;

using BusinessObjects;

using Act46FormsModel.BusinessObjects;
using MbusLib;

namespace Act46WpfApplication.ViewModels.GeneralInformationViewModels
{
    /// <summary>
    /// General information of a received smoke detector: its error flags and error date come in
    /// their own fields.
    /// </summary>
    public class DeviceRWMPackageGeneralInformationViewModel : GeneralInformationViewModelBase
    {
        public DeviceRWMPackageGeneralInformationViewModel(DevicePackageModel devicePackageModel_) : base()
        {
            DisplayData _displayData;

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(FabricationNumberKey));
            FabricationNumber = GetInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(DeviceNumberKey));
            DeviceNumber = GetInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(ManufacturerKey));
            Manufacturer = GetInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(SoftwareVersionKey));
            SoftwareVersion = GetInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(MediumKey));
            Medium = GetInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(MbusConst.FIELD_ERROR_FLAGS);
            Status = GetInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(MbusConst.DIFVIF_DESC_ERR_DATE_TIME_FIRST_CODE);
            ErrorDate = GetInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32("65905"));
            Rx = GetInformationEntryFromDisplayData(_displayData);
        }
    }
}

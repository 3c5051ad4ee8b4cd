/*
 * Fills the general-information fields for a plant from a DevicePackageModel. Each of eight keys
 * is parsed with Convert.ToInt32, looked up with GetDisplayData, converted by
 * GetInformationEntryFromDisplayData and assigned to its property, all inside the constructor.
 */
using System;
using System.Windows;
using BusinessObjects;

using Act46FormsModel.BusinessObjects;


namespace Act46WpfApplication.ViewModels.GeneralInformationViewModels
{
    public class PlantGeneralInformationViewModel : GeneralInformationViewModelBase
    {
        /// <summary>
        /// The parameterless base constructor runs first, so any setup it does comes before the
        /// lookups. A null devicePackageModel_ throws a NullReferenceException at the first
        /// GetDisplayData call.
        /// </summary>
        public PlantGeneralInformationViewModel(DevicePackageModel devicePackageModel_) : base()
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

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(StatusKey));
            Status = GetInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(ErrorDateKey));
            ErrorDate = GetInformationEntryFromDisplayData(_displayData);

            // The Rx lookup uses an inline literal instead of a named key, so the literal must
            // stay a decimal integer string for Convert.ToInt32 to parse it.
            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32("65905"));
            Rx = GetInformationEntryFromDisplayData(_displayData);
        }
    }
}

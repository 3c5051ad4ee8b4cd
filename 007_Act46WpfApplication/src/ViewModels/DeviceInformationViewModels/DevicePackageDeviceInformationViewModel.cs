/*
 * Builds the device-information view for a DevicePackageModel by looking up fourteen DisplayData
 * records by numeric key and turning each into the matching entry property with the base class
 * mapper. All the work happens once in the constructor. The entries hold strings computed at that
 * moment, so later changes to the model or its records do not reach them unless the properties are
 * reassigned.
 */
using System;
using System.Windows;

using BusinessObjects;

using Act46FormsModel.BusinessObjects;


namespace Act46WpfApplication.ViewModels.DeviceInformationViewModels
{
    public class DevicePackageDeviceInformationViewModel : DeviceInformationViewModelBase
    {
        /// <summary>
        /// devicePackageModel_ must not be null, because the first GetDisplayData call would then
        /// throw a NullReferenceException. Any lookup that returns null leaves its property null
        /// and does not fail.
        /// </summary>
        public DevicePackageDeviceInformationViewModel(DevicePackageModel devicePackageModel_)
        {
            //nicht namentlich genannte Bezeichnungen
            DisplayData _displayData;

            // Some keys are written inline as string literals and others come from the shared
            // constants. Both kinds go through Convert.ToInt32, so an inline literal must also be
            // a plain decimal integer.
            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32("16390")); //Kundennummer
            DeviceNumber = GetDeviceInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32("16391")); //Hersteller
            Manufacturer = GetDeviceInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(AlbatrosIDKey)); //Albatros ID
            AlbatrosId = GetDeviceInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(DeviceTypeKey)); //Gerätetyp
            DeviceType = GetDeviceInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32("16393")); //Versionsnummer
            SoftwareVersion = GetDeviceInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(OperatingHoursKey)); //Betriebsstunden
            OperatingHours = GetDeviceInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(CurrentDateKey)); //Datum
            CurrentDate = GetDeviceInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(ConfigurationKey)); //Konfiguration
            Configuration = GetDeviceInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(ErrorCodeKey)); //Fehlercode
            ErrorCode = GetDeviceInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(BatteryStatusKey)); // Device Power
            BatteryStatus = GetDeviceInformationEntryFromDisplayData(_displayData);

            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32(ProductNameKey)); // Prodnames
            ProductName = GetDeviceInformationEntryFromDisplayData(_displayData);

            //Einbaus- und Tauschzähler
            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32("67836")); //EinbauZaehler
            // Counters are mapped like every other field, so a counter shows with its measure unit
            // appended and turns red when its record is invalid.
            DismantleCounter = GetDeviceInformationEntryFromDisplayData(_displayData);

            //Funktionsfähigkeitstest
            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32("67964")); //FunktionsTestZaehler
            FunctionTestCounter = GetDeviceInformationEntryFromDisplayData(_displayData);

            // AlarmZaehler
            _displayData = devicePackageModel_.GetDisplayData(Convert.ToInt32("68220"));
            // This is the last of the fourteen entries; every entry property declared by the base
            // class is assigned in this constructor.
            AlertCounter = GetDeviceInformationEntryFromDisplayData(_displayData);
        }
    }
}

using System;

namespace Act46FormsModel.BusinessObjects
{
    using BusinessObjects = global::BusinessObjects;

    /// <summary>
    /// Vergleicht zwei Geraetepakete in den Merkmalen, die ECompare auswaehlt.
    /// </summary>
    public class DevicePackageModelComparer
    {
        [Flags]
        public enum ECompare
        {
            /// <summary>Art des Geraets (Datensammler, Zaehler)</summary>
            DeviceId = 0x01,
            /// <summary>Medium, mit Hersteller, Nummer und Version die M-Bus-Adresse</summary>
            MBusAddress = 0x02,
            ManufacturerId = 0x04,
            DeviceNumber = 0x08,
            SerialNumber = 0x10,
            SoftwareVersion = 0x20,
            /// <summary>Identifikationsnummer, die Geraetenummer</summary>
            Identification = 0x40
        }

        private readonly ECompare compare;

        public DevicePackageModelComparer(ECompare compare)
        {
            this.compare = compare;
        }

        public bool Equals(BusinessObjects.DevicePackage x, BusinessObjects.DevicePackage y)
        {
            return (!Has(ECompare.DeviceId) || x.DeviceType == y.DeviceType)
                && (!Has(ECompare.MBusAddress) || x.DeviceSubType == y.DeviceSubType)
                && (!Has(ECompare.ManufacturerId) || x.ManufacturerId == y.ManufacturerId)
                && (!Has(ECompare.DeviceNumber | ECompare.Identification) || x.DeviceNumber == y.DeviceNumber)
                && (!Has(ECompare.SerialNumber) || x.SerialNumber == y.SerialNumber)
                && (!Has(ECompare.SoftwareVersion) || x.SoftwareVersion == y.SoftwareVersion);
        }

        private bool Has(ECompare flags)
        {
            return (compare & flags) != 0;
        }
    }
}

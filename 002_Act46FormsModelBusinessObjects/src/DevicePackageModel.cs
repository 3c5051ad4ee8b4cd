using MbusLib;

namespace Act46FormsModel.BusinessObjects
{
    using BusinessObjects = global::BusinessObjects;

    /// <summary>
    /// Ein Geraetepaket, wie es die Oberflaeche zeigt: ein gelesenes (aus der Auslesung oder der
    /// Datenbank) oder ein aus einer Plant-Zeile gebautes, noch fehlendes Geraet.
    /// </summary>
    public class DevicePackageModel : BusinessObjects.DevicePackage
    {
        /// <summary>
        /// Uebernimmt alle Zeilen des Pakets; AddFinished schliesst das Paket ab.
        /// </summary>
        public DevicePackageModel(BusinessObjects.DevicePackage devicePackage)
            : base(devicePackage.DeviceType)
        {
            foreach (BusinessObjects.MobMapping item in devicePackage.DeviceItems)
            {
                Add(item);
            }
            AddFinished();
            Position = devicePackage.Position;
        }

        /// <summary>
        /// Geraet aus der Plant-Liste, das noch nicht gelesen wurde
        /// </summary>
        public DevicePackageModel(PlantModel plantModel, EDeviceType deviceType)
            : base(plantModel.GeraeteIdentifikation, deviceType)
        {
            ManufacturerId = plantModel.Hersteller;
            SerialNumber = plantModel.FabrikationsNummer;
            SoftwareVersion = plantModel.Version;
            DeviceSubType = plantModel.GeraeteTyp;
        }

        /// <summary>
        /// Anzeige eines Wertes: aus der Zeile mit dieser Object-ID, sonst (Plant-Geraet ohne Zeilen)
        /// aus den Feldern der Plant-Liste; null, wenn es den Wert nicht gibt.
        /// </summary>
        public BusinessObjects.DisplayData GetDisplayData(int objectId)
        {
            string name = GetFieldDisplayName(objectId);
            BusinessObjects.MobMapping item = FindItemInListByObjectId(objectId);
            if (item != null)
            {
                return new BusinessObjects.DisplayData(objectId, name, item.Value, item.Measure_Unit, "", item.Valid);
            }
            if (DeviceItems.Count > 0)
            {
                return null;
            }
            string value;
            switch (objectId)
            {
                case MbusConst.LEVEL_1_DATA_ID:
                    value = DeviceNumber.ToString();
                    break;
                case MbusConst.MANUFACTURER_ID:
                    value = ManufacturerId;
                    break;
                case MbusConst.VERSION_NUMBER:
                    value = SoftwareVersion.ToString();
                    break;
                case MbusConst.APPL_VER_SUB_TYPE_ID:
                    value = DeviceSubType.ToString();
                    break;
                case MbusConst.FACTORY_NR_SHORT:
                    value = SerialNumber.ToString();
                    break;
                default:
                    return null;
            }
            return new BusinessObjects.DisplayData(objectId, name, value, "", "", true);
        }
    }
}

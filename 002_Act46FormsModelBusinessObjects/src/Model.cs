using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Act46FormsModel.BusinessObjects;
using Act46FormsModel.DataTransferObjectMapper;
using DataObjects;
using DataObjects.AdoNet;

namespace Act46FormsModel
{
    /// <summary>
    /// Zugang der Anwendung zur Anlagen-Datenbank (.sdf): Anlegen, Loeschen, Lesen und Speichern
    /// ueber die DAOs von DataAccess, umgesetzt vom Mapper.
    /// </summary>
    public class Model
    {
        /// <summary>
        /// Object_Storage der Zeilen eines zusaetzlich empfangenen Geraets (nicht in der Liste), auch
        /// ihre AHW_ID, damit sie beim Aufteilen einer MultiMerge-Datenbank erhalten bleiben.
        /// </summary>
        public const string IdAdditionalDevicesReceived = "999999";

        public void SetUserDb(string dbPath, string dbName)
        {
            Db.DbPathName(Path.Combine(dbPath, dbName));
        }

        /// <summary>
        /// Neue Datenbank mit allen Tabellen; eine vorhandene wird ohne Rueckfrage (createTable_)
        /// gesichert und ersetzt.
        /// </summary>
        public void ErzeugeNeueDatenbank(bool createTable_, bool newTableForMultiImport_)
        {
            if (newTableForMultiImport_)
            {
                Db.CreateMultiInputDataDbAndTables(createTable_);
            }
            else
            {
                Db.CreateDataDbAndTables(createTable_);
            }
        }

        public void LoescheDb()
        {
            Db.CloseAndDeleteDb(Db.PathName);
        }

        public void CloseDatabase()
        {
            Db.CloseConnection();
        }

        public IList<AhwModel> GetAhwDaten()
        {
            return Mapper.FromDataTransferObjects(DataAccess.AhwDao.GetAhwDaten(IsMultiMergeDataBase()));
        }

        public IList<PlantModel> GetPlantDaten()
        {
            return Mapper.FromDataTransferObjects(DataAccess.PlantDao.GetPlants(IsMultiMergeDataBase()));
        }

        /// <summary>
        /// Alle MOB-Zeilen, mit nurWtzMb nur die des Datensammlers
        /// </summary>
        public IList<MobModel> GetMobDaten(bool nurWtzMb)
        {
            IList<global::BusinessObjects.MobDaten> mobDaten = DataAccess.MobDao.GetMobDaten();
            return Mapper.FromDataTransferObjects(nurWtzMb ? mobDaten.Where(mob_ => mob_.Device_Typ).ToList() : mobDaten);
        }

        public DevicePackageModelList GetAllDevicePackages()
        {
            var devicePackageModelList = new DevicePackageModelList();
            return Mapper.FromDataTransferObjects(DataAccess.MobMappingDao.DevicePackageGetAllDevices(), ref devicePackageModelList);
        }

        /// <summary>
        /// Das gespeicherte Paket des Geraets mit dieser Geraetenummer, oder null
        /// </summary>
        public DevicePackageModel GetDevice(int deviceNumber)
        {
            IList<global::BusinessObjects.MobMapping> items = DataAccess.MobMappingDao.GetDeviceDataByGeraetenummer(deviceNumber.ToString());
            if (items.Count == 0)
            {
                return null;
            }
            var devicePackage = new global::BusinessObjects.DevicePackage(global::BusinessObjects.DevicePackage.EDeviceType.StandardDevice);
            foreach (global::BusinessObjects.MobMapping item in items)
            {
                devicePackage.Add(item);
            }
            return Mapper.FromDataTransferObject(devicePackage);
        }

        /// <summary>
        /// Speichert die Zeilen eines empfangenen Pakets; die eines zusaetzlichen Geraets werden
        /// dabei als solche gekennzeichnet.
        /// </summary>
        public void SaveDevicePackage(DevicePackageModel devicePackageModel, bool isAdditional)
        {
            foreach (global::BusinessObjects.MobMapping item in devicePackageModel.DeviceItems)
            {
                if (isAdditional)
                {
                    item.Object_Storage = IdAdditionalDevicesReceived;
                    item.AHW_ID = int.Parse(IdAdditionalDevicesReceived);
                }
                DataAccess.MobDao.StoreMob(Mapper.ToDataTransferObject(item));
            }
        }

        public void AddAhwData(AhwModel ahwModel)
        {
            DataAccess.AhwDao.InsertAhw(Mapper.ToDataTransferObject(ahwModel));
        }

        public void AddPlantData(PlantModel plantModel)
        {
            DataAccess.PlantDao.InsertPlant(Mapper.ToDataTransferObject(plantModel));
        }

        private static bool IsMultiMergeDataBase()
        {
            try
            {
                return DataAccess.MobDao.IsMultiMergeDataBase();
            }
            catch (ApplicationException)
            {
                // die Datenbank einer einzelnen Liste hat keine Tabelle MultiMergeFileNameIdx
                return false;
            }
        }
    }
}

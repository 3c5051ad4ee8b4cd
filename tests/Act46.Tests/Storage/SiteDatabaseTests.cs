using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ACT46Lib.Readout;
using BusinessObjects;
using CommonTools;
using DataObjects;
using DataObjects.AdoNet;
using MbusValueParameterSetIdent = MbusLib.MbusValueParameterSetIdent;
using Xunit;

namespace Act46.Tests.Storage
{
    /// <summary>
    /// The site database (Db and the DAOs of DataObjects over the SQL CE stand-in): Db is static, so all
    /// cases stay in this one class and run one after the other.
    /// </summary>
    public class SiteDatabaseTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "act46-storage-" + Guid.NewGuid().ToString("N"));

        public SiteDatabaseTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Db.CloseConnection();
            Directory.Delete(_dir, true);
        }

        private string CreateSite(string name, bool multiImport = false)
        {
            string path = Path.Combine(_dir, name);
            Db.DbPathName(path);
            Assert.True(multiImport ? Db.CreateMultiInputDataDbAndTables(true) : Db.CreateDataDbAndTables(true));
            return path;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CreateSiteDatabase_HoldsTheValueNamesAndForMultiImportTheFileNames(bool multiImport)
        {
            CreateSite("site.sdf", multiImport);

            IList<MbusValue> names = DataAccess.MbusValueDao.GetMbusValues();
            Assert.Equal(41, names.Count);
            Assert.Equal(41, names.Select(v => v.ID).Distinct().Count());
            Assert.Equal("Gerätenummer", DataAccess.MbusValueDao.GetMbusValue(16390).GermanName);

            if (multiImport)
            {
                DataAccess.MultiMergeFileNameDao.InsertData(new MultiMergeFileNameData(2, "house2"));
                MultiMergeFileNameData stored = DataAccess.MultiMergeFileNameDao.GetDatas().Single();
                Assert.Equal(2, stored.FileNameIdx);
                Assert.Equal("house2", stored.FileName);
                Assert.True(DataAccess.MobDao.IsMultiMergeDataBase());
            }
            else
            {
                Assert.Null(DataAccess.MultiMergeFileNameDao.GetDatas());
            }
        }

        [Fact]
        public void AhwRows_AreStoredReadBackAndMarkedReceivedByDeviceNumber()
        {
            CreateSite("house.sdf");
            var first = new AhwDaten(0, "house", "Lindenweg 7", "0001", "A-17", "Meier", "Lindenweg 7", "Ulm", "0731", "EG", "Bad",
                "1", 1.0, "HKV", 12.5, "", 1.25, "", new DateTime(2026, 5, 31), "", "", new DateTime(2026, 1, 2), "", "", "", "",
                "12345678", 8.0, 0.0, 0.0, 0.0, DateTime.MinValue, 0.0, DateTime.MinValue, 0.0, true, false);
            var second = new AhwDaten(0, "house", "Lindenweg 7", "0002", "A-17", "Kunz", "Lindenweg 7", "Ulm", "", "1.OG", "Kueche",
                "2", 2.0, "HKV", 0.0, "", 1.0, "", new DateTime(2026, 5, 31), "", "", DateTime.MinValue, "", "", "", "",
                "87654321", 8.0, 0.0, 0.0, 0.0, DateTime.MinValue, 0.0, DateTime.MinValue, 0.0, true, false);
            DataAccess.AhwDao.InsertAhws(new[] { first, second });
            Assert.Equal(new[] { 1, 2 }, new[] { first.AHW_ID, second.AHW_ID });

            second.Empfangen = true;
            Assert.Equal(1, DataAccess.AhwDao.UpdateAhwEmpfangen(second));

            IList<AhwDaten> read = DataAccess.AhwDao.GetAhwDaten(false);
            Assert.Equal(new[] { "12345678", "87654321" }, read.Select(a => a.GER_NR11));
            Assert.Equal("Meier", read[0].NAME);
            Assert.Equal(12.5, read[0].ABL_VJ);
            Assert.Equal(new DateTime(2026, 5, 31), read[0].ABL_TAG);
            Assert.Equal(new DateTime(2026, 1, 2), read[0].ANK_DAT);
            Assert.Equal(new[] { false, true }, read.Select(a => a.Empfangen));
            Assert.Equal("87654321", DataAccess.AhwDao.GetAhwDatenEmpfangen().Single().GER_NR11);
            Assert.True(DataAccess.AhwDao.CheckDatensatzExists("12345678", "A-17"));
            Assert.False(DataAccess.AhwDao.CheckDatensatzExists("12345678", "B-1"));
        }

        [Fact]
        public void PlantRows_AreStoredReadBackAndMarkedReceived()
        {
            CreateSite("plant.sdf");
            var plant = new PlantDaten(0, "plant", 3, "LSE", 53100, 53101, 44, 7, true, false);
            DataAccess.PlantDao.InsertPlant(plant);
            DataAccess.PlantDao.InsertPlant(new PlantDaten(0, "plant", 4, "LSE", 53200, 53201, 44, 7, true, false));

            plant.Empfangen = true;
            Assert.Equal(1, DataAccess.PlantDao.UpdatePlantEmpfangen(plant));

            IList<PlantDaten> read = DataAccess.PlantDao.GetPlants(false);
            Assert.Equal(new[] { 3, 4 }, read.Select(p => p.Nummer));
            Assert.Equal(53101, read[0].FabrikationsNummer);
            Assert.Equal(new[] { true, false }, read.Select(p => p.Empfangen));
        }

        [Fact]
        public void DevicePackage_LoadedFromReadoutItems_IsStoredAndReadBackWithItsFields()
        {
            CreateSite("readout.sdf");
            string cutOffDate = Convertor.ToExString(new MbusDateTime(2026, 5, 31), true);
            IEnumerable<MBusItem> items = new List<MBusItem>
            {
                new MBusItem(0x4006, true, "12345678", "", null),
                new MBusItem(0x4017, true, cutOffDate, "", null),
                new MBusItem(0x4018, true, "123.5", "kWh", null),
                new MBusItem(0x50000, true, Convertor.ToExString(new MbusDateTime(2026, 12, 18), true), "", null),
            };
            var package = new DevicePackage(DevicePackage.EDeviceType.StandardDevice);
            package.Load(false, 1, items);
            package.AddFinished();

            foreach (MobMapping row in package.DeviceItems)
            {
                DataAccess.MobDao.StoreMob(new MobDaten(row.AHW_ID, row.Object_Package_ID, row.Object_ID, row.Object_Typ, row.Device_Typ,
                    row.Value, row.ValueName, row.Valid, row.Locale, row.Measure_Unit, row.Object_Storage, row.Listen_Name));
            }

            DevicePackageList packages = DataAccess.MobMappingDao.DevicePackageGetAllDevices();
            DevicePackage read = packages.Single();
            Assert.Equal(DevicePackage.EDeviceType.StandardDevice, read.DeviceType);
            Assert.Equal(12345678, read.DeviceNumber);
            Assert.Equal(123.5, read.MeterReadingValue.Value);
            Assert.Equal("kWh", read.MeterReadingValueMeasureUnit);
            Assert.Equal(new DateTime(2026, 5, 31), read.CutOffDate);
            Assert.Equal(new DateTime(2026, 12, 18), read.ActualDate);

            // the rows joined with MBUS_VALUE_MAPPING carry its names
            MobMapping ident = DataAccess.MobMappingDao.GetMobDeviceDatasByPackageId(1).Single(m => m.Object_ID == "16390");
            Assert.Equal("Gerätenummer", ident.GermanName);
            Assert.Equal("Ident", ident.EnglischName);
        }

        [Fact]
        public void Recreating_BacksTheOldDatabaseUp_AndCloseAndDelete_RemovesIt()
        {
            string path = CreateSite("site.sdf");
            DataAccess.PlantDao.InsertPlant(new PlantDaten(0, "site", 3, "LSE", 53100, 53101, 44, 7, true, false));

            Assert.True(Db.CreateDataDbAndTables(true));

            Assert.Single(Directory.GetFiles(Path.Combine(_dir, "backup"), "site - *.bak"));
            Assert.Empty(DataAccess.PlantDao.GetPlants(false));

            Assert.True(Db.CloseAndDeleteDb("site"));
            Assert.False(File.Exists(path));
        }
    }

    public class DevicePackageLoadTests
    {
        [Fact]
        public void Load_FromDescriptionItems_MarksTelegramValuesAsValueRowsAndOthersAsObjectRows()
        {
            var package = new DevicePackage(DevicePackage.EDeviceType.StandardDevice);
            package.Load(false, 1, new List<DescriptionItem>
            {
                new DescriptionItem(0x1010B, "ParameterSetIdent", new MbusValueParameterSetIdent(new byte[] { 1, 2 }), true),
                new DescriptionItem(0x401B, "WbdsRawMonthValues", (byte)0),
            });

            Assert.Equal(new[] { false, true }, package.DeviceItems.Select(m => m.Object_Typ));
        }
    }
}

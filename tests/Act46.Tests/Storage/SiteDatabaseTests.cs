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

        private string CreateSite(string name)
        {
            string path = Path.Combine(_dir, name);
            // The path must be set before CreateDataDbAndTables, which builds the file there.
            Db.DbPathName(path);
            Assert.True(Db.CreateDataDbAndTables(true));
            return path;
        }

        [Fact]
        public void ReceivedDevices_AreMarkedInTheirAhwAndPlantRows()
        {
            CreateSite("house.sdf");
            var first = new AhwDaten { GER_NR11 = "12345678", ABL_VJ = 12.5, ANK_DAT = new DateTime(2026, 1, 2), Gueltig = true };
            var second = new AhwDaten { GER_NR11 = "87654321", Gueltig = true };
            DataAccess.AhwDao.InsertAhws(new[] { first, second });
            var plant = new PlantDaten(0, "house", 3, "LSE", 53100, 53101, 44, 7, true, false);
            DataAccess.PlantDao.InsertPlant(plant);
            DataAccess.PlantDao.InsertPlant(new PlantDaten(0, "house", 4, "LSE", 53200, 53201, 44, 7, true, false));

            second.Empfangen = true;
            // The update returns the number of rows it changed: 1, only the row of the matching
            // device.
            Assert.Equal(1, DataAccess.AhwDao.UpdateAhwEmpfangen(second));
            plant.Empfangen = true;
            Assert.Equal(1, DataAccess.PlantDao.UpdatePlantEmpfangen(plant));

            IList<AhwDaten> read = DataAccess.AhwDao.GetAhwDaten(false);
            // Only the flagged rows read back as received. The first AHW row also keeps its ABL_VJ
            // and ANK_DAT values.
            Assert.Equal(new[] { false, true }, read.Select(a => a.Empfangen));
            Assert.Equal(12.5, read[0].ABL_VJ);
            Assert.Equal(new DateTime(2026, 1, 2), read[0].ANK_DAT);
            Assert.Equal(new[] { true, false }, DataAccess.PlantDao.GetPlants(false).Select(p => p.Empfangen));
        }

        [Fact]
        public void StoredReadoutRows_CarryTheNamesOfTheirValues()
        {
            CreateSite("readout.sdf");
            var package = new DevicePackage(DevicePackage.EDeviceType.StandardDevice);
            IEnumerable<MBusItem> items = new List<MBusItem> { new MBusItem(0x4006, true, "12345678", "", null) };
            package.Load(false, 1, items);
            package.AddFinished();
            // AddFinished runs after Load and before the rows are copied into MobDaten, one row
            // per mapping row.
            foreach (MobMapping row in package.DeviceItems)
            {
                DataAccess.MobDao.StoreMob(new MobDaten(row.AHW_ID, row.Object_Package_ID, row.Object_ID, row.Object_Typ, row.Device_Typ,
                    row.Value, row.ValueName, row.Valid, row.Locale, row.Measure_Unit, row.Object_Storage, row.Listen_Name));
            }

            // the rows joined with MBUS_VALUE_MAPPING (41 names, one per id) carry its names
            MobMapping ident = DataAccess.MobMappingDao.GetDeviceDataByGeraetenummer("12345678").Single();
            Assert.Equal(new[] { "Gerätenummer", "Ident" }, new[] { ident.GermanName, ident.EnglischName });
            // The value mapping table holds 41 distinct ids.
            Assert.Equal(41, DataAccess.MbusValueDao.GetMbusValues().Select(v => v.ID).Distinct().Count());
        }

        [Fact]
        public void Recreating_BacksTheOldDatabaseUp_AndMultiImportBacksUpAndDeletesASourcesDatabase()
        {
            string source = CreateSite("house.sdf");
            CreateSite("site.sdf");
            DataAccess.PlantDao.InsertPlant(new PlantDaten(0, "site", 3, "LSE", 53100, 53101, 44, 7, true, false));

            // A second create on the same path moves the old site into the backup folder as "site
            // - *.bak" and leaves an empty new database.
            Assert.True(Db.CreateDataDbAndTables(true));

            Assert.Single(Directory.GetFiles(Path.Combine(_dir, "backup"), "site - *.bak"));
            Assert.Empty(DataAccess.PlantDao.GetPlants(false));

            // SaveDb writes a "house - *.bak" backup too. CloseAndDeleteDb then removes house.sdf
            // itself.
            Assert.True(Db.SaveDb(Path.Combine(_dir, "house.ahw"), false));
            Assert.Single(Directory.GetFiles(Path.Combine(_dir, "backup"), "house - *.bak"));
            Assert.True(Db.CloseAndDeleteDb("house"));
            Assert.False(File.Exists(source));
        }

        [Fact]
        public void NewUserDatabase_DefaultAccountsHaveNoGuessablePassword()
        {
            Db.DbPathName(Path.Combine(_dir, "users.sdf"));
            Db.CreateAct46Db();

            Assert.True(DataAccess.UserDao.CheckUserExists("Superuser") && DataAccess.UserDao.CheckUserExists("Hersteller"));
            // The default accounts must reject their own name as a password. They must also reject
            // a fixed prefix followed by today's day and month.
            Assert.False(DataAccess.CurrentUserRole.CheckUserPasswordEncrypt("Superuser", "Superuser"));
            Assert.False(DataAccess.CurrentUserRole.CheckUserPasswordEncrypt("Hersteller", "Bravovo" + DateTime.Now.Day + DateTime.Now.Month));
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

            // The item backed by an MbusValueParameterSetIdent gets Object_Typ false. The plain
            // byte item gets true.
            Assert.Equal(new[] { false, true }, package.DeviceItems.Select(m => m.Object_Typ));
        }
    }
}

/*
 * Runs Act46FormsModel.Model against a new site database in a temp directory unique to each test
 * instance. The constructor creates that directory, and Dispose closes the static Db connection
 * and deletes it. Most cases first call CreateSite, which sets the database path and then creates
 * the database, in that order. The Received helper builds DevicePackageModels from MBusItem lists
 * the way a readout would. Those models are stored and read back, searched with
 * DevicePackageModelComparer, and walked through DevicePackageModelList's InitLoad/Load export
 * interface.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Act46FormsModel;
using Act46FormsModel.BusinessObjects;
using ACT46Lib.Readout;
using BusinessObjects;
using CommonTools;
using DataObjects.AdoNet;
using MbusLib;
using Xunit;

namespace Act46.Tests.Model
{
    /// <summary>
    /// The site database through Act46FormsModel.Model, as 001's Act46DatabaseModel and 007's DatabaseManager call it.
    /// Db is static, so the cases stay in this one class.
    /// </summary>
    public class ModelTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh directory: the "N" format gives 32 hex digits without
        /// hyphens, so the name is safe in a path.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "act46-model-" + Guid.NewGuid().ToString("N"));
        private readonly Act46FormsModel.Model _model = new Act46FormsModel.Model();

        public ModelTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // Closes the static connection before deleting the directory, so a connection opened
            // by one case does not carry over to the next one or to a deleted file.
            Db.CloseConnection();
            Directory.Delete(_dir, true);
        }

        private void CreateSite(bool multiImport = false)
        {
            // The path must be set before ErzeugeNeueDatenbank, which creates site.sdf in _dir.
            _model.SetUserDb(_dir, "site.sdf");
            _model.ErzeugeNeueDatenbank(true, multiImport);
        }

        /// <summary>A readout's package as ReadoutModel builds it: DevicePackage.Load from the MBusItems, then the model (also used by the App tests).</summary>
        internal static DevicePackageModel Received(int packageId, int deviceNumber, int subType = 8, bool collector = false)
        {
            // Two date and value pairs: the current one (2026-12-18, 123.5 HCA), which GetDevice
            // later returns as ActualDate and ActualValue, and the 2026-05-31 one with 98.5 HCA.
            IEnumerable<MBusItem> items = new List<MBusItem>
            {
                new MBusItem(MbusConst.LEVEL_1_DATA_ID, true, deviceNumber.ToString(), "", null),
                new MBusItem(MbusConst.MANUFACTURER_ID, true, "BRV", "", null),
                new MBusItem(MbusConst.VERSION_NUMBER, true, "1", "", null),
                new MBusItem(MbusConst.APPL_VER_SUB_TYPE_ID, true, subType.ToString(), "", null),
                new MBusItem(MbusConst.DATE_RES_M, true, Convertor.ToExString(new MbusDateTime(2026, 12, 18), true), "", null),
                new MBusItem(MbusConst.JP_CURRENT_TIME_R, true, "08:30:00", "", null),
                new MBusItem(MbusConst.FIELD_EXT_VALUE_RAW, true, "123.5", "HCA", null),
                new MBusItem(MbusConst.OFL_FIELD_INT_DATE_INTVL_K, true, Convertor.ToExString(new MbusDateTime(2026, 5, 31), true), "", null),
                new MBusItem(MbusConst.OFL_FIELD_EXT_DATE_INTVL_K, true, "98.5", "HCA", null),
            };
            // The collector flag picks the device type here and is passed to Load as well.
            var package = new DevicePackage(collector ? DevicePackage.EDeviceType.CollectorDevice : DevicePackage.EDeviceType.StandardDevice);
            package.Load(collector, packageId, items);
            return new DevicePackageModel(package);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ImportedRows_AreReadBackAsModels(bool multiImport)
        {
            CreateSite(multiImport);
            // With multi-import, the stored file name row with index 2 lets the plant's
            // FILE_NAME_IDX 2 resolve to "plant". Without it, FILE_NAME comes from the database
            // name, "site".
            if (multiImport)
            {
                DataObjects.DataAccess.MultiMergeFileNameDao.InsertData(new MultiMergeFileNameData(2, "plant"));
            }
            var ahw = new AhwModel { FILE_NAME = "house", NUNR = "0001", NAME = "Meier", STRASSE = "Lindenweg 7", GER_NR11 = "12345678",
                ABL_TAG = new DateTime(2026, 5, 31), Gueltig = true };
            _model.AddAhwData(ahw);
            _model.AddPlantData(new PlantModel(0, 2, "plant", 3, "LSE", 53100, 53101, 44, 26, true, false));

            AhwModel readAhw = _model.GetAhwDaten().Single();
            // The first inserted AHW row gets id 1.
            Assert.Equal(1, readAhw.AHW_ID);
            Assert.Equal(new[] { "Meier", "Lindenweg 7", "12345678" }, new[] { readAhw.NAME, readAhw.STRASSE, readAhw.GER_NR11 });
            Assert.Equal(new DateTime(2026, 5, 31), readAhw.ABL_TAG);
            PlantModel plant = _model.GetPlantDaten().Single();
            Assert.Equal(new[] { 2, 3, 53100, 53101, 44, 26 },
                new[] { plant.FILE_NAME_IDX, plant.Nummer, plant.GeraeteIdentifikation, plant.FabrikationsNummer, plant.Version, plant.GeraeteTyp });
            // a single list's database takes its name as FILE_NAME, a MultiMerge database keeps the stored one
            Assert.Equal(multiImport ? "plant" : "site", plant.FILE_NAME);

            // LoescheDb removes the .sdf file itself.
            _model.LoescheDb();
            Assert.False(File.Exists(Path.Combine(_dir, "site.sdf")));
        }

        [Fact]
        public void ReceivedPackages_AreStoredAndReadBack_AdditionalOnesMarked()
        {
            CreateSite();
            // The second argument decides the storage mark. Packages saved with true, the
            // collector included, come back with IdAdditionalDevicesReceived in Object_Storage.
            // The one saved with false comes back with "".
            _model.SaveDevicePackage(Received(1, 90000001, collector: true), true);
            _model.SaveDevicePackage(Received(2, 12345678), false);
            _model.SaveDevicePackage(Received(3, 12345679), true);

            DevicePackageModelList read = _model.GetAllDevicePackages();
            Assert.Equal(new[] { 90000001, 12345678, 12345679 }, read.Select(d => d.DeviceNumber));
            Assert.Equal("CollectorDevice,StandardDevice,StandardDevice", string.Join(",", read.Select(d => d.DeviceType)));
            // 007 shows Object_Storage "" as received and IdAdditionalDevicesReceived as additional; the split keeps AHW_ID 999999
            Assert.Equal(new[] { Act46FormsModel.Model.IdAdditionalDevicesReceived, "", Act46FormsModel.Model.IdAdditionalDevicesReceived },
                read.Select(d => d.DeviceItems[0].Object_Storage));
            // Every row of the additional meter keeps AHW_ID 999999.
            Assert.All(read[2].DeviceItems, item => Assert.Equal(999999, item.AHW_ID));
            Assert.Equal(8, read[1].DeviceSubType);
            // Single over the distinct ids requires that package 2's rows are stored and all carry
            // package id 2.
            Assert.Single(_model.GetMobDaten(false).Select(m => m.Object_Package_ID).Where(id => id == 2).Distinct());

            // the AHW export fills ABL_TAG and ABL_WERT from GetDevice
            DevicePackageModel device = _model.GetDevice(12345678);
            Assert.Equal(new DateTime(2026, 12, 18), device.ActualDate);
            Assert.Equal(123.5, device.ActualValue.Value);
            // An unknown device number gives null, not an empty model.
            Assert.Null(_model.GetDevice(11111111));

            // Close (007 DatabaseManager.Clear through Act46DatabaseModel.CloseDatabase) closes the .sdf the writes opened
            Assert.True(Db.IsOpend());
            _model.CloseDatabase();
            Assert.False(Db.IsOpend());
        }

        [Fact]
        public void DetailPanels_ShowTheLocationAndTheDeviceValues()
        {
            CreateSite();
            _model.AddAhwData(new AhwModel { NAME = "Meier", STRASSE = "Lindenweg 7", GER_NR11 = "12345678" });
            // Closes the connection the insert opened before AhwPackageModel is built from the
            // directory and file name.
            Db.CloseConnection();

            var location = new AhwPackageModel(_dir, "site.sdf", "12345678");
            DisplayData street = location.GetDisplayData(DisplayData.STRASSE, "12345678");
            Assert.Equal(new object[] { "Strasse", "Lindenweg 7", true }, new object[] { street.Name, street.Value, street.Valid });
            // A device number with no AHW row gives an invalid entry, not null.
            Assert.False(location.GetDisplayData(DisplayData.NAME, "87654321").Valid);

            DisplayData number = Received(1, 12345678).GetDisplayData(MbusConst.LEVEL_1_DATA_ID);
            Assert.Equal(new object[] { "12345678", true }, new object[] { number.Value, number.Valid });
            var plant = new DevicePackageModel(new PlantModel(1, 0, "plant", 1, "BRV", 53100, 53101, 1, 26, true, false), DevicePackage.EDeviceType.SmokeDetector);
            // A model built from a PlantModel answers FACTORY_NR_SHORT with its fabrication
            // number, 53101.
            Assert.Equal("53101", plant.GetDisplayData(MbusConst.FACTORY_NR_SHORT).Value);
            // A received package has no FACTORY_NR_SHORT item, so the lookup returns null.
            Assert.Null(Received(1, 12345678).GetDisplayData(MbusConst.FACTORY_NR_SHORT));
        }

        [Theory]
        [InlineData(DevicePackageModelComparer.ECompare.DeviceNumber, 26, true)]
        [InlineData(DevicePackageModelComparer.ECompare.DeviceNumber | DevicePackageModelComparer.ECompare.MBusAddress, 8, false)]
        [InlineData(DevicePackageModelComparer.ECompare.DeviceNumber | DevicePackageModelComparer.ECompare.ManufacturerId, 26, true)]
        public void Find_PlantDeviceAmongReceived_ByTheComparedFields(DevicePackageModelComparer.ECompare compare, int receivedSubType, bool found)
        {
            // The received meter has device number 53100, the plant's identification, and
            // manufacturer BRV like the plant. Only its sub type varies between cases: 26 equals
            // the plant's device type, 8 does not.
            var received = new DevicePackageModelList { Received(1, 90000001, collector: true), Received(2, 53100, receivedSubType) };
            var missing = new DevicePackageModel(new PlantModel(1, 0, "plant", 1, "BRV", 53100, 53101, 1, 26, true, false),
                DevicePackage.EDeviceType.SmokeDetector);

            // DeviceNumber alone finds the meter. ORing in ManufacturerId still finds it, because
            // both use BRV. The MBusAddress case, run with sub type 8, finds nothing.
            Assert.Equal(found, received.Find(missing, new DevicePackageModelComparer(compare)) != null);
            // 007's collector lookup, and the plant tree's lookup by identification
            Assert.Equal(90000001, received.Find(0, DevicePackage.EDeviceType.CollectorDevice, DevicePackageModelComparer.ECompare.DeviceId).DeviceNumber);
            // Identification compares the plant's identification 53100 and returns the same
            // instance.
            Assert.Same(missing, new DevicePackageModelList { missing }.Find(53100, DevicePackage.EDeviceType.SmokeDetector, DevicePackageModelComparer.ECompare.Identification));
        }

        [Theory]
        [InlineData(2, 2, false, null, "12345678,12345680")]           // PLT: the meters of the list
        [InlineData(2, 2, true, null, "12345678,12345679,12345680")]   // PLT, all received devices
        [InlineData(3, 1, false, null, "90000001")]                    // REP part 1 (as XML collector): the collector
        [InlineData(3, 2, true, "12345680", "12345680")]               // one file of a multi-import
        public void AsLoadInterface_GivesTheRowsAnExportWrites(int reportId, int loadType, bool exportAll, string fileDevices, string expected)
        {
            var list = new DevicePackageModelList { Received(1, 90000001, collector: true), Received(2, 12345678), Received(3, 12345679), Received(4, 12345680) };
            // Marks 12345679 as additional, so exports without exportDatas skip it.
            list[2].DeviceItems[0].Object_Storage = Act46FormsModel.Model.IdAdditionalDevicesReceived;
            if (fileDevices != null)
            {
                // A multi-import tuple limits the rows to the device numbers listed for that file,
                // here only 12345680.
                list.MultiImportDictObject = new Tuple<string, List<string>, List<string>>("house", fileDevices.Split(',').ToList(), new List<string>());
            }
            // exportDatas is static, so it is reset in finally and cannot leak into other cases,
            // even when an assertion fails.
            DevicePackageModelList.exportDatas = exportAll;
            var loaded = new List<string>();
            try
            {
                list.InitLoad(loadType, reportId);
                // Load returns the next row until it returns null, and Current always holds the
                // row just returned.
                for (object row = list.Load(); row != null; row = list.Load())
                {
                    Assert.Same(row, list.Current);
                    loaded.Add(((DevicePackageModel)row).DeviceNumber.ToString());
                }
            }
            finally
            {
                DevicePackageModelList.exportDatas = false;
            }
            Assert.Equal(expected, string.Join(",", loaded));
        }

        [Fact]
        public void XmlExport_LoadsHeatCostAllocatorsAndSmokeDetectorsSeparately_ConvertedByOnLoadRow()
        {
            var list = new DevicePackageModelList { Received(1, 12345678, 8), Received(2, 12345679, (int)MbusConst.ESUB_TYPE_ID.RWM) };
            // With an OnLoadRow handler, Load returns the handler's ConvertedRow string, not the
            // DevicePackageModel.
            list.OnLoadRow += (sender, e) => ((DevicePackageModelEventArgs)e).ConvertedRow = "row " + ((DevicePackageModelEventArgs)e).DataRow.DeviceNumber;
            list.LoadByXmlExport = true;
            foreach (var subType in new[] { DevicePackageModelList.ELoadDeviceSubType.HKVE, DevicePackageModelList.ELoadDeviceSubType.RWM })
            {
                list.LoadDeviceSubType = subType;
                // InitLoad is called again for each sub type so that the second pass restarts from
                // the first row. Each pass yields exactly one row: the heat cost allocator or the
                // smoke detector.
                list.InitLoad(2, 4);
                Assert.Equal(subType == DevicePackageModelList.ELoadDeviceSubType.HKVE ? "row 12345678" : "row 12345679", list.Load());
                Assert.Null(list.Load());
            }
        }
    }
}

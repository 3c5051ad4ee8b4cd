using System;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Linq;
using Act46ApplicationLib.Database;
using Act46ApplicationLib.ImportExport;
using Act46FormsModel.BusinessObjects;
using DataObjects.AdoNet;
using Xunit;

namespace Act46.Tests.App
{
    /// <summary>
    /// Import of a device list into a site database and the exports, through Act46ImportExportModel in the steps
    /// Act46DatabaseModel takes (OpenExistingDeviceListFile, LoadDatabase, SaveFile). Act46DatabaseModel itself reads
    /// Act46Settings, which holds WPF types and does not load under Mono; so its fields are set here as its constructor does.
    /// </summary>
    public class ImportExportTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "act46-app-" + Guid.NewGuid().ToString("N"));
        private readonly Act46FormsModel.Model _model = new Act46FormsModel.Model();
        private readonly Act46DatabaseModel _databaseModel;
        private readonly Act46ImportExportModel _importExport;
        private readonly CultureInfo _uiCulture = Thread.CurrentThread.CurrentUICulture;

        public ImportExportTests()
        {
            Directory.CreateDirectory(_dir);
            // the program's start sets the UI language, "de" by default (LanguagesList.StartUp)
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
            _databaseModel = (Act46DatabaseModel)FormatterServices.GetUninitializedObject(typeof(Act46DatabaseModel));
            SetField("_model", _model);
            SetField("_receivedDevicePackageModels", new DevicePackageModelList());
            SetField("_missingDevicePackageModels", new DevicePackageModelList());
            _importExport = new Act46ImportExportModel(_databaseModel);
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentUICulture = _uiCulture;
            Db.CloseConnection();
            Directory.Delete(_dir, true);
        }

        private void SetField(string name, object value)
        {
            typeof(Act46DatabaseModel).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_databaseModel, value);
        }

        private void Import(string listFile)
        {
            _model.SetUserDb(_dir, Path.GetFileNameWithoutExtension(listFile) + ".sdf");
            _model.ErzeugeNeueDatenbank(true, false);
            using (Stream stream = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "App", listFile)))
            {
                int fileInfo = _importExport.GetImportFilterIndex(Path.GetExtension(listFile));
                Assert.Equal(0, _importExport.Import.Parse(stream, fileInfo));
                _importExport.AhwPlantMobDataModel.AHW_FILE_NAME = "house";
                _importExport.AhwPlantMobDataModel.PLANT_FILE_NAME = "house";
                _importExport.Import.SaveImported(_importExport.AhwPlantMobDataModel, fileInfo);
            }
        }

        private string[] Export(int filterIndex)
        {
            return Encoding.GetEncoding(1252).GetString(ExportBytes(filterIndex)).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private byte[] ExportBytes(int filterIndex)
        {
            var stream = new MemoryStream();
            _importExport.DeviceCount = _databaseModel.ReceivedDevicePackageModels.GetCount(BusinessObjects.DevicePackage.EDeviceType.StandardDevice);
            _importExport.ExportDateTime = new DateTime(2026, 12, 18, 10, 0, 0);
            _importExport.ExportName = "house";
            _importExport.Export.Run(stream, filterIndex);
            return stream.ToArray();
        }

        [Fact]
        public void AhwList_ImportedReadOutAndExported_InEachFormat()
        {
            Import("house.ahw");
            Assert.Equal(new[] { "12345678", "12345679" }, _model.GetAhwDaten().Select(a => a.GER_NR11));

            // the readout stores the collector and one listed device; LoadDatabase reads them back
            _model.SaveDevicePackage(Model.ModelTests.Received(1, 90000001, collector: true), true);
            _model.SaveDevicePackage(Model.ModelTests.Received(2, 12345678), false);
            _databaseModel.ReceivedDevicePackageModels.AddRange(_model.GetAllDevicePackages());
            _importExport.InitExport(true);
            Assert.Equal(5, _importExport.Export.Count);

            // AHW: every list row, the read device with the readout's date and value (ahwPresenter_OnExportRow)
            string[] ahw = Export(1);
            Assert.Equal(3, ahw.Length);
            string[] read = ahw.Single(l => l.Contains("12345678")).Split(';');
            Assert.Equal("18.12.26", read[15].Trim('"'));
            Assert.Equal("08:30", read[16]);
            Assert.Equal("98,5", read[26]);
            Assert.Equal("15.01.24", ahw.Single(l => l.Contains("12345679")).Split(';')[15]);

            // PLT: the read device
            Assert.Contains(Export(2), l => l.Split('\t').Contains("12345678"));

            // REP standard and OZW: part 1 is the collector, part 2 the read device
            foreach (int rep in new[] { 3, 4 })
            {
                string[] lines = Export(rep);
                Assert.Contains(lines, l => l.Contains("90000001"));
                Assert.Contains(lines, l => l.Split('\t').Contains("12345678"));
            }

            // XML: the collector and the device
            XDocument xml = XDocument.Load(new MemoryStream(ExportBytes(5)));
            Assert.Contains(xml.Descendants("measuredev"), d => d.Descendants("identnr").Any(i => i.Value == "12345678"));
            Assert.Single(xml.Descendants("colectordev"));
        }

        [Fact]
        public void PltList_IsImportedIntoTheModel()
        {
            Import("house.plt");
            Assert.Equal(new[] { 53100, 53200 }, _model.GetPlantDaten().Select(p => p.GeraeteIdentifikation));
            Assert.Equal(new[] { 53101, 53201 }, _model.GetPlantDaten().Select(p => p.FabrikationsNummer));
        }
    }
}

using System;
using System.Collections.Generic;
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
using ACT46ModelImport;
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

        private string[] Export(int filterIndex, object dictObj = null)
        {
            return Encoding.GetEncoding(1252).GetString(ExportBytes(filterIndex, dictObj)).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private byte[] ExportBytes(int filterIndex, object dictObj = null)
        {
            var stream = new MemoryStream();
            _importExport.DeviceCount = _databaseModel.ReceivedDevicePackageModels.GetCount(BusinessObjects.DevicePackage.EDeviceType.StandardDevice);
            _importExport.ExportDateTime = new DateTime(2026, 12, 18, 10, 0, 0);
            _importExport.ExportName = "house";
            _importExport.Export.Run(stream, filterIndex, dictObj);
            return stream.ToArray();
        }

        private string[] XmlMeasureDeviceNumbers()
        {
            return XDocument.Load(new MemoryStream(ExportBytes(5))).Descendants("measuredev").Select(d => (string)d.Attribute("nr")).ToArray();
        }

        [Fact]
        public void AhwList_ImportedReadOutAndExported_InEachFormat()
        {
            Import("house.ahw");
            Assert.Equal(new[] { "12345678", "12345679", "12345680", "12345681" }, _model.GetAhwDaten().Select(a => a.GER_NR11));

            // the readout stores each device and adds it to the received list (DatabaseManager.OnReceivedDevicePackageModel)
            foreach (var received in new[] { Model.ModelTests.Received(1, 90000001, collector: true), Model.ModelTests.Received(2, 12345678),
                                             Model.ModelTests.Received(3, 12345680, subType: 26) })
            {
                _model.SaveDevicePackage(received, received.DeviceType == BusinessObjects.DevicePackage.EDeviceType.CollectorDevice);
                _databaseModel.ReceivedDevicePackageModels.Add(received);
            }
            _importExport.InitExport(true);
            Assert.Equal(5, _importExport.Export.Count);

            // AHW: every list row, the read device with the readout's date and value (ahwPresenter_OnExportRow)
            string[] ahw = Export(1);
            Assert.Equal(5, ahw.Length);
            string[] read = ahw.Single(l => l.Contains("12345678")).Split(';');
            Assert.Equal("18.12.26", read[15].Trim('"'));
            Assert.Equal("08:30", read[16]);
            Assert.Equal("98,5", read[26]);
            // dates empty in the list (ANK_DAT, AUSBAU_DAT) stay empty
            Assert.Equal(new[] { "", "" }, new[] { read[18], read[28] });
            Assert.Equal("15.01.24", ahw.Single(l => l.Contains("12345679")).Split(';')[15]);
            // one file of a multi-import: only the rows of that file's devices
            Assert.Equal(2, Export(1, Tuple.Create("house.ahw", new List<string> { "12345678" }, new List<string>())).Length);
            // add to a file (SaveMerge): 12345681, listed without a reading date and not read, keeps the file's dated reading
            string exported = Path.Combine(_dir, "export.ahw"), dayOne = Path.Combine(_dir, "day1.ahw"), merged = Path.Combine(_dir, "merged.ahw");
            File.WriteAllBytes(exported, ExportBytes(1));
            string[] dated = ahw.Last().Split(';');
            dated[15] = "17.12.26";
            dated[16] = "09:00";
            dated[26] = "55,5";
            File.WriteAllLines(dayOne, ahw.Take(4).Concat(new[] { string.Join(";", dated) }), Encoding.GetEncoding(1252));
            Act46ApplicationLib.Filehandling.FilesMerge.MergeFiles(exported, dayOne, merged, Act46ApplicationLib.Filehandling.FilesMerge.MergeFileFormat.Ahw);
            string[] kept = File.ReadAllLines(merged, Encoding.GetEncoding(1252)).Single(l => l.Contains("12345681")).Split(';');
            Assert.Equal(new[] { "17.12.26", "55,5" }, new[] { kept[15], kept[26] });

            // PLT: the read devices, read back by the PLT import
            string[] plt = Export(2);
            Assert.Equal(new[] { "[PLANT]", "Nummer\tHersteller\tGeräte ID\tFabrikations-Nr.\tVersion\tGerätetyp" }, plt.Take(2));
            Assert.Equal(2, new PlantImport().Parse(new MemoryStream(ExportBytes(2))).Count);

            // REP standard and OZW: part 1 the collector, part 2 the meters numbered in the order received, 42 columns
            foreach (var rep in new[] { Tuple.Create(3, "File\tDeviceId\t", "Number\tNWNode\t"), Tuple.Create(4, "File\tKKundeNr301\t", "Zaehler\tSFunkDev\t") })
            {
                string[] lines = Export(rep.Item1);
                Assert.StartsWith(rep.Item2, lines[0]);
                Assert.Contains("90000001", lines[1]);
                Assert.StartsWith(rep.Item3, lines[2]);
                Assert.Equal(new[] { "1", "2" }, lines.Skip(3).Select(l => l.Split('\t')[0]));
                Assert.All(lines.Skip(3), l => Assert.Equal(42, l.Split('\t').Length));
                Assert.Equal("12345678", lines[3].Split('\t')[4]);
            }

            // XML: the collector and the meters; the RWM numbers continue after the last base device, as after a reopen
            XDocument xml = XDocument.Load(new MemoryStream(ExportBytes(5)));
            Assert.Single(xml.Descendants("colectordev"));
            Assert.Equal(new[] { "12345678", "12345680" }, xml.Descendants("measuredev").Select(d => d.Element("fixeddataheader").Element("identnr").Value));
            string[] numbers = XmlMeasureDeviceNumbers();
            Assert.Equal(new[] { "1", "3" }, numbers);
            _databaseModel.ReceivedDevicePackageModels.Clear();
            _databaseModel.ReceivedDevicePackageModels.AddRange(_model.GetAllDevicePackages());
            Assert.Equal(numbers, XmlMeasureDeviceNumbers());
        }
    }
}

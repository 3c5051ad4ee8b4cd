using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Act46FormsModel.BusinessObjects;
using ACT46ModelImport;
using BusinessObjects;
using CommonTools;
using MbusLib;
using Xunit;

namespace Act46.Tests.ImportExport
{
    public class ExportTests
    {
        private static readonly DateTime ExportTime = new DateTime(2024, 1, 16, 9, 5, 7);
        private readonly DevicePackageModelList devices = new DevicePackageModelList();

        public ExportTests()
        {
            // converts the rows as Act46ImportExportModel.devicePackageModelList_OnLoadRow does
            devices.OnLoadRow += (sender, e) =>
            {
                var arg = (DevicePackageModelEventArgs)e;
                if (arg.ReportId == 3 && arg.LoadType == 1)
                {
                    var row = new RepExportDataPart1(ExportTime, 1);
                    row.Load(arg.DataRow);
                    row.File = "readout";
                    arg.ConvertedRow = row;
                }
                else if (arg.ReportId == 3 && arg.LoadType == 2)
                {
                    var row = new RepExportDataPart2();
                    row.Load(arg.DataRow);
                    arg.ConvertedRow = row;
                }
                else if (arg.ReportId == 4)
                {
                    XmlExportDeviceData row = arg.LoadType == 1 ? new XmlExportCollectorDeviceData()
                        : arg.DataRow.DeviceSubType == 26 ? new XmlExportMeasureRwmDeviceData() : (XmlExportDeviceData)new XmlExportMeasureBaseDeviceData();
                    row.Load(arg.DataRow);
                    arg.ConvertedRow = row;
                }
            };
        }

        private static MobMapping Item(int objectId, string value, string unit = "")
        {
            return new MobMapping(0, 1, objectId.ToString(), false, false, value, "", true, "", unit, "", "", "", "");
        }

        private static DevicePackageModel Device(DevicePackage.EDeviceType type, int position, int number, int subType)
        {
            var package = new DevicePackage(type);
            package.Add(Item(MbusConst.LEVEL_1_DATA_ID, number.ToString()));
            package.Add(Item(MbusConst.MANUFACTURER_ID, "BRV"));
            package.Add(Item(MbusConst.VERSION_NUMBER, "1"));
            package.Add(Item(MbusConst.APPL_VER_SUB_TYPE_ID, subType.ToString()));
            package.Add(Item(MbusConst.FIELD_EXT_VALUE_RAW, "1234.5", "HCA"));
            package.Add(Item(MbusConst.DATE_RES_M, "2024-01-15"));
            package.Add(Item(MbusConst.JP_CURRENT_TIME_R, "08:30:00"));
            package.AddFinished();
            package.Position = position;
            return new DevicePackageModel(package);
        }

        private static readonly Encoding Ansi = Encoding.GetEncoding(CultureInfo.CurrentUICulture.TextInfo.ANSICodePage);

        private static string[] Write(IExport export)
        {
            var stream = new MemoryStream();
            export.WriteFile(stream);
            return Ansi.GetString(stream.ToArray()).Replace("\r\n", "\n").Split('\n');
        }

        [Fact]
        public void PltExportIsReadBackByPltImport()
        {
            devices.Add(Device(DevicePackage.EDeviceType.CollectorDevice, 1, 5555, 0));
            devices.Add(Device(DevicePackage.EDeviceType.StandardDevice, 7, 12345679, 8));
            devices.Add(new DevicePackageModel(new PlantModel(0, 0, "", 3, "ABC", 12345680, int.MinValue + 1, 2, 26, true, false), DevicePackage.EDeviceType.SmokeDetector));
            var export = new PlantExport { LoadRowInterface = devices };

            string[] lines = Write(export);

            Assert.Equal("[PLANT]", lines[0]);
            Assert.Equal("Nummer\tHersteller\tGeräte ID\tFabrikations-Nr.\tVersion\tGerätetyp", lines[1]);
            Assert.Equal("1\tBRV\t12345679\t12345679\t1\t8", lines[2]);
            Assert.Equal("2\tABC\t12345680\t*\t2\t26", lines[3]);
            var import = new PlantImport();
            Assert.Equal(2, import.Parse(new MemoryStream(Ansi.GetBytes(string.Join("\r\n", lines)))).Count);
        }

        [Theory]
        [InlineData(false, "File\tDeviceId\tFabricationNo\tSoftwareVersion\tDate\tDayOfWeek\tTime\tOperatingHours\tErrorCode\tErrorDate\tErrorTime\tNumberOfDev\tType",
                    "Number\tNWNode\tReadoutDate\tReadoutTime\tDeviceId\tManufacturer")]
        [InlineData(true, "File\tKKundeNr301\tKFabNr354\tKSWInd352\tZDat305\tZWt306\tZUhr306\tCBS304\tSFehler350\tZDatEvent\tZUhrEvent\tCFunkDev347\tType",
                    "Zaehler\tSFunkDev\tZDatR233\tZUhrR234\tKKundeNr101\tKCoCode282")]
        public void RepExportWritesPart1AndPart2(bool ozw, string header1, string header2)
        {
            devices.Add(Device(DevicePackage.EDeviceType.CollectorDevice, 1, 5555, 0));
            devices.Add(Device(DevicePackage.EDeviceType.StandardDevice, 7, 12345679, 8));
            RepExportDefault export = ozw ? new RepExportOzw(new ACT46ModelImport.Rep1.RepColumnsDefinitionPart1(), 1)
                                          : new RepExportDefault(new ACT46ModelImport.Rep1.RepColumnsDefinitionPart1(), 1);
            RepExportDefault part2 = ozw ? new RepExportOzw(new ACT46ModelImport.Rep2.RepColumnsDefinitionPart2(), 2)
                                         : new RepExportDefault(new ACT46ModelImport.Rep2.RepColumnsDefinitionPart2(), 2);
            export.LoadRowInterface = devices;
            part2.LoadRowInterface = devices;
            export.AddExportSequence(part2);

            string[] lines = Write(export);

            Assert.Equal(header1, lines[0]);
            string[] part1 = lines[1].Split('\t');
            Assert.Equal("readout", part1[0]);
            Assert.Equal(new[] { "1", "16.01.24", "2", "09:05:07", "x x x", "x x x", "x x x", "x x x", "1", "W" }, part1.Skip(3));
            Assert.Equal("", lines[2]);
            Assert.Equal("", lines[3]);
            Assert.StartsWith(header2 + "\t", lines[4]);
            string[] row = lines[5].Split('\t');
            Assert.Equal(42, row.Length);
            Assert.Equal(new[] { "7", "0", "15.01.24", "08:30:00", "12345679", Convertor.ToManufacturerId("BRV").ToString(), "1", "x x x", "x x x", "x x x",
                                 "1234,5", "HCA", "x x x", "x x x", "8" }, row.Take(15));
            Assert.Equal("", lines[6]);
        }

        [Fact]
        public void RepExportKeepsTheColumnOfAValueItsRowLacks()
        {
            // rows not converted to RepExportDataPart2: the device package has only some of the columns
            var export = new RepExportDefault(new ACT46ModelImport.Rep2.RepColumnsDefinitionPart2(), 2);
            var rawDevices = new DevicePackageModelList { Device(DevicePackage.EDeviceType.StandardDevice, 7, 12345679, 8) };
            export.LoadRowInterface = rawDevices;

            string[] row = Write(export)[1].Split('\t');

            Assert.Equal(42, row.Length);
            Assert.Equal("1", row[6]);
        }

        private XmlExport BuildXmlExport()
        {
            // the nodes as Act46ImportExportModel.MainInitImportExport builds them
            var fixedDataHeader = new XmlNodeFixedDataHeader(new ACT46ModelImport.FixedDataHeader.XmlColumnsDescriptionFixedDataHeader());
            fixedDataHeader.LoadRowInterface = new XmlExportFixedDataHeaderCollection(devices);
            Func<XmlExportDataPointValues, XmlNodeDataPoint> dataPoints = values =>
            {
                var node = new XmlNodeDataPoint(new ACT46ModelImport.DataPoint.XmlColumnsDescriptionDataPoint());
                node.LoadRowInterface = new XmlExportDataPointCollection(devices, values);
                return node;
            };
            var collector = new XmlNodeCollectorDevice(new ACT46ModelImport.CollectorDevice.XmlColumnsDescriptionCollectorDevice(fixedDataHeader,
                dataPoints(new ACT46ModelImport.CollectorDeviceDataPoints.XmlExportDataPointCollectorDeviceValues())), new ACT46ModelImport.DeviceAttr.XmlColumnsDescriptionDeviceAttr());
            collector.LoadRowInterface = new XmlExportCollectorDeviceCollection(devices);
            var measureDevices = new XmlExportMeasureDeviceCollection(devices);
            var baseDevices = new XmlNodeMeasureDeviceBase(new XmlColumnsDescriptionMeasureDevice(fixedDataHeader,
                dataPoints(XmlExportDataPointMeasureDeviceValues.CreateNewInstance<XmlExportDataPointMeasureDeviceValuesBase>())), new ACT46ModelImport.DeviceAttr.XmlColumnsDescriptionDeviceAttr());
            baseDevices.LoadRowInterface = measureDevices;
            var rwmDevices = new XmlNodeMeasureDeviceRwm(new XmlColumnsDescriptionMeasureDevice(fixedDataHeader,
                dataPoints(XmlExportDataPointMeasureDeviceValues.CreateNewInstance<XmlExportDataPointMeasureDeviceValuesRwm>())), new ACT46ModelImport.DeviceAttr.XmlColumnsDescriptionDeviceAttr());
            rwmDevices.LoadRowInterface = measureDevices;
            var network = new XmlNodeNetwork(new ACT46ModelImport.Network.XmlColumnsDescriptionNetwork(collector, baseDevices, rwmDevices));
            network.LoadRowInterface = new XmlExportNetworkCollection();
            var communicator = new XmlNodeCommunicator(new ACT46ModelImport.Communicator.XmlColumnsDescriptionCommunicator());
            communicator.LoadRowInterface = new XmlExportCommunicationDataCollection();
            var export = new XmlExport();
            export.AddNode(communicator);
            export.AddNode(network);
            return export;
        }

        private static XElement ReadXml(IExport export)
        {
            var stream = new MemoryStream();
            export.WriteFile(stream);
            stream.Position = 0;
            return XDocument.Load(stream).Root;
        }

        [Fact]
        public void XmlExportWritesTheDeviceTree()
        {
            devices.Add(Device(DevicePackage.EDeviceType.CollectorDevice, 1, 5555, 0));
            devices.Add(Device(DevicePackage.EDeviceType.StandardDevice, 2, 12345679, 8));
            devices.Add(Device(DevicePackage.EDeviceType.StandardDevice, 3, 12345680, 26));
            XmlExport export = BuildXmlExport();

            XElement root = ReadXml(export);

            Assert.Equal(new[] { "communicator", "network" }, root.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("ACT46", (string)root.Element("communicator").Element("name"));
            XElement network = root.Element("network");
            Assert.Equal("1", (string)network.Attribute("nr"));
            XElement collector = network.Element("colectordev");
            Assert.Equal("5555", (string)collector.Element("fixeddataheader").Element("identnr"));
            XElement[] measureDevices = network.Elements("measuredev").ToArray();
            Assert.Equal(new[] { "12345679", "12345680" }, measureDevices.Select(d => (string)d.Element("fixeddataheader").Element("identnr")));
            // the RWM numbers continue after the last base device
            Assert.Equal(new[] { "2", "5" }, measureDevices.Select(d => (string)d.Attribute("nr")));
            Assert.Equal("15.01.24", (string)measureDevices[0].Element("date"));
            Assert.Equal("08:30:00", (string)measureDevices[0].Element("time"));
            XElement actualValue = measureDevices[0].Elements("datapoint").First();
            Assert.Equal(new[] { "0", "1234,5", "HCA", "0", "0" }, actualValue.Elements().Select(e => e.Value));
            // 12 monthly values are written even when missing
            Assert.Equal(12, measureDevices[0].Elements("datapoint").Count(d => (string)d.Element("value") == "x x x"));

            // a second export of the same run numbers its RWM devices afresh
            devices.RemoveAt(1);
            Assert.Equal("3", (string)ReadXml(export).Element("network").Element("measuredev").Attribute("nr"));
        }

        private class AhwRows : ILoad
        {
            private readonly List<AhwModel> rows;
            private int position;
            private object current;

            public AhwRows(params AhwModel[] rows)
            {
                this.rows = rows.ToList();
            }

            public event EventHandler<EventArgs> OnLoadRow;
            public void InitLoad(int loadType, int reportId) { position = 0; }
            public object Load() { current = position < rows.Count ? rows[position++] : null; return current; }
            public void CloseLoad() { position = 0; }
            public object Current { get { return current; } }
        }

        [Fact]
        public void AhwExportKeepsEveryColumnAndIsReadBackByAhwImport()
        {
            Func<string, AhwModel> row = nunr => new AhwModel
            {
                NUNR = nunr, TITEL = "K4711", NAME = "Meier", GERAETNR = "0002", LFDNR = 2, GERAETART = "HKV", ABL_VJ = 123.456, FAKTOR = 0.5,
                ABL_TAG = new DateTime(2024, 1, 15), ABL_BEG = "08:31", GER_NR11 = "12345679", G_TYP = 8,
                ABR_ID = int.MinValue, ABL_WERT = double.NaN, VBR_WERT = -2e+31
            };
            var export = new AhwExport { LoadRowInterface = new AhwRows(row(""), row("0001-0000012345-01-0002-7")) };

            string[] lines = Write(export);

            Assert.Equal("NUNR;TITEL;NAME;STRASSE;ORT;TELEFON;LAGE;RAUM;GERAETNR;LFDNR;GERAETART;ABL_VJ;SCHAETZKZ;FAKTOR;VNAM;ABL_TAG;ABL_BEG;ABL_END;ANK_DAT;GA_1;N_MEMO;G_MEMO;ABL_ART;GER_NR11;G_TYP;ABR_ID;ABL_WERT;VBR_WERT;AUSBAU_DAT;AUSBAU_STA;EINBAU_DAT;EINBAU_STA", lines[0]);
            // an empty first field keeps its column
            Assert.Equal(";\"K4711\";\"Meier\";;;;;;\"0002\";2;\"HKV\";123,456;;0,5;;15.01.24;08:31;;;;;;;\"12345679\";8;;;;;0;;0", lines[1]);
            var import = new AhwImport();
            DataCollection read = import.Parse(new MemoryStream(Ansi.GetBytes(string.Join("\r\n", lines))));
            Assert.Single(read);
            Assert.Equal("0001-0000012345-01-0002-7", read[0][0].ItemValue);
            Assert.Equal("15.01.24", read[0][15].ItemValue);
        }
    }
}

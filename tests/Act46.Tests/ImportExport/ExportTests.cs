/*
 * Writes exports into memory and reads them back as text lines. One case is a REP export whose row
 * lacks most columns; the other is an AHW export whose CSV is parsed again by AhwImport. Rows
 * reach each exporter through LoadRowInterface, either as a DevicePackageModelList or through the
 * ILoad below, which hands out one row at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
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
        /// <summary>
        /// Builds a MobMapping whose item id is the given object id and whose value is the given
        /// text; the other constructor arguments stay empty or fixed.
        /// </summary>
        private static MobMapping Item(int objectId, string value, string unit = "")
        {
            return new MobMapping(0, 1, objectId.ToString(), false, false, value, "", true, "", unit, "", "", "", "");
        }

        /// <summary>
        /// Export output is decoded, and import input encoded, with the ANSI code page of the
        /// current UI culture.
        /// </summary>
        private static readonly Encoding Ansi = Encoding.GetEncoding(CultureInfo.CurrentUICulture.TextInfo.ANSICodePage);

        private static string[] Write(IExport export)
        {
            var stream = new MemoryStream();
            export.WriteFile(stream);
            // CRLF becomes LF before the split, so each element is one line; a final line break
            // leaves an empty last element.
            return Ansi.GetString(stream.ToArray()).Replace("\r\n", "\n").Split('\n');
        }

        [Fact]
        public void RepExportKeepsTheColumnOfAValueItsRowLacks()
        {
            // rows not converted to RepExportDataPart2: the device package has only some of the columns
            var export = new RepExportDefault(new ACT46ModelImport.Rep2.RepColumnsDefinitionPart2(), 2);
            var package = new DevicePackage(DevicePackage.EDeviceType.StandardDevice);
            package.Add(Item(MbusConst.LEVEL_1_DATA_ID, "12345679"));
            package.Add(Item(MbusConst.VERSION_NUMBER, "1"));
            package.AddFinished();
            export.LoadRowInterface = new DevicePackageModelList { new DevicePackageModel(package) };

            string[] row = Write(export)[1].Split('\t');

            // The row still has all 42 tab-separated fields, and the version number lands in field
            // 6 although the columns around it are empty.
            Assert.Equal(42, row.Length);
            Assert.Equal("1", row[6]);
        }

        /// <summary>
        /// Feeds fixed AhwModel rows to an exporter. Load returns the next row, then null once all
        /// are used, and Current repeats the last result. InitLoad and CloseLoad rewind to the
        /// start.
        /// </summary>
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
            // ABR_ID int.MinValue, ABL_WERT NaN and VBR_WERT -2e+31 each come out as an empty
            // field in the expected line below.
            Func<string, AhwModel> row = nunr => new AhwModel
            {
                NUNR = nunr, TITEL = "K4711", NAME = "Meier", GERAETNR = "0002", LFDNR = 2, GERAETART = "HKV", ABL_VJ = 123.456, FAKTOR = 0.5,
                ABL_TAG = new DateTime(2024, 1, 15), ABL_BEG = "08:31", GER_NR11 = "12345679", G_TYP = 8,
                ABR_ID = int.MinValue, ABL_WERT = double.NaN, VBR_WERT = -2e+31
            };
            var export = new AhwExport { LoadRowInterface = new AhwRows(row(""), row("0001-0000012345-01-0002-7")) };

            string[] lines = Write(export);

            // In the expected line, strings are quoted, decimals use a comma and the date is
            // dd.MM.yy. AUSBAU_STA and EINBAU_STA are written as 0.
            Assert.Equal("NUNR;TITEL;NAME;STRASSE;ORT;TELEFON;LAGE;RAUM;GERAETNR;LFDNR;GERAETART;ABL_VJ;SCHAETZKZ;FAKTOR;VNAM;ABL_TAG;ABL_BEG;ABL_END;ANK_DAT;GA_1;N_MEMO;G_MEMO;ABL_ART;GER_NR11;G_TYP;ABR_ID;ABL_WERT;VBR_WERT;AUSBAU_DAT;AUSBAU_STA;EINBAU_DAT;EINBAU_STA", lines[0]);
            // an empty first field keeps its column
            Assert.Equal(";\"K4711\";\"Meier\";;;;;;\"0002\";2;\"HKV\";123,456;;0,5;;15.01.24;08:31;;;;;;;\"12345679\";8;;;;;0;;0", lines[1]);
            var import = new AhwImport();
            DataCollection read = import.Parse(new MemoryStream(Ansi.GetBytes(string.Join("\r\n", lines))));
            // Only the row with a NUNR is read back; the line with an empty first field yields no
            // entry. Field 15 is ABL_TAG in its short-year form.
            Assert.Single(read);
            Assert.Equal("0001-0000012345-01-0002-7", read[0][0].ItemValue);
            Assert.Equal("15.01.24", read[0][15].ItemValue);
        }
    }
}

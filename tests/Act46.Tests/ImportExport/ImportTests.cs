/*
 * Runs one Import holding an AhwImport and a PlantImport. It parses .ahw and .plt files chosen by
 * filter index and saves each accepted row through a shared ISave. Errors from both importers
 * collect as message text in one list. Import counts repeated device numbers together with the
 * line numbers where they occur. xUnit creates a new instance for each test, so the view, the
 * saved rows and the errors start empty every time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Act46ApplicationLib.ImportExport;
using ACT46ModelImport;
using CommonTools;
using Xunit;

namespace Act46.Tests.ImportExport
{
    public class ImportTests
    {
        /// <summary>
        /// Stands for the program's AhwImportExportModel/PlantImportExportModel: keeps what the view
        /// holds at each Save.
        /// </summary>
        private class SavedRows : ISave
        {
            private readonly AhwPlantMobDataModel view;
            /// <summary>
            /// One snapshot per Save call: the AHW fields first, then from index 7 the plant
            /// fields, which the plant test compares with Skip(7).
            /// </summary>
            public readonly List<object[]> Rows = new List<object[]>();

            public SavedRows(AhwPlantMobDataModel view)
            {
                this.view = view;
            }

            public int Save()
            {
                Rows.Add(new object[] { view.NUNR, view.LFDNR, view.ABL_VJ, view.FAKTOR, view.ABL_TAG, view.ABL_BEG, view.GER_NR11,
                                        view.Nummer, view.Hersteller, view.GeraeteIdentifikation, view.FabrikationsNummer, view.SoftwareVersion, view.GeraeteTyp });
                return 2;
            }
        }

        private readonly AhwPlantMobDataModel view = new AhwPlantMobDataModel();
        private readonly Import import = new Import();
        private readonly List<string> errors = new List<string>();
        private readonly SavedRows saved;

        public ImportTests()
        {
            // Both importers fill the same view and report into the same lists, so Import can pass
            // a file to either one by filter index.
            saved = new SavedRows(view);
            var ahwImport = new AhwImport();
            var pltImport = new PlantImport();
            ahwImport.SaveRowData = saved;
            pltImport.SaveRowData = saved;
            // OnErrorHelper returns the message text that the tests search; the title it also
            // gives is not checked.
            ahwImport.OnError += (s, e) => { string title; errors.Add(ahwImport.OnErrorHelper(e, out title)); };
            pltImport.OnError += (s, e) => { string title; errors.Add(pltImport.OnErrorHelper(e, out title)); };
            import.Add(ahwImport);
            import.Add(pltImport);
        }

        private static Stream DataFile(string name)
        {
            // Sample files are read from Data/ImportExport under the test output directory.
            return File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "ImportExport", name));
        }

        private int FilterIndex(string extension)
        {
            // The filter holds description|pattern pairs, so a pattern at position 1 gives index 1
            // and one at position 3 gives 2. That is the 1-based number of the pair.
            string[] filter = import.GetFilter().Split('|');
            return Array.IndexOf(filter, "*" + extension) / 2 + 1;
        }

        [Fact]
        public void AhwFileIsImportedWithDuplicateAndBadLineReported()
        {
            int index = FilterIndex(".ahw");
            using (Stream stream = DataFile("list.ahw"))
            {
                // Parse returns 0 even though one line is rejected; the error and duplicate checks
                // below run after SaveImported.
                Assert.Equal(0, import.Parse(stream, index));
            }
            import.SaveImported(view, index);

            // line 4 (date 32.13.2024) is rejected, line 5 repeats GER_NR11 of line 3
            Assert.Single(errors);
            Assert.Contains("32.13.2024", errors[0]);
            Assert.Contains("ABL_TAG", errors[0]);
            Assert.Equal(1, import.DuplicatesFound);
            // DuplicatesData maps the repeated GER_NR11 to the file line numbers that carry it.
            Assert.Equal(new List<int> { 3, 5 }, import.DuplicatesData["12345679"]);

            Assert.Equal(2, saved.Rows.Count);
            Assert.Equal("0001-0000012345-01-0001-1", saved.Rows[0][0]);
            // LFDNR is saved as a double, and the date text 15.01.2024 as a DateTime.
            Assert.Equal(2.0, saved.Rows[1][1]);
            Assert.Equal(123.456, saved.Rows[1][2]);
            Assert.Equal(0.5, saved.Rows[1][3]);
            Assert.Equal(new DateTime(2024, 1, 15), saved.Rows[1][4]);
            Assert.Equal("08:31", saved.Rows[1][5]);
            Assert.Equal("12345679", saved.Rows[1][6]);
        }

        [Theory]
        [InlineData(9, "abc", "LFDNR")]
        [InlineData(9, "", "LFDNR")]
        [InlineData(13, "", "FAKTOR")]
        public void AhwLineWithBadFieldIsRejected(int field, string value, string column)
        {
            // A valid AHW line of 32 fields. Field 9 is LFDNR and field 13 is FAKTOR, and an empty
            // or non-numeric value there rejects the whole line.
            string[] fields = "0001-0000012345-01-0002-7;K4711;Mustermann;Hauptstr. 1;Berlin;030123456;EG links;Bad;0002;2;HKV;123,456;S;0,5;Meier;15.01.2024;08:31;08:46;10.01.2024;A1;;;F;12345679;8;42;130,5;7,044;;;;".Split(';');
            fields[field] = value;
            // The first line is a header; only the second line holds data.
            string text = "header\r\n" + string.Join(";", fields) + "\r\n";

            Assert.Equal(0, import.Parse(new MemoryStream(Encoding.ASCII.GetBytes(text)), FilterIndex(".ahw")));
            import.SaveImported(view, FilterIndex(".ahw"));

            Assert.Empty(saved.Rows);
            Assert.Single(errors);
            Assert.Contains(column, errors[0]);
        }

        [Fact]
        public void PltFileIsImportedWithDuplicateReported()
        {
            int index = FilterIndex(".plt");
            using (Stream stream = DataFile("list.plt"))
            {
                Assert.Equal(0, import.Parse(stream, index));
            }
            import.SaveImported(view, index);

            Assert.Empty(errors);
            Assert.Equal(1, import.DuplicatesFound);
            // a plant device is identified by its manufacturer and 8-digit device id
            Assert.Equal(new List<int> { 3, 5 }, import.DuplicatesData["BRV12345678"]);
            Assert.Equal(2, saved.Rows.Count);
            // Skip(7) compares Nummer, Hersteller, GeraeteIdentifikation, FabrikationsNummer,
            // SoftwareVersion and GeraeteTyp.
            Assert.Equal(new object[] { 1, "BRV", 12345678, 12345678, 1, 26 }, saved.Rows[0].Skip(7));
            // "*" is kept as int.MinValue + 1
            Assert.Equal(new object[] { 2, "BRV", 12345679, int.MinValue + 1, int.MinValue + 1, 8 }, saved.Rows[1].Skip(7));

            import.ClearDuplicates();
            // ClearDuplicates sets the count back to 0.
            Assert.Equal(0, import.DuplicatesFound);
        }

        /// <summary>
        /// A lower-case manufacturer, "*" as device id and version 256 are each reported by their
        /// column name. The line with an empty field is quoted whole in the message instead.
        /// </summary>
        [Theory]
        [InlineData("1\tbrv\t12345678\t12345678\t1\t26", "ManufacturerCode")]
        [InlineData("1\tBRV\t*\t12345678\t1\t26", "DeviceId")]
        [InlineData("1\tBRV\t12345678\t12345678\t256\t26", "Version")]
        [InlineData("1\tBRV\t12345678\t\t1\t26", "1\tBRV\t12345678\t\t1\t26")]
        public void PltFileWithBadLineIsRejected(string line, string expected)
        {
            // A [PLANT] section line, a header and one good line come before the line under test.
            string text = "[PLANT]\r\nheader\r\n1\tBRV\t12345679\t1\t1\t8\r\n" + line + "\r\n";

            // Unlike the AHW case, Parse returns 1 when a plant line is bad.
            Assert.Equal(1, import.Parse(new MemoryStream(Encoding.ASCII.GetBytes(text)), FilterIndex(".plt")));

            Assert.Single(errors);
            Assert.Contains(expected, errors[0]);
        }
    }
}

/*
 * Each test writes two exports into its own temporary folder, calls FilesMerge.MergeFiles to write
 * a third file, and then checks that file's text or XML. The three private builders produce the
 * AHW, REP and XML layouts from (device, date, value) rows, so one theory can run the same data
 * through every format. The constructor changes the thread culture to en-US, and Dispose restores
 * the saved culture and deletes the folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Act46ApplicationLib.Filehandling;
using Xunit;

namespace Act46.Tests.App
{
    /// <summary>
    /// FilesMerge on two exports that share device 12345678: the newer reading wins, the other devices are kept.
    /// The exports write dates day-first (dd.MM.yy); the program runs with the UI language as culture, here English.
    /// </summary>
    public class FilesMergeTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test gets a fresh
        /// folder and tests never see each other's files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "act46-merge-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the culture in force
        /// before the constructor switches it to en-US.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        public FilesMergeTests()
        {
            Directory.CreateDirectory(_dir);
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
            Directory.Delete(_dir, true);
        }

        // (device, date, value) rows of one export in the layout its exporter writes
        private static string Ahw(params string[][] rows)
        {
            var text = new StringBuilder("NUNR;TITEL;NAME;STRASSE;ORT;TELEFON;LAGE;RAUM;GERAETNR;LFDNR;GERAETART;ABL_VJ;SCHAETZKZ;FAKTOR;VNAM;ABL_TAG;ABL_BEG;ABL_END;ANK_DAT;GA_1;N_MEMO;G_MEMO;ABL_ART;GER_NR11;G_TYP;ABR_ID;ABL_WERT;VBR_WERT;AUSBAU_DAT;AUSBAU_STA;EINBAU_DAT;EINBAU_STA\r\n");
            for (int i = 0; i < rows.Length; i++)
            {
                // The row has 32 fields, matching the header: NUNR is "N" plus the device, LFDNR
                // is the row number from 1, ABL_TAG is the date at field 15, ABL_BEG is 08:30,
                // GER_NR11 is the device at field 23, and ABL_WERT is the value at field 26. For
                // example, row 0 of ("12345678", "05.03.26", "777") has "N12345678" first and 777
                // at field 26.
                text.AppendFormat("\"N{0}\";;;;;;;;;{1};\"HKV\";;;1;;{2};08:30;;;;;;;\"{0}\";8;;{3};;;;;\r\n", rows[i][0], i + 1, rows[i][1], rows[i][2]);
            }
            return text.ToString();
        }

        private static string Rep(params string[][] rows)
        {
            var text = new StringBuilder("File\tDeviceId\tFabricationNo\r\nreadout\t90000001\t90000001\r\n\r\nNumber\tNWNode\tReadoutDate\tReadoutTime\tDeviceId\tCumEnergy\r\n");
            for (int i = 0; i < rows.Length; i++)
            {
                // Format argument 1 is the device and 2 is the date, but they are placed in column
                // order Number, NWNode (always 0), ReadoutDate, ReadoutTime, DeviceId, CumEnergy.
                text.AppendFormat("{0}\t0\t{2}\t08:30\t{1}\t{3}\r\n", i + 1, rows[i][0], rows[i][1], rows[i][2]);
            }
            return text.ToString();
        }

        private static string Xml(params string[][] rows)
        {
            // With no rows, the network element holds no measuredev at all; the second test relies
            // on this to build an export without devices.
            var network = new XElement("network", new XAttribute("nr", 1),
                rows.Select((r, i) => new XElement("measuredev", new XAttribute("nr", i + 1),
                    new XElement("fixeddataheader", new XElement("identnr", r[0])),
                    new XElement("date", r[1]), new XElement("time", "08:30"), new XElement("value", r[2]))));
            return new XDocument(new XElement("xml", network)).ToString();
        }

        [Theory]
        [InlineData(FilesMerge.MergeFileFormat.Ahw)]
        [InlineData(FilesMerge.MergeFileFormat.Rep)]
        [InlineData(FilesMerge.MergeFileFormat.Xml)]
        public void OverlappingDevice_TheNewerReadingWins(FilesMerge.MergeFileFormat format)
        {
            // Method groups have no type of their own, so the first two are cast to let the
            // conditional expression agree on Func<string[][], string>.
            Func<string[][], string> export = format == FilesMerge.MergeFileFormat.Ahw ? (Func<string[][], string>)Ahw
                : format == FilesMerge.MergeFileFormat.Rep ? (Func<string[][], string>)Rep : Xml;
            // 5 March against 4 May: read month-first, the first would be the newer one
            string first = Path.Combine(_dir, "first"), second = Path.Combine(_dir, "second"), merged = Path.Combine(_dir, "merged");
            File.WriteAllText(first, export(new[] { new[] { "12345678", "05.03.26", "777" }, new[] { "11111111", "05.03.26", "20" } }), Encoding.GetEncoding(1252));
            File.WriteAllText(second, export(new[] { new[] { "12345678", "04.05.26", "999" }, new[] { "22222222", "04.05.26", "40" } }), Encoding.GetEncoding(1252));

            FilesMerge.MergeFiles(first, second, merged, format);

            string text = File.ReadAllText(merged, Encoding.GetEncoding(1252));
            Assert.Contains("11111111", text);
            Assert.Contains("22222222", text);
            // If the merge reads dates day-first, the second file's 4 May reading is newer than
            // the first file's 5 March reading, so 777 must be gone and 999 kept. Devices 11111111
            // and 22222222 each occur in only one input, so both must remain.
            Assert.DoesNotContain("777", text);
            Assert.Contains("999", text);
        }

        [Fact]
        public void XmlNetworkWithoutDevices_GetsTheOtherFilesDevices()
        {
            string first = Path.Combine(_dir, "first"), second = Path.Combine(_dir, "second"), merged = Path.Combine(_dir, "merged");
            File.WriteAllText(first, Xml());
            File.WriteAllText(second, Xml(new[] { "22222222", "04.05.26", "40" }));

            FilesMerge.MergeFiles(first, second, merged, FilesMerge.MergeFileFormat.Xml);

            // Single throws if the merge yields no device or more than one.
            XElement device = XDocument.Load(merged).Descendants("measuredev").Single();
            // The device already had nr 1 in the second file, so this shows the merged network
            // numbers its devices from 1.
            Assert.Equal("1", (string)device.Attribute("nr"));
            Assert.Equal("22222222", device.Element("fixeddataheader").Element("identnr").Value);
        }
    }
}

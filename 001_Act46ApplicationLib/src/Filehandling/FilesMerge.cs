/*
 * Merges two meter data exports of the same format into a new file, keeping for each device the
 * record with the later timestamp. MergeFiles dispatches on the format. The AHW and REP paths read
 * both text files with one encoding, copy the header from the first file, drop the second file's
 * header, match data lines by a device field, and append lines found only in the second file,
 * numbered after the first file's. The XML path loads both documents, merges measuredev elements
 * inside network elements paired by their nr attribute, and appends unmatched networks. All
 * timestamps are parsed with ExportCulture.
 */
namespace Act46ApplicationLib.Filehandling
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;

    public static class FilesMerge
    {
        public const string AhwExtension = ".ahw";
        public const string RepExtension = ".rep";
        public const string XmlExtension = ".xml";

        /// <summary>
        /// The exports write dates day-first (dd.MM.yy), whatever the UI language is.
        /// </summary>
        private static readonly CultureInfo ExportCulture = new CultureInfo("de-DE");

        /// <summary>
        /// Invalid is the default value and, like any value not listed in the switch below, makes
        /// MergeFiles throw.
        /// </summary>
        public enum MergeFileFormat
        {
            Invalid,
            Ahw,
            Rep,
            Xml
        };

        public static void MergeFiles(string firstFilePath_, string secondFilePath_, string destinationFilePath_, MergeFileFormat format_)
        {
            switch (format_)
            {
                case MergeFileFormat.Ahw:
                    MergeFilesAHW(firstFilePath_, secondFilePath_, destinationFilePath_);
                    break;

                case MergeFileFormat.Rep:
                    MergeFilesREP(firstFilePath_, secondFilePath_, destinationFilePath_);
                    break;

                case MergeFileFormat.Xml:
                    MergeFilesXML(firstFilePath_, secondFilePath_, destinationFilePath_);
                    break;
                default:
                    throw new InvalidEnumArgumentException("The given file format is not supported.");
            }
        }

        public static void MergeFilesAHW(string firstFilePath_, string secondFilePath_, string destinationFilePath_)
        {
            // The encoding comes from the UI culture's ANSI code page, with UTF-8 when that page
            // is 0; the same encoding is used to read both inputs and to write the output.
            CultureInfo currentCulture = CultureInfo.CurrentUICulture;
            int codePage = currentCulture.TextInfo.ANSICodePage;
            Encoding codePageToUse = (codePage.Equals(0)) ? Encoding.UTF8 : Encoding.GetEncoding(codePage);

            // FileMode.Create overwrites an existing destination file.
            using (TextReader file1 = new StreamReader(firstFilePath_, codePageToUse))
            using (TextReader file2 = new StreamReader(secondFilePath_, codePageToUse))
            using (TextWriter file3 = new StreamWriter(File.Open(destinationFilePath_, FileMode.Create), codePageToUse))
            {
                // Leading empty lines are skipped, and the first non-empty line, the header, goes
                // to the output unchanged.
                String line1 = file1.ReadLine();
                while (line1 == String.Empty)
                {
                    line1 = file1.ReadLine();
                }

                file3.WriteLine(line1);

                // The remaining file-1 lines are kept as raw text, empty ones included; each must
                // have at least 24 semicolon-separated fields, or the field 23 access below
                // throws.
                line1 = file1.ReadLine();
                var linesListFile1 = new List<String>();
                while (line1 != null)
                {
                    linesListFile1.Add(line1);
                    line1 = file1.ReadLine();
                }

                // File 2's leading empty lines are skipped, and the read after this loop then
                // discards its header, so only the file-1 header reaches the output.
                String line2 = file2.ReadLine();
                while (line2 == String.Empty)
                {
                    line2 = file2.ReadLine();
                }

                line2 = file2.ReadLine();
                var linesFile2Splits = new List<String[]>();
                while (line2 != null)
                {
                    // A plain split on ';' with no quote handling, so device ids in field 23 are
                    // compared as raw text, quotes included.
                    linesFile2Splits.Add(line2.Split(';'));
                    line2 = file2.ReadLine();
                }

                //check for duplicates and merge latest date values to toRetain file
                foreach (String line in linesListFile1)
                {
                    var lineSplit = line.Split(';');

                    string deviceId = lineSplit[23];
                    // Only the first file-2 line with the same id is taken.
                    var correspondingDevice = linesFile2Splits.FirstOrDefault(line2Split_ => line2Split_[23] == deviceId);
                    if (correspondingDevice != null)
                    {
                        // Date field 15 and time field 16 lose their double quotes, are joined
                        // with a space and parsed day-first; an unparsable value makes
                        // DateTime.Parse throw FormatException, which stops the merge.
                        var firstDate = DateTime.Parse(lineSplit[15].Replace("\"", String.Empty) + " "
                                                        + lineSplit[16].Replace("\"", String.Empty), ExportCulture);
                        var secondDate = DateTime.Parse(correspondingDevice[15].Replace("\"", String.Empty) + " "
                                                        + correspondingDevice[16].Replace("\"", String.Empty), ExportCulture);

                        // A strictly later file-1 record is written as is. On a tie, or when the
                        // file-2 record is later, the file-2 fields win but take file 1's running
                        // number in field 9, so the first file's numbering is kept.
                        if (firstDate > secondDate)
                        {
                            file3.WriteLine(line);
                        }
                        else
                        {
                            correspondingDevice[9] = lineSplit[9];
                            file3.WriteLine(String.Join(";", correspondingDevice));
                        }

                        // Removing the matched line keeps it out of the appended tail below.
                        linesFile2Splits.Remove(correspondingDevice);
                    }
                    else
                    {
                        file3.WriteLine(line);
                    }
                }

                //to apply sequential numbering to the remaining not duplicated lines
                int index = linesListFile1.Count + 1;
                // Numbering continues from the count of file-1 data lines: with 10 file-1 lines
                // and 3 unmatched file-2 lines, those get 11, 12 and 13 in field 9.
                for (int i = 0; i < linesFile2Splits.Count; i++)
                {
                    linesFile2Splits[i][9] = Convert.ToString(index);
                    file3.WriteLine(String.Join(";", linesFile2Splits[i]));
                    index++;
                }
            }
        }

        public static void MergeFilesXML(string firstFilePath_, string secondFilePath_, string destinationFilePath_)
        {
            // Whitespace-only nodes are dropped on read so that the indenting writer below can lay
            // out the merged tree afresh.
            XmlReaderSettings readerSettings = new XmlReaderSettings()
            {
                IgnoreWhitespace = true
            };
            XmlWriterSettings writerSettings = new XmlWriterSettings()
            {
                Indent = true,
                NewLineChars = "\r\n"
            };

            using (XmlReader file1 = XmlReader.Create(firstFilePath_, readerSettings))
            using (XmlReader file2 = XmlReader.Create(secondFilePath_, readerSettings))
            using (XmlWriter file3 = XmlWriter.Create(destinationFilePath_, writerSettings))
            {
                // Both documents are loaded fully into memory; all changes are made to the file-1
                // document, which is the only one written out.
                var reader1Doc = XDocument.Load(file1);
                var reader2Doc = XDocument.Load(file2);

                // Elements is a lazy query, so file1Networks also reflects networks added to the
                // file-1 root later.
                var file1Networks = reader1Doc.Root.Elements("network");
                var file2Networks = reader2Doc.Root.Elements("network");

                foreach (var network1 in file1Networks)
                {
                    // A file-1 network without nr is left unchanged, and file-2 networks without
                    // nr never match.
                    var numberAttributeFile1 = network1.Attribute("nr");

                    if (numberAttributeFile1 != null)
                    {
                        var file2Network = file2Networks.FirstOrDefault(element_ =>
                        {
                            var numberAttribute2 = element_.Attribute("nr");
                            if (numberAttribute2 != null)
                                return numberAttributeFile1.Value == numberAttribute2.Value;
                            return false;
                        });

                        if (file2Network != null)
                        {
                            // Descendants is lazy as well, so devices appended to network1 in the
                            // loop below are found by later lookups.
                            var file1Devices = network1.Descendants("measuredev");
                            var file2Devices = file2Network.Descendants("measuredev");
                            // Every measuredev in the network must carry an integer nr. The
                            // highest one, or 0 when there are none, seeds new numbers: with 1, 2
                            // and 5, the first added device gets 6.
                            var lastFile1DeviceId = file1Devices.Select(element_ => Convert.ToInt32(element_.Attribute("nr").Value)).DefaultIfEmpty(0).Max();

                            foreach (var file2Device in file2Devices)
                            {
                                // Devices pair up by the text of fixeddataheader/identnr, which
                                // every measuredev on both sides must have.
                                var file1Device = file1Devices.FirstOrDefault(device_ => device_.Element("fixeddataheader").Element("identnr").Value == file2Device.Element("fixeddataheader").Element("identnr").Value);
                                if (file1Device != null)
                                {
                                    // The texts of the date and time elements are joined with a
                                    // space and parsed day-first with ExportCulture.
                                    var firstDate = DateTime.Parse(file1Device.Element("date").Value + " " + file1Device.Element("time").Value, ExportCulture);
                                    var secondDate = DateTime.Parse(file2Device.Element("date").Value + " " + file2Device.Element("time").Value, ExportCulture);

                                    // Only a strictly later file-2 device replaces its partner, so
                                    // on a tie the file-1 device stays.
                                    if (firstDate < secondDate)
                                    {
                                        // The removed element still holds its nr, which the
                                        // replacement takes over; the replacement is appended, so
                                        // it moves to the end of the network.
                                        file1Device.Remove();
                                        file2Device.SetAttributeValue("nr", file1Device.Attribute("nr").Value);
                                        network1.Add(file2Device);
                                    }
                                }
                                else
                                {
                                    // A device found only in file 2 gets the next number after the
                                    // current maximum.
                                    lastFile1DeviceId = lastFile1DeviceId + 1;
                                    file2Device.SetAttributeValue("nr", lastFile1DeviceId);
                                    network1.Add(file2Device);
                                }
                            }
                        }
                    }
                }

                // Every network in both files must have an nr at this step; ToList fixes the set
                // before the file-1 root changes, because file1Networks is a lazy view of that
                // root.
                var file2NetworksToAdd = file2Networks
                    .Distinct()
                    .Where(network2 => file1Networks
                        .All(network1 => network2.Attribute("nr").Value != network1.Attribute("nr").Value)
                    )
                    .ToList();

                foreach (var network in file2NetworksToAdd)
                {
                    reader1Doc.Root.Add(network);
                }

                // The writer settings indent the output and use CRLF line breaks.
                reader1Doc.WriteTo(file3);
            }
        }

        public static void MergeFilesREP(string firstFilePath_, string secondFilePath_, string destinationFilePath_)
        {
            // The same encoding choice as in the AHW merge.
            CultureInfo currentCulture = CultureInfo.CurrentUICulture;
            int codePage = currentCulture.TextInfo.ANSICodePage;
            Encoding codePageToUse = (codePage.Equals(0)) ? Encoding.UTF8 : Encoding.GetEncoding(codePage);

            using (TextReader file1 = new StreamReader(firstFilePath_, codePageToUse))
            using (TextReader file2 = new StreamReader(secondFilePath_, codePageToUse))
            using (TextWriter file3 = new StreamWriter(File.Open(destinationFilePath_, FileMode.Create), codePageToUse))
            {
                //First line in file merged is given by first file
                String line1 = file1.ReadLine();
                // The first non-empty line of file 1 is copied, then the line right after it,
                // whether or not that line is empty.
                while (line1 == String.Empty)
                {
                    line1 = file1.ReadLine();
                }

                //Adds first line from file1
                file3.WriteLine(line1);

                //Adds second line from file1
                line1 = file1.ReadLine();
                file3.WriteLine(line1);

                // Blank lines are skipped; the output gets exactly two empty lines and then the
                // next non-empty file-1 line, however long the blank run in the input was.
                for (line1 = file1.ReadLine(); line1 == String.Empty; line1 = file1.ReadLine())
                {
                }

                //Ads third and fourth lines from file1
                file3.WriteLine(String.Empty);
                file3.WriteLine(String.Empty);
                file3.WriteLine(line1);

                //Skips line below ***** EOF *****
                line1 = file1.ReadLine();

                // File 2 loses the same header block: its first non-empty line, the line after
                // that, and the first non-empty line after the following blanks; its data starts
                // with the line read after those.
                String line2 = file2.ReadLine();
                while (line2 == String.Empty)
                {
                    line2 = file2.ReadLine();
                }

                //Skips ***** EOF ***** line from file2
                file2.ReadLine();

                //Skips blank line below ***** EOF ***** line from file2
                for (line2 = file2.ReadLine(); line2 == String.Empty; line2 = file2.ReadLine())
                {

                }

                line2 = file2.ReadLine();

                var linesFile1 = new List<String>();
                var linesFile1Splits = new List<String[]>();
                // The loop starts from the line read after the third header line and keeps it as
                // data unless it is empty; empty lines are dropped, so linesFile1 and
                // linesFile1Splits stay index-aligned.
                while (line1 != null)
                {
                    if (line1 != String.Empty)
                    {
                        linesFile1.Add(line1);
                        linesFile1Splits.Add(line1.Split('\t'));
                    }

                    line1 = file1.ReadLine();
                }

                var linesFile2Splits = new List<String[]>();
                while (line2 != null)
                {
                    if (line2 != String.Empty)
                    {
                        linesFile2Splits.Add(line2.Split('\t'));
                    }

                    line2 = file2.ReadLine();
                }

                //check for duplicates and merge latest date values to toRetain file
                for (int i = 0; i < linesFile1.Count; i++ )
                {
                    // Lines pair by tab field 4, and the first file-2 match wins; every data line
                    // needs at least five tab-separated fields.
                    String[] correspondingDeviceDetails = linesFile2Splits.FirstOrDefault(line2Split_ => line2Split_[4] == linesFile1Splits[i][4]);
                    if (correspondingDeviceDetails != null)
                    {
                        // Date field 2 and time field 3 are parsed day-first as they stand,
                        // without the quote removal the AHW merge does.
                        var firstDate = DateTime.Parse(linesFile1Splits[i][2] + " "
                                                        + linesFile1Splits[i][3], ExportCulture);
                        var secondDate = DateTime.Parse(correspondingDeviceDetails[2] + " "
                                                        + correspondingDeviceDetails[3], ExportCulture);

                        // As in the AHW merge, a tie or a later file-2 record takes the file-2
                        // fields with file 1's number in field 0.
                        if (firstDate > secondDate)
                        {
                            file3.WriteLine(linesFile1[i]);
                        }
                        else
                        {
                            correspondingDeviceDetails[0] = linesFile1Splits[i][0];
                            file3.WriteLine(String.Join("\t", correspondingDeviceDetails));
                        }

                        linesFile2Splits.Remove(correspondingDeviceDetails);
                    }
                    else
                    {
                        file3.WriteLine(linesFile1[i]);
                    }
                }

                //to apply sequential numbering to the remaining not duplicated lines
                int index = linesFile1.Count + 1;
                // Numbering continues after the count of non-empty file-1 data lines.
                for (int i = 0; i < linesFile2Splits.Count; i++)
                {
                    linesFile2Splits[i][0] = Convert.ToString(index);
                    file3.WriteLine(String.Join("\t", linesFile2Splits[i]));
                    index++;
                }
            }
        }

    }
}

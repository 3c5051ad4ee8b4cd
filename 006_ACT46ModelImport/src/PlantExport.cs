/*
 * Writes plant rows as tab-separated text with a two-line header, the same layout PlantImport
 * reads. WriteHeader puts a section marker and the column header line first. ExportLine then
 * writes one line per row, numbering each row through its first column. Errors are raised as
 * events with a code from Errors. The file name for the nothing-to-export message is kept in a
 * field that ErrorCodeToString reads later.
 */
using System;
using System.IO;
using CommonTools;
using ErrorEventArgs = CommonTools.ErrorEventArgs;

namespace ACT46ModelImport
{
    public class PlantExport : ExportTextFile
    {
        private const string Delimiter = "\t";
        public enum Errors
        {
            ErrorByExportLine,
            NothingToExport
        }

        private readonly Plt.PltColumnsDefinition pltColumns = new Plt.PltColumnsDefinition();
        private string _fileName = string.Empty;

        public PlantExport()
        {
            pltColumns.ColumnsOptions.ValueForNotDefinedData = "";
        }

        public override string GetFilterString()
        {
            return (MultiLang.ml.ml_string(22, "Plant Dateien *.plt|*.plt"));
        }

        public override ColumnsDefinition GetColumnsDefinition
        {
            get { return pltColumns; }
        }

        public override string ErrorCodeToString(int errorId)
        {
            string result = MultiLang.ml.ml_string(3, "unbekannt");

            switch ((Errors)errorId)
            {
                case Errors.ErrorByExportLine:
                    result = MultiLang.ml.ml_string(10, "Fehler beim Export ");
                    break;
                case Errors.NothingToExport:
                    result = _fileName + MultiLang.ml.ml_string(79, "Keine Daten gefunden, die exportiert werden können.");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        protected override void WriteHeader(ref int lineNumber, StreamWriter streamWriter, ColumnsDefinition columnsDefinition)
        {
            // The header name type is set before GetHeaderLine builds the tab-joined column names.
            pltColumns.ColumnsOptions.HeaderNameType = 1;
            streamWriter.WriteLine("[PLANT]");
            // lineNumber counts every written line, so the two header lines advance it for the
            // caller before the first data row.
            ++lineNumber;
            var s = pltColumns.GetHeaderLine(Delimiter);
            streamWriter.WriteLine(s);
            ++lineNumber;
        }

        public override int LoadType
        {
            get { return 2; }
        }

        public override int ReportId
        {
            get { return 2; }
        }

        public override bool ExportLine(int lineNumber, StreamWriter  streamWriter, ExportDataRow dataRow)
        {
            if (streamWriter == null) throw new ArgumentNullException("streamWriter");

            var result = false;

            ColumnsDefinition columns = null;
            if (dataRow != null)
            {
                columns = dataRow.Columns;
            }
            else
            {
                throw new ArgumentNullException("dataRow");
            }

            try
            {
                if (dataRow != null)
                {
                    var str = "";

                    for (var i = 0; i < dataRow.Count; i++)
                    {
                        var outputValue = dataRow[i];
                        
                        // The first column is overwritten with the line number, which also changes
                        // the value held by the row's item.
                        if (i == 0)
                        {
                            outputValue.ItemValue = lineNumber.ToString();
                        }

                        // A tab goes before each value except the first.
                        if (i > 0)
                            str += Delimiter;


                        // An invalid item or a null value adds nothing beyond the tab before it.
                        if (outputValue.Valid)
                        {
                            string dataToExport = outputValue.ItemValue;
                            if (dataToExport == null)
                                dataToExport = string.Empty;
                            if (dataToExport.Length > 0)
                                str += dataToExport;
                        }
                    }
                    streamWriter.WriteLine(str);
                    result = true;
                }
            }
            catch (Exception e)
            {
                // Failures are reported with the line number as location and then rethrown as
                // ApplicationException.
                var ee = new ErrorEventArgs(e, (int)Errors.ErrorByExportLine, lineNumber.ToString(), ErrorEventArgs.Severity.Benutzer);
                InvokeOnError(ee);
                throw new ApplicationException();
            }
            return result;
        }
        protected override void ShowErrorNothingToExport(string fileName_ = "")
        {
            // A given name is kept, with a colon, as prefix for the NothingToExport message; an
            // empty name leaves any earlier prefix in place.
            if (fileName_.Length > 0)
            {
                _fileName = fileName_ + ": ";
            }

            // Raised only after the prefix is stored, since ErrorCodeToString reads _fileName when
            // it builds the message.
            var ee = new ErrorEventArgs((int)Errors.NothingToExport, ErrorEventArgs.Severity.Benutzer);
            InvokeOnError(ee);
        }
    }
}

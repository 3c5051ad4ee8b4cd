/*
 * Writes REP report data as a tab-separated text file. WriteHeader writes one header line built
 * from the shared column definition. ExportLine then writes one line per data row, with each item
 * in its own column. Failures go through the base exporter's error event, and ErrorCodeToString
 * turns the local Errors codes into localized texts. ShowErrorNothingToExport has to run before
 * the NothingToExport text is built, because it stores the file-name prefix that the text starts
 * with.
 */
using BusinessObjects;
using CommonTools;
using System;
using System.IO;

namespace ACT46ModelImport
{
    /// <summary>
    /// Klasse für den Export von REP-Daten (Standard) TAB getrennt in Textdatei
    /// </summary>
    public class RepExportDefault : ExportTextFile
    {
        /// <summary>
        /// The same tab character separates header names and row values, so header columns and data
        /// columns line up by position.
        /// </summary>
        protected const string Delimiter = "\t";
        private readonly int loadType;
        /// <summary>
        /// The column definition comes from the caller and is changed in place by the constructor
        /// and by WriteHeader. Anyone else holding the same object sees those changes.
        /// </summary>
        protected ColumnsDefinition repColumns = null;
        /// <summary>
        /// Holds a prefix such as "name: " that is put in front of the NothingToExport text. It
        /// stays empty until ShowErrorNothingToExport receives a non-empty file name.
        /// </summary>
        private string _fileName = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public RepExportDefault(ColumnsDefinition repColumns, int loadType)
        {
            this.repColumns = repColumns;
            this.loadType = loadType;
            // Data that is not defined is written as the placeholder "x x x", the same text the
            // report data classes use for missing units. A null repColumns fails here with a
            // NullReferenceException.
            this.repColumns.ColumnsOptions.ValueForNotDefinedData = "x x x";

        }
        public override string GetFilterString()
        {

            return MultiLang.ml.ml_string(57, "REP-Dateien Standard *.rep|*.rep");
        }

        public override ColumnsDefinition GetColumnsDefinition
        {
            get { return this.repColumns; }
        }

        public override string ErrorCodeToString(int errorId)
        {
            string retValue = MultiLang.ml.ml_string(3, "unbekannt");
            // Each listed code sets its own text. Any value outside the Errors enum throws
            // ArgumentOutOfRangeException instead of returning a text.
            switch ((Errors)errorId)
            {
                case Errors.ErrorByExportLine:
                    {
                        retValue = MultiLang.ml.ml_string(10, "Fehler beim Export ");
                        break;
                    }

                case Errors.NothingToExport:
                    {
                        retValue = this._fileName + MultiLang.ml.ml_string(79, "Keine Daten gefunden, die exportiert werden können.");
                        break;
                    }

                default:
                    throw new ArgumentOutOfRangeException();
            }
            return retValue;

        }

        protected override void WriteHeader(ref int lineNumber, StreamWriter streamWriter, ColumnsDefinition columnsDefinition)
        {
            //Das generische Csv-Tool hat Checkbox "Exportieren als Text-Zeile". Dies muss für REP-TAB-Checkbox nachgesetzt werden
            repColumns.ColumnsOptions.HeaderNameType = ColumnsOptions.HeaderNameTypes.Name;
            // With HeaderNameType set to Name just above, the header uses the column names, joined
            // by the tab delimiter.
            string lineValue = repColumns.GetHeaderLine(RepExportDefault.Delimiter);

            streamWriter.WriteLine(lineValue);
            // lineNumber is passed by reference, so the caller's counter also counts the header
            // line.
            lineNumber++;

        }

        public override int LoadType
        {
            get { return this.loadType; }
        }
        public override int ReportId
        {
            get { return (int)ReportController.ReportType.REP; }
        }

        public override bool ExportLine(int lineNumber, StreamWriter streamWriter, ExportDataRow dataRow)
        {

            if (streamWriter == null)
                throw new ArgumentNullException("streamWriter");

            bool retValue = false;

            ColumnsDefinition columnsDefinition = null;
            if (dataRow != null)
            {
                columnsDefinition = dataRow.Columns;
            }
            else
                throw new ArgumentNullException("dataRow");

            try
            {
                if (dataRow != null)
                {
                    string lineValue = String.Empty;
                    // Each item gets one field. A tab goes before every item except the first,
                    // even when the item is invalid or its value is null or empty, so field
                    // positions stay fixed. For example, items "A", an invalid one and "C" give
                    // "A\t\tC".
                    for (int i = 0; i < dataRow.Count; i++)
                    {

                        ExportItem exportItem = dataRow[i];
                        if (i > 0)
                            lineValue += RepExportDefault.Delimiter;
                        if (exportItem.Valid)
                        {
                            string exportstring = exportItem.ItemValue;
                            if (exportstring == null)
                                exportstring = String.Empty;
                            if (exportstring.Length > 0)
                                lineValue += exportstring;

                        }
                    }
                    streamWriter.WriteLine(lineValue);
                    retValue = true;

                }
            }
            catch (Exception e)
            {
                // Any failure while building or writing the line is reported through the error
                // event together with the line number. It is then rethrown as a plain
                // ApplicationException, and the details travel only in the event arguments.
                CommonTools.ErrorEventArgs args = new CommonTools.ErrorEventArgs(e,
                    (int)ExportErrors.ErrorOnExportLineWithColumns, lineNumber.ToString(), CommonTools.ErrorEventArgs.Severity.Error);
                InvokeOnError(args);
                throw new ApplicationException();
            }


            return retValue;
        }

        public enum Errors
        {
            ErrorByExportLine,
            NothingToExport
        }


        protected override void ShowErrorNothingToExport(string fileName_ = "")
        {

            // An empty argument keeps whatever prefix an earlier call stored.
            if (fileName_.Length > 0)
                this._fileName = fileName_ + ": ";

            // The event carries only the code. When ErrorCodeToString turns this code into text,
            // the stored prefix is placed before the message.
            CommonTools.ErrorEventArgs args = new CommonTools.ErrorEventArgs((int)Errors.NothingToExport,
                CommonTools.ErrorEventArgs.Severity.Error);
            InvokeOnError(args);
        }


    }
}

/*
 * Reads a stream of import lines into a DataCollection while tracking repeated row identifiers.
 * Parse hands every line, with its one-based number, to the subclass's ImportLine, which either
 * fills a fresh ImportDataRow or returns false to skip the line. A kept row enters the collection
 * only the first time its identifier is seen. A subclass stops the import by throwing
 * ApplicationException after reporting the error itself, and Parse then returns null.
 * DuplicatesData and DuplicatesFound are filled by Parse, so they only hold results after it has
 * run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using CommonTools;
using ErrorEventArgs = CommonTools.ErrorEventArgs;

namespace ACT46ModelImport
{
    public abstract class ImportFileBase : DataTransfer, IImport
    {
        /// <summary>
        /// Each identifier seen more than once, mapped to every line number where it appeared, the
        /// first one included.
        /// </summary>
        public Dictionary<string, List<int>> _duplicatesDataDict;
        /// <summary>
        /// Every identifier of an accepted row, mapped to the line numbers carrying it, in reading
        /// order.
        /// </summary>
        public Dictionary<string, List<int>> _allIdentDataDict;

        public abstract bool ImportLine(int lineNumber, string line, ref ImportDataRow dataRow);
        public abstract string GetFilterString();

        public DataCollection Parse(Stream stream)
        {
            var lineNumber = 1;
            var line = "";
            data = new DataCollection(GetColumnsDefinition);
            var currentCulture = CultureInfo.CurrentUICulture;
            var codePage = currentCulture.TextInfo.ANSICodePage;
            var deviceIdentList = new List<string>();
            var duplicateDeviceIdentList = new List<string>();
            _duplicatesDataDict = new Dictionary<string, List<int>>();
            _allIdentDataDict = new Dictionary<string, List<int>>();
            // Text is decoded with the ANSI code page of the current UI culture; a culture
            // reporting code page 0 is read as UTF-8.
            var encoding = codePage.Equals(0) ? Encoding.UTF8 : Encoding.GetEncoding(codePage);
            var streamReader = new StreamReader(stream, encoding);
            ImportDataRow dataRow;
            
            try
            {
                while ((line = streamReader.ReadLine()) != null)
                {
                    dataRow = new ImportDataRow(GetColumnsDefinition);

                    // Only rows that ImportLine accepted are counted; skipped lines such as
                    // headers still advance lineNumber.
                    if (ImportLine(lineNumber, line, ref dataRow))
                    {
                        var deviceIdent = dataRow.GetUniqueIdentifierFromImportRow();

                        if (!_allIdentDataDict.ContainsKey(deviceIdent))
                        {
                            var currentList = new List<int>();
                            _allIdentDataDict.Add(deviceIdent, currentList);
                        }
                        _allIdentDataDict[deviceIdent].Add(lineNumber);

                        if (deviceIdent != null && deviceIdent == deviceIdentList.Find(x => x == deviceIdent))
                        {
                            duplicateDeviceIdentList.Add(deviceIdent);
                        }

                        else
                        {
                            deviceIdentList.Add(deviceIdent);
                            data.Add(dataRow);
                        }
                    }

                    lineNumber++;
                }
            }
            catch (ApplicationException)
            {
                // ImportLine has already raised its own error event before throwing
                // ApplicationException, so this only discards the partial result.
                data = null;
            }

            catch (Exception e)
            {
                // Any other exception is reported here with the number and text of the line being
                // read.
                var lineWhithNumber = string.Format(MultiLang.ml.ml_string(2, "Zeile {0}\n'{1}'"), lineNumber, line);
                var ee = new ErrorEventArgs(e, 0, lineWhithNumber, ErrorEventArgs.Severity.Benutzer);
                InvokeOnError(ee);
                data = null;
            }
            finally
            {
                // Runs after success and failure alike, so duplicates found before an aborted line
                // are still available; an identifier listed several times in
                // duplicateDeviceIdentList is added once, because each key is visited once.
                foreach (var deviceIdent in _allIdentDataDict.Keys)
                {
                    if (deviceIdent != null && deviceIdent == duplicateDeviceIdentList.Find(x => x == deviceIdent))
                    {
                        _duplicatesDataDict.Add(deviceIdent, _allIdentDataDict[deviceIdent]);
                    }
                }
            }                
            
            return (data);
        }

        public ISave SaveRowData
        {
            get { return saveRow; }
            set { saveRow = value; }
        }

        private ISave saveRow = null;

        /// <summary>
        /// Turns a column check's ErrorType into a user message naming the column; None still gives
        /// a generic column-error text, and a value outside the enum throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected string DescribeColumnError(ColumnDescriptionImport.ErrorType errorType, string columnName)
        {
            var result = "";
            switch (errorType)
            {
                case ColumnDescriptionImport.ErrorType.None:
                    result = string.Format(MultiLang.ml.ml_string(70, "Fehler in Spalte {0}"), columnName);
                    break;
                case ColumnDescriptionImport.ErrorType.Empty:
                    result = string.Format(MultiLang.ml.ml_string(71, "Feld {0} ist leer"), columnName);
                    break;
                case ColumnDescriptionImport.ErrorType.IllegalSymbol:
                    result = string.Format(MultiLang.ml.ml_string(72, "Nicht erlaubtes Zeichen im Feld {0}"), columnName);
                    break;
                case ColumnDescriptionImport.ErrorType.WrongFieldLength:
                    result = string.Format(MultiLang.ml.ml_string(73, "Falsche Feldlänge {0}"), columnName);
                    break;
                case ColumnDescriptionImport.ErrorType.MandatoryFieldAbsent:
                    result = string.Format(MultiLang.ml.ml_string(74, "Obligatorisches Feld {0} fehlt"), columnName);
                    break;
                case ColumnDescriptionImport.ErrorType.WrongDateField:
                    result = string.Format(MultiLang.ml.ml_string(75, "Falsches Datum-Feld {0}"), columnName);
                    break;
                case ColumnDescriptionImport.ErrorType.WrongTimeField:
                    result = string.Format(MultiLang.ml.ml_string(76, "Falsches Zeitfeld {0}"), columnName);
                    break;
                case ColumnDescriptionImport.ErrorType.ValueOutsideRange:
                    result = string.Format(MultiLang.ml.ml_string(77, "Wert für die Spalte {0} ist außerhalb des gültigen Bereichs "), columnName);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return (result);
        }

        public int DuplicatesFound
        {
            get { return _duplicatesDataDict.Count; }
        }

        public Dictionary<string, List<int>> DuplicatesData
        {
            get { return _duplicatesDataDict; }
        }
    }
}

/*
 * Reads plant lines of exactly six tab-separated fields into rows of the plant column definition.
 * Parse calls ImportLine for each line; the first two lines are treated as header and skipped.
 * Every other line must split into six fields, match the column count and pass each column's
 * IsValid. On the first problem, ImportLine raises an error event with the line text and throws
 * ApplicationException, which ends the whole import rather than skipping the line.
 * ErrorCodeToString turns the Errors values used as error codes back into messages.
 */
using System;
using CommonTools;

namespace ACT46ModelImport
{
    public class PlantImport : ImportFileBase
    {
        private static readonly char[] Delimiters = new[] { '\t' };

        public enum Errors
        {
            ErrorInLine,
            WrongLineFormat,
            WrongColumnsCount
        }

        /// <summary>
        /// Split a character string when a delimiter char has found.
        /// </summary>
        /// <param name="s">A string with a delimiter character</param>
        /// <returns>String array of strings between delimiters.</returns>
        private static string[] SplitLine(string s)
        {
            // Empty fields between tabs are kept, so every field keeps its own position.
            // At most seven parts are made, the last holding the rest of the line, so a
            // line with seven or more fields also gives a count other than six.
            var strCollection = s.Split(Delimiters, 7, StringSplitOptions.None);

            return strCollection;
        }

        /// <summary>
        /// Resultat von Split überprüfen
        /// </summary>
        /// <param name="str"></param>
        /// <param name="anzahl"></param>
        /// <returns></returns>
        private static bool CheckCountFields(string[] str, int anzahl)
        {
            // A null array throws instead of counting as a wrong format.
            if (str == null) throw new ArgumentNullException("str");
            return str.Length == anzahl;
        }

        /// <summary>
        ///  Auslesen der einzelnen Zeilen, Splitten, Kontrollieren, Weitergabe im Dictonary
        /// </summary>
        /// <param name="lineNumber"></param>
        /// <param name="line"></param>
        /// <param name="dataRow"></param>
        /// <returns></returns>
        public override bool ImportLine(int lineNumber, string line, ref ImportDataRow dataRow)
        {
            bool result = false;
            string[] strCollection = SplitLine(line);
            // Line reference used in the error messages; a failing field later replaces it with a
            // text that also names the field value and the reason.
            string where = string.Format(MultiLang.ml.ml_string(2, "Zeile {0}\n'{1}'"), lineNumber, line);

            ColumnsDefinition columns = null;
            if (dataRow != null)
            {
                columns = dataRow.Columns;
            }
            else
            {
                // A null row raises ArgumentNullException, which Parse reports as an unexpected
                // error.
                throw new ArgumentNullException("dataRow");
            }

            if (lineNumber <= 2) return false;

            if (IsValid(strCollection))               //prüft wieviele Items gelesen wurden
            {
                try
                {

                    var i = 0;
                    if (columns != null)
                    {
                        // The column definition must have exactly as many columns as the line has
                        // fields; otherwise WrongColumnsCount is reported and the import stops.
                        if (columns.Count != (strCollection.Length))  //Breite der Spalten überprüfen 
                        {
                            var erroreventargs = new ErrorEventArgs((int)Errors.WrongColumnsCount, where,
                                ErrorEventArgs.Severity.Benutzer);
                            InvokeOnError(erroreventargs);
                            throw new ApplicationException();
                        }

                        foreach (var subStr in strCollection)                        //eine Zeile wird aufgesplittet 
                        {
                            // Fields line up with columns by position; a column that is not an
                            // import column gets no item, but i still advances, keeping later
                            // fields on their own columns.
                            var itemTemplate = columns[i] as ColumnDescriptionImport;
                            if (itemTemplate != null)
                            {
                                ColumnDescriptionImport.ErrorType errorType;
                                ImportItem item = null;

                                item = new ImportItem(itemTemplate);

                                // The first field failing its column check stops the line and the
                                // import; its message holds the line number, line text, field
                                // value and the reason from DescribeColumnError.
                                if (itemTemplate.IsValid(subStr, out errorType))
                                {
                                    item.Valid = true;
                                    item.ItemValue = subStr;
                                }
                                else
                                {
                                    item.Valid = false;
                                    var messageBoundled = DescribeColumnError(errorType, itemTemplate.Name);
                                    where = string.Format(MultiLang.ml.ml_string(69, "Zeile {0}\n'{1}'\n'{2}' - {3}"), lineNumber, line, subStr,
                                        messageBoundled);
                                    var errorEventArgs = new ErrorEventArgs((int)Errors.ErrorInLine, where,
                                        ErrorEventArgs.Severity.Benutzer);
                                    InvokeOnError(errorEventArgs);
                                    throw new ApplicationException();
                                }

                                dataRow.Add(item);
                            }
                            i++;                         //Zählung der Spalten
                        }
                        // The row counts as accepted only after every field has passed.
                        result = true;
                    }                                    // if columns != null
                }

                catch (ApplicationException)
                {
                    // An ApplicationException already comes with a raised error event, so it is
                    // passed on unchanged to avoid a second report.
                    throw;
                }

                catch (Exception e)
                {
                    // Anything else, such as an index failure, is reported once with the line
                    // reference and turned into ApplicationException, so Parse stops without
                    // reporting again.
                    var errorEventArgs = new ErrorEventArgs(e, (int)Errors.ErrorInLine, where, ErrorEventArgs.Severity.Benutzer);
                    InvokeOnError(errorEventArgs);
                    throw new ApplicationException();
                }
            }
            else
            {
                // A line that does not split into six parts is reported as WrongLineFormat.
                var errorEventArgs = new ErrorEventArgs((int)Errors.WrongLineFormat, where, ErrorEventArgs.Severity.Benutzer);
                InvokeOnError(errorEventArgs);
                throw new ApplicationException();
            }
            return (result);
        }

        /// <summary>
        /// GetFilterStringIMPORT, um zu bestimmen welche Datei Export wird zugelässig sind
        /// </summary>
        /// <returns></returns>
        public override string GetFilterString()
        {
            return (MultiLang.ml.ml_string(22, "Plant Dateien *.plt|*.plt"));
        }

        private readonly Plt.PltColumnsDefinition pltColumns = new Plt.PltColumnsDefinition();

        public override ColumnsDefinition GetColumnsDefinition
        {
            get { return pltColumns; }
        }

        public override string ErrorCodeToString(int errorId)
        {
            // Every value of Errors overwrites this text, and any other code throws
            // ArgumentOutOfRangeException.
            string result = MultiLang.ml.ml_string(3, "unbekannt");

            switch ((Errors)errorId)
            {
                case Errors.ErrorInLine:
                    result = MultiLang.ml.ml_string(4, "Fehler in der Zeile");
                    break;
                case Errors.WrongLineFormat:
                    result = MultiLang.ml.ml_string(82, "Falsches Zeilenformat");
                    break;
                case Errors.WrongColumnsCount:
                    result = MultiLang.ml.ml_string(67, "Falsche Spaltenanzahl");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        private bool IsValid(string[] str)
        {
            // Six is the number of parts a plant line must split into.
            return (CheckCountFields(str, 6));
        } 
    }
}

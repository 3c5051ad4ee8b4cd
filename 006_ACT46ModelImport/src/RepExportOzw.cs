/*
 * Exports data points in the tab-separated OZW report layout. It reuses the default REP exporter
 * and overrides only two things: the file dialog filter and the header line, which is always
 * written with header name type 2.
 */
using System.IO;

namespace ACT46ModelImport
{
    /// <summary>
    /// This is NOT *.rep File for Application Software !!!
    /// Export with format like OZW REP File for OZW -ConfiguratorOZW Standard V2.4.5R3.exe-
    /// </summary>
    public class RepExportOzw : RepExportDefault
    {
        public RepExportOzw(ColumnsDefinition repColumns, int loadType) : base(repColumns, loadType)
        {
        }

        public override string GetFilterString()
        {
            // Returns a localized file dialog filter, falling back to the given text.
            return MultiLang.ml.ml_string(58, "REP-Dateien OZW *.rep|*.rep");
        }

        /// <summary>
        /// HeaderNameType must be 2
        /// </summary>
        protected override void WriteHeader(ref int lineNumber, StreamWriter streamWriter, ColumnsDefinition columnsDefinition)
        {
            // Sets the option on the shared repColumns field rather than on the parameter, so the
            // setting stays in place for later exports.
            repColumns.ColumnsOptions.HeaderNameType = 2;
            string headerLine = repColumns.GetHeaderLine("\t");
            streamWriter.WriteLine(headerLine);
            // The count is passed by reference, so the caller's line count advances by one for the
            // header.
            lineNumber++;
        }
    }
}

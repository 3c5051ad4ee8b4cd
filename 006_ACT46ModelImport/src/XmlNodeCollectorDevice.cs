/*
 * Export node named "colectordev" with load type 1 and report id 4. It takes both column and
 * attribute definitions and writes empty text for undefined data. Error codes map to localized
 * messages, and an empty export is reported as a warning through InvokeOnError.
 */
namespace ACT46ModelImport
{
    using System;

    public class XmlNodeCollectorDevice : XmlNodeExport
    {
        public enum Errors
        {
            ErrorByExportLine,
            NothingToExport
        }

        public XmlNodeCollectorDevice(ColumnsDefinition columnsDefinition, ColumnsDefinition attrColumns) : base(columnsDefinition, attrColumns)
        {
            // The options object is reached through the passed definition, so this change applies
            // to that definition wherever else it is used.
            columnsDefinition.ColumnsOptions.ValueForNotDefinedData = "";
        }

        public override string ErrorCodeToString(int errorId)
        {
            string text = MultiLang.ml.ml_string(3, "unbekannt");
            // Errors.ErrorByExportLine is 0 and NothingToExport is 1. Any other code throws
            // ArgumentOutOfRangeException.
            switch ((Errors)errorId)
            {
                case Errors.ErrorByExportLine:
                    text = MultiLang.ml.ml_string(10, "Fehler beim Export ");
                    break;
                case Errors.NothingToExport:
                    text = MultiLang.ml.ml_string(83, "Keine Daten gefunden, die exportiert werden können.");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return text;
        }

        public override int LoadType
        {
            get { return 1; }
        }

        public override int ReportId
        {
            get { return 4; }
        }

        public override string Name
        {
            get { return "colectordev"; }
        }

        protected override void ShowErrorNothingToExport()
        {
            // Code 1 is Errors.NothingToExport, so ErrorCodeToString(1) yields the no-data
            // message.
            CommonTools.ErrorEventArgs ea = new CommonTools.ErrorEventArgs(1, CommonTools.ErrorEventArgs.Severity.Warning);
            InvokeOnError(ea);
        }
    }
}

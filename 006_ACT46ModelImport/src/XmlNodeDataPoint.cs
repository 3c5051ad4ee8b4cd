/*
 * Export node "datapoint" with load type 0, report id 4, no attribute columns and Options
 * overridden to 1. Undefined data becomes empty text, every error code maps to "Nothing", and an
 * empty export is silently ignored.
 */
namespace ACT46ModelImport
{
    public class XmlNodeDataPoint : XmlNodeExport
    {
        public XmlNodeDataPoint(ColumnsDefinition columnsDefinition)
            : base(columnsDefinition, null)
        {
            columnsDefinition.ColumnsOptions.ValueForNotDefinedData = "";
        }

        public override string ErrorCodeToString(int errorId)
        {
            return "Nothing";
        }

        public override int LoadType
        {
            get { return 0; }
        }

        public override int ReportId
        {
            get { return 4; }
        }

        protected override int Options
        {
            get { return 1; }
        }

        public override string Name
        {
            get { return "datapoint"; }
        }

        protected override void ShowErrorNothingToExport()
        {
        }
    }
}

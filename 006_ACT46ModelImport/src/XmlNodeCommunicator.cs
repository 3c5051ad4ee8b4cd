/*
 * Export node "communicator" with load type 0, report id 4 and no attribute columns. Undefined
 * data is written as empty text, every error code maps to "Nothing", and an empty export raises no
 * error.
 */
namespace ACT46ModelImport
{
    public class XmlNodeCommunicator : XmlNodeExport
    {
        public XmlNodeCommunicator(ColumnsDefinition columnsDefinition)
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

        public override string Name
        {
            get { return "communicator"; }
        }

        protected override void ShowErrorNothingToExport()
        {
        }
    }
}

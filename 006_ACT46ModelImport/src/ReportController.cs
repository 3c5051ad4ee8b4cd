/*
 * Ids that the exporters hand to their loader (ILoad.InitLoad(loadType, reportId)), and the error
 * codes shared by the exporters.
 */
namespace ACT46ModelImport
{
    public static class ReportController
    {
        public enum ReportType
        {
            REP = 3,
            XML = 4
        }

        public enum LoadType
        {
            none = 0
        }
    }

    public static class Act46ReportEnum
    {
        public enum ReportType_Act46
        {
            FixedData = 4
        }

        public enum EMeasureDeviceLoadType
        {
            OBJECT = 2
        }

        public enum EFixedDataHeaderLoadType
        {
            THE_ONLY_ONE
        }

        public enum ENetworkLoadType
        {
            THE_ONLY_ONE
        }
    }

    public enum ExportErrors
    {
        ErrorOnExportLineWithColumns
    }
}

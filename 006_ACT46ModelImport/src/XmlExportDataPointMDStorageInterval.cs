/*
 * Constant data point: its value is the integer 1 and it has no columns, so Load never changes it.
 * Marked non-empty, with storage number 8.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStorageInterval : XmlExportDataPointData
    {
        public XmlExportDataPointMDStorageInterval(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
            value = 1;
            dimension = "storage interval mo";
            storageNr = 8;
            tariff = 0;
            subUnit = 0;
            IsEmpty = false;
        }
    }
}

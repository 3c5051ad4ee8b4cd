/*
 * Data point whose value comes from the stat value count column, with the fixed text "storage
 * block size" and storage number 8. It starts non-empty, but loading an empty count marks it empty
 * again.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStorageBlockSize : XmlExportDataPointData
    {
        public XmlExportDataPointMDStorageBlockSize(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.StatValueCountColumn(globalColumnOptions);
            dimension = "storage block size";
            storageNr = 8;
            tariff = 0;
            subUnit = 0;
            IsEmpty = false;
        }
    }
}

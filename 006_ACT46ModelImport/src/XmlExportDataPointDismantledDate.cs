/*
 * Data point that reads its value through the dismantle date column, with fixed dimension "date"
 * and storage number 4, the same as the dismantled counter.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointDismantledDate : XmlExportDataPointData
    {
        public XmlExportDataPointDismantledDate(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.DismantleDateColumn(globalColumnOptions);
            dimension = "date";
            value = null;
            storageNr = 4;
            tariff = 0;
            subUnit = 0;
        }
    }
}

/*
 * Data point that reads its value through the last month end date column, with fixed dimension
 * "date" and storage number 20, matching the last month end value.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDLastMonthEndDate : XmlExportDataPointData
    {
        public XmlExportDataPointMDLastMonthEndDate(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.LastMonthEndDateColumn(globalColumnOptions);
            dimension = "date";
            value = null;
            storageNr = 20;
            tariff = 0;
            subUnit = 0;
        }
    }
}

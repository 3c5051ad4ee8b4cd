/*
 * Data point that reads its value through the alert date column, with the fixed dimension "date"
 * and storage number 6, the same as the alert counter.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointAlertDate : XmlExportDataPointData
    {
        public XmlExportDataPointAlertDate(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.AlertDateColumn(globalColumnOptions);
            dimension = "date";
            value = null;
            storageNr = 6;
            tariff = 0;
            subUnit = 0;
        }
    }
}

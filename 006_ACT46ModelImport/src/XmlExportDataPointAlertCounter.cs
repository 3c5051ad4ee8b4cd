/*
 * Data point that reads its value through the alert count column, with a fixed dimension label, no
 * dimension column and storage number 6.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointAlertCounter : XmlExportDataPointData
    {
        public XmlExportDataPointAlertCounter(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.AlertValueCountColumn(globalColumnOptions);
            dimension = "#AL";
            value = null;
            storageNr = 6;
            tariff = 0;
            subUnit = 0;
        }
    }
}

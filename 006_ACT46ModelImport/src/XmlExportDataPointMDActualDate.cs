/*
 * Data point that reads its value through the actual date column, with the fixed dimension
 * "datetime" and storage number 0, the same as the actual value.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDActualDate : XmlExportDataPointData
    {
        public XmlExportDataPointMDActualDate(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.ActualDateColumn(globalColumnOptions);
            dimension = "datetime";
            value = null;
            storageNr = 0;
            tariff = 0;
            subUnit = 0;
        }
    }
}

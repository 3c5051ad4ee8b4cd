/*
 * Data point that reads its value through the cut-off date column, with fixed dimension "date" and
 * storage number 1, the same as the meter reading value.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDCutOffDate : XmlExportDataPointData
    {
        public XmlExportDataPointMDCutOffDate(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.CutOffDateColumn(globalColumnOptions);
            dimension = "date";
            value = null;
            storageNr = 1;
            tariff = 0;
            subUnit = 0;
        }
    }
}

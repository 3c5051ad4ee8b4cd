/*
 * Data point that reads its value through the function test date column, with fixed dimension
 * "datetime" and storage number 5, the same as its counter.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointFunctionTestDate : XmlExportDataPointData
    {
        public XmlExportDataPointFunctionTestDate(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.FunctionTestDateColumn(globalColumnOptions);
            dimension = "datetime";
            value = null;
            storageNr = 5;
            tariff = 0;
            subUnit = 0;
        }
    }
}

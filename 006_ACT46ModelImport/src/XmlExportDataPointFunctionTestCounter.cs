/*
 * Data point that reads its value through the function test count column, with a fixed dimension
 * label, no dimension column and storage number 5.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointFunctionTestCounter : XmlExportDataPointData
    {
        public XmlExportDataPointFunctionTestCounter(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.FunctionTestValueCountColumn(globalColumnOptions);
            dimension = "#FT";
            value = null;
            storageNr = 5;
            tariff = 0;
            subUnit = 0;
        }
    }
}

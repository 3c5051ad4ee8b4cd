/*
 * Data point that reads its value through the error flag count column, with the fixed dimension
 * "Error Flags (binary)" and storage number 0.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointErrorFlag : XmlExportDataPointData
    {
        public XmlExportDataPointErrorFlag(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.ErrorFlagValueCountColumn(globalColumnOptions);
            dimension = "Error Flags (binary)";
            value = null;
            storageNr = 0;
            tariff = 0;
            subUnit = 0;
        }
    }
}

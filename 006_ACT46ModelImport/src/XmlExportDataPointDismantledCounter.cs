/*
 * Data point that reads its value through the dismantled count column, with a fixed dimension
 * label, no dimension column and storage number 4.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointDismantledCounter : XmlExportDataPointData
    {
        public XmlExportDataPointDismantledCounter(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.DismantledValueCountColumn(globalColumnOptions);
            dimension = "#UI";
            value = null;
            storageNr = 4;
            tariff = 0;
            subUnit = 0;
        }
    }
}

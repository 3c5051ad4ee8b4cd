/*
 * Statistic data point for stat value 1, with its unit taken from the shared stat measure unit
 * column. It is flagged as a statistic value and uses storage number 19, which is 20 minus 1.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStatValue1 : XmlExportDataPointData
    {
        public XmlExportDataPointMDStatValue1(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.StatValue1Column(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.StatValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 19;
            tariff = 0;
            subUnit = 0;
            IsStatisticValue = true;
        }
    }
}

/*
 * Statistic data point for stat value 7, with its unit taken from the shared stat measure unit
 * column. It is flagged as a statistic value and uses storage number 13, which is 20 minus 7.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStatValue7 : XmlExportDataPointData
    {
        public XmlExportDataPointMDStatValue7(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.StatValue7Column(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.StatValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 13;
            tariff = 0;
            subUnit = 0;
            IsStatisticValue = true;
        }
    }
}

/*
 * Statistic data point for stat value 5, with its unit taken from the shared stat measure unit
 * column. It is flagged as a statistic value and uses storage number 15, which is 20 minus 5.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStatValue5 : XmlExportDataPointData
    {
        public XmlExportDataPointMDStatValue5(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.StatValue5Column(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.StatValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 15;
            tariff = 0;
            subUnit = 0;
            IsStatisticValue = true;
        }
    }
}

/*
 * Statistic data point for stat value 10, with its unit taken from the shared stat measure unit
 * column. It is flagged as a statistic value and uses storage number 10, which is 20 minus 10.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStatValue10 : XmlExportDataPointData
    {
        public XmlExportDataPointMDStatValue10(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.StatValue10Column(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.StatValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 10;
            tariff = 0;
            subUnit = 0;
            IsStatisticValue = true;
        }
    }
}

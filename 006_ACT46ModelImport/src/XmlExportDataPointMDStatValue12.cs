/*
 * Statistic data point for stat value 12, with its unit taken from the shared stat measure unit
 * column. It is flagged as a statistic value and uses storage number 8, which is 20 minus 12.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStatValue12 : XmlExportDataPointData
    {
        public XmlExportDataPointMDStatValue12(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.StatValue12Column(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.StatValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 8;
            tariff = 0;
            subUnit = 0;
            IsStatisticValue = true;
        }
    }
}

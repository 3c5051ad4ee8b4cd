/*
 * Statistic data point for stat value 8, with its unit taken from the shared stat measure unit
 * column. It is flagged as a statistic value and uses storage number 12, which is 20 minus 8.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStatValue8 : XmlExportDataPointData
    {
        public XmlExportDataPointMDStatValue8(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.StatValue8Column(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.StatValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 12;
            tariff = 0;
            subUnit = 0;
            IsStatisticValue = true;
        }
    }
}

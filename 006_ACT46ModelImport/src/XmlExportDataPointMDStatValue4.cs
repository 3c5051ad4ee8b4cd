/*
 * Statistic data point for stat value 4, with its unit taken from the shared stat measure unit
 * column. It is flagged as a statistic value and uses storage number 16, which is 20 minus 4.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStatValue4 : XmlExportDataPointData
    {
        public XmlExportDataPointMDStatValue4(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.StatValue4Column(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.StatValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 16;
            tariff = 0;
            subUnit = 0;
            IsStatisticValue = true;
        }
    }
}

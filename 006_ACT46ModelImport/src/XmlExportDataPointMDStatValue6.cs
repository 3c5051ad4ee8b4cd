/*
 * Statistic data point for stat value 6, with its unit taken from the shared stat measure unit
 * column. It is flagged as a statistic value and uses storage number 14, which is 20 minus 6.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStatValue6 : XmlExportDataPointData
    {
        public XmlExportDataPointMDStatValue6(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.StatValue6Column(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.StatValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 14;
            tariff = 0;
            subUnit = 0;
            IsStatisticValue = true;
        }
    }
}

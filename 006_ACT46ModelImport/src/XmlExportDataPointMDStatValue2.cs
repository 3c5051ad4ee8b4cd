/*
 * Statistic data point for stat value 2, with its unit taken from the shared stat measure unit
 * column. It is flagged as a statistic value and uses storage number 18, which is 20 minus 2.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStatValue2 : XmlExportDataPointData
    {
        public XmlExportDataPointMDStatValue2(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.StatValue2Column(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.StatValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 18;
            tariff = 0;
            subUnit = 0;
            IsStatisticValue = true;
        }
    }
}

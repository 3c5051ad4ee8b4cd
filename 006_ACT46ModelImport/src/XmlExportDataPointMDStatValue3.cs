/*
 * Statistic data point for stat value 3, with its unit taken from the shared stat measure unit
 * column. It is flagged as a statistic value and uses storage number 17, which is 20 minus 3.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStatValue3 : XmlExportDataPointData
    {
        public XmlExportDataPointMDStatValue3(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.StatValue3Column(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.StatValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 17;
            tariff = 0;
            subUnit = 0;
            IsStatisticValue = true;
        }
    }
}

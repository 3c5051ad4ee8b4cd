/*
 * Statistic data point for stat value 11, with its unit taken from the shared stat measure unit
 * column. It is flagged as a statistic value and uses storage number 9, which is 20 minus 11.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStatValue11 : XmlExportDataPointData
    {
        public XmlExportDataPointMDStatValue11(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.StatValue11Column(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.StatValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 9;
            tariff = 0;
            subUnit = 0;
            IsStatisticValue = true;
        }
    }
}

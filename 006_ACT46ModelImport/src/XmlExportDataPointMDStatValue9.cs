/*
 * Statistic data point for stat value 9, with its unit taken from the shared stat measure unit
 * column. It is flagged as a statistic value and uses storage number 11, which is 20 minus 9.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDStatValue9 : XmlExportDataPointData
    {
        public XmlExportDataPointMDStatValue9(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.StatValue9Column(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.StatValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 11;
            tariff = 0;
            subUnit = 0;
            IsStatisticValue = true;
        }
    }
}

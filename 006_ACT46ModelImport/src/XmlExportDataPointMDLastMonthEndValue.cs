/*
 * Data point for the last month end value. Load reads the value and its measure unit from columns,
 * so the dimension comes from the storage object. Storage number 20, shared with the last month
 * end date.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDLastMonthEndValue : XmlExportDataPointData
    {
        public XmlExportDataPointMDLastMonthEndValue(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.LastMonthEndValueColumn(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.LastMonthEndValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 20;
            tariff = 0;
            subUnit = 0;
        }
    }
}

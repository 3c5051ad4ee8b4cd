/*
 * Data point for the meter reading value. Load reads the value and its measure unit from columns,
 * so the dimension comes from the storage object. Storage number 1, shared with the cut-off date.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDMeterReadingValue : XmlExportDataPointData
    {
        public XmlExportDataPointMDMeterReadingValue(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.MeterReadingValueColumn(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.MeterReadingValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 1;
            tariff = 0;
            subUnit = 0;
        }
    }
}

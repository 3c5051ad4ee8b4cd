/*
 * Data point for the actual value. Load reads both the value and its measure unit from columns, so
 * the dimension comes from the storage object rather than fixed text. Storage number 0.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMDActualValue : XmlExportDataPointData
    {
        public XmlExportDataPointMDActualValue(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
            columnDescriptionValue = new MeasureDeviceDataPoints.ActualValueColumn(globalColumnOptions);
            columnDescriptionDimension = new MeasureDeviceDataPoints.ActualValueMeasureUnitColumn(globalColumnOptions);
            value = null;
            storageNr = 0;
            tariff = 0;
            subUnit = 0;
        }
    }
}

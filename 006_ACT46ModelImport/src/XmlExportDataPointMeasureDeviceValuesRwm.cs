/*
 * Measure device set of thirteen points. It holds the six leading points of the standard set, then
 * dismantled, function test and alert counters, each with its date, then the error flags. It has
 * no statistic values.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMeasureDeviceValuesRwm : XmlExportDataPointMeasureDeviceValues
    {
        public XmlExportDataPointMeasureDeviceValuesRwm()
        {
            globalColumnOptions.EncloseString = false;
            globalColumnOptions.EscapeDoubleQuotes = false;
            Add(new XmlExportDataPointMDActualValue(globalColumnOptions));
            Add(new XmlExportDataPointMDActualDate(globalColumnOptions));
            Add(new XmlExportDataPointMDMeterReadingValue(globalColumnOptions));
            Add(new XmlExportDataPointMDCutOffDate(globalColumnOptions));
            Add(new XmlExportDataPointMDStorageBlockSize(globalColumnOptions));
            Add(new XmlExportDataPointMDStorageInterval(globalColumnOptions));
            // Each counter is directly followed by its date point, which has the same storage
            // number: 4 for dismantled, 5 for function test, 6 for alert.
            Add(new XmlExportDataPointDismantledCounter(globalColumnOptions));
            Add(new XmlExportDataPointDismantledDate(globalColumnOptions));
            Add(new XmlExportDataPointFunctionTestCounter(globalColumnOptions));
            Add(new XmlExportDataPointFunctionTestDate(globalColumnOptions));
            Add(new XmlExportDataPointAlertCounter(globalColumnOptions));
            Add(new XmlExportDataPointAlertDate(globalColumnOptions));
            Add(new XmlExportDataPointErrorFlag(globalColumnOptions));
        }
    }
}

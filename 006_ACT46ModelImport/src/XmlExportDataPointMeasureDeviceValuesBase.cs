/*
 * Standard measure device set of twenty data points. It holds the actual and meter reading values
 * with their dates, the storage block size and interval, twelve statistic values, and the last
 * month end value and date. All of them are built on this set's own column options.
 */
namespace ACT46ModelImport
{
    public class XmlExportDataPointMeasureDeviceValuesBase : XmlExportDataPointMeasureDeviceValues
    {
        public XmlExportDataPointMeasureDeviceValuesBase()
        {
            // The options are changed before any column description receives them. Strings are
            // then neither enclosed nor have their double quotes escaped.
            globalColumnOptions.EncloseString = false;
            globalColumnOptions.EscapeDoubleQuotes = false;
            // The order of these Add calls is the order in which XmlExportDataPointCollection
            // hands the points out.
            Add(new XmlExportDataPointMDActualValue(globalColumnOptions));
            Add(new XmlExportDataPointMDActualDate(globalColumnOptions));
            Add(new XmlExportDataPointMDMeterReadingValue(globalColumnOptions));
            Add(new XmlExportDataPointMDCutOffDate(globalColumnOptions));
            Add(new XmlExportDataPointMDStorageBlockSize(globalColumnOptions));
            Add(new XmlExportDataPointMDStorageInterval(globalColumnOptions));
            // Statistic values are added from 12 down to 1, so their storage numbers rise from 8
            // to 19 in output order.
            Add(new XmlExportDataPointMDStatValue12(globalColumnOptions));
            Add(new XmlExportDataPointMDStatValue11(globalColumnOptions));
            Add(new XmlExportDataPointMDStatValue10(globalColumnOptions));
            Add(new XmlExportDataPointMDStatValue9(globalColumnOptions));
            Add(new XmlExportDataPointMDStatValue8(globalColumnOptions));
            Add(new XmlExportDataPointMDStatValue7(globalColumnOptions));
            Add(new XmlExportDataPointMDStatValue6(globalColumnOptions));
            Add(new XmlExportDataPointMDStatValue5(globalColumnOptions));
            Add(new XmlExportDataPointMDStatValue4(globalColumnOptions));
            Add(new XmlExportDataPointMDStatValue3(globalColumnOptions));
            Add(new XmlExportDataPointMDStatValue2(globalColumnOptions));
            Add(new XmlExportDataPointMDStatValue1(globalColumnOptions));
            Add(new XmlExportDataPointMDLastMonthEndValue(globalColumnOptions));
            Add(new XmlExportDataPointMDLastMonthEndDate(globalColumnOptions));
        }
    }
}

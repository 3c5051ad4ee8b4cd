/*
 * One value of an export row. ImportData reads the column's property (ExternalDataProperty) from
 * the source object and writes it as text by the column's ItemType; numbers and dates as the
 * import reads them (German). A value that is not defined (int.MinValue, -2e+31, NaN, the
 * not-defined date or time, an undefined MeterValue, an empty string) becomes the column options'
 * ValueForNotDefinedData. A column without a property, and a hierarchy column, give an invalid item.
 */
using System;
using System.Globalization;
using CommonTools;

namespace ACT46ModelImport
{
    public class ExportItem : TransferDataItem
    {
        private static readonly CultureInfo exportCulture = new CultureInfo("de-DE");

        public ExportItem(ColumnDescription template) : base(template)
        {
        }

        public void ImportData(object source)
        {
            ItemValue = string.Empty;
            Valid = columnDescription != null && columnDescription.ExternalDataProperty != null
                    && columnDescription.ItemType != ColumnDescription.EItemType.Hierarchy;
            if (Valid)
            {
                string value = Format(columnDescription.ExternalDataProperty.GetValue(source, null));
                ItemValue = value ?? columnDescription.ColumnOptions.ValueForNotDefinedData;
            }
        }

        /// <summary>
        /// The text of a value, or null when the value is not defined
        /// </summary>
        private string Format(object value)
        {
            if (value == null || value as string == NotDefinedValue1)
            {
                return null;
            }
            switch (columnDescription.ItemType)
            {
                case ColumnDescription.EItemType.Integer:
                case ColumnDescription.EItemType.IntegerWithNullFill:
                    if (value is string) return (string)value;
                    double integer = Convert.ToDouble(value);
                    if (integer == int.MinValue + 1 && columnDescription.ItemType == ColumnDescription.EItemType.IntegerWithNullFill)
                    {
                        // the wildcard, as ImportItem reads "*"
                        return "*";
                    }
                    return IsNotDefined(integer) ? null : Math.Round(integer).ToString("0", exportCulture);
                case ColumnDescription.EItemType.Decimal:
                case ColumnDescription.EItemType.DecimalFixed:
                    if (value is string) return (string)value;
                    double number = Convert.ToDouble(value);
                    if (IsNotDefined(number)) return null;
                    if (columnDescription.ItemType == ColumnDescription.EItemType.DecimalFixed)
                    {
                        return number.ToString("F" + columnDescription.FractionPartLength, exportCulture);
                    }
                    return columnDescription.FractionPartLength > 0
                        ? number.ToString("0." + new string('#', columnDescription.FractionPartLength), exportCulture)
                        : number.ToString(exportCulture);
                case ColumnDescription.EItemType.MeverValue:
                    MeterValue meterValue = value as MeterValue;
                    if (meterValue == null) return value.ToString();
                    return meterValue.IsDefined && !IsNotDefined(meterValue.Value)
                        ? meterValue.Value.ToString("F" + meterValue.DecimalPlaces, exportCulture) : null;
                case ColumnDescription.EItemType.DateFormat1:
                case ColumnDescription.EItemType.DateFormat2:
                case ColumnDescription.EItemType.DateTime:
                    if (!(value is DateTime)) return value.ToString();
                    DateTime date = (DateTime)value;
                    if (date == DataExchange.NotDefinedDate) return null;
                    return date.ToString(columnDescription.ItemType == ColumnDescription.EItemType.DateTime ? "dd.MM.yy HH:mm" : "dd.MM.yy", exportCulture);
                case ColumnDescription.EItemType.TimeFormat1:
                case ColumnDescription.EItemType.TimeWithSecond1:
                case ColumnDescription.EItemType.TimeWithSecond2:
                    TimeOfDay time = value is DateTime ? new TimeOfDay((DateTime)value) : value as TimeOfDay;
                    if (time == null) return value.ToString();
                    if (!time.Valid) return null;
                    bool withSeconds = columnDescription.ItemType == ColumnDescription.EItemType.TimeWithSecond1
                                       || columnDescription.ItemType == ColumnDescription.EItemType.TimeWithSecond2;
                    return time.Time.ToString(withSeconds ? @"hh\:mm\:ss" : @"hh\:mm");
                case ColumnDescription.EItemType.String:
                    string text = value.ToString();
                    if (columnDescription.FieldLength > 0 && text.Length > columnDescription.FieldLength)
                    {
                        text = text.Substring(0, columnDescription.FieldLength);
                    }
                    GlobalColumnOptions options = columnDescription.ColumnOptions;
                    if (options.EncloseString)
                    {
                        if (options.EscapeDoubleQuotes)
                        {
                            text = text.Replace("\"", "\"\"");
                        }
                        text = "\"" + text + "\"";
                    }
                    return text;
                default:
                    return value.ToString();
            }
        }

        private static bool IsNotDefined(double value)
        {
            return double.IsNaN(value) || value == int.MinValue || value == -2e+31;
        }
    }
}

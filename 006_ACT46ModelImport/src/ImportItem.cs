/*
 * Holds one imported field value and copies it into a property of any target object through
 * reflection. ExportData reads the column's ItemType to pick a conversion and writes the result
 * with PropertyInfo.SetValue. It marks the item invalid when the text cannot be converted. For the
 * numeric and date kinds, an empty text is written as a fixed marker value instead of leaving the
 * property unset.
 */
using System;
using System.Globalization;
using CommonTools;

namespace ACT46ModelImport
{
    public class ImportItem : TransferDataItem
    {
        public ImportItem(ColumnDescription template) : base(template)
        {
        }

        /// <summary>
        /// Valid darf im wesentlichen nur von außen runter gesetzt werden, nicht in der Klastructur hoch!
        /// </summary>
        /// <param name="exportDataObj"></param>

        public void ExportData(object exportDataObj)
        {
            // Fixed German-style number format with a comma as decimal separator and dots between
            // groups of three, so "1.234,5" converts to 1234.5 regardless of the column's own
            // CultureInfo.
            var numInfo = new NumberFormatInfo();
            numInfo.NumberDecimalSeparator = ",";
            numInfo.NumberGroupSeparator = ".";
            numInfo.NumberGroupSizes = new[] {3};

            // Dates are likewise read with the de-DE culture, whatever the machine culture is.
            var cultInfo = new CultureInfo("de-DE");
            
            // Nothing is written for an item already marked invalid or without a column
            // description.
            if (columnDescription != null && Valid)
            {
                if (columnDescription.ExternalDataProperty != null)
                {
                    switch (columnDescription.ItemType)
                    {
                        // Unknown columns leave the target untouched.
                        case ColumnDescription.EItemType.Unknown:
                            break;
                        case ColumnDescription.EItemType.Integer:
                        case ColumnDescription.EItemType.IntegerWithNullFill:
                            {
                                // int.MinValue stays as the value written for an empty field.
                                var value = int.MinValue;

                                if (ItemValue.Length > 0)
                                {
                                    if (ItemValue == "*")
                                    {
                                        // A lone asterisk is written as int.MinValue plus one,
                                        // which keeps it distinct from an empty field.
                                        value = -2147483647;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            value = Convert.ToInt32(ItemValue);
                                        }
                                        catch
                                        {
                                            // A text that does not convert marks the item invalid,
                                            // and the int.MinValue marker is still written below.
                                            Valid = false;
                                        }
                                    }
                                    
                                }

                                // The value is passed boxed as an int, so the target property has
                                // to accept an int.
                                columnDescription.ExternalDataProperty.SetValue(exportDataObj, value, null);
                                break;
                            }
                        case ColumnDescription.EItemType.String:
                        case ColumnDescription.EItemType.TimeFormat1:
                            {
                                // String and TimeFormat1 values are written as the raw text
                                // without conversion.
                                columnDescription.ExternalDataProperty.SetValue(exportDataObj, ItemValue, null);
                                break;
                            }
                        case ColumnDescription.EItemType.Decimal:
                        case ColumnDescription.EItemType.DecimalFixed:
                            {
                                // -2e+31 is written for an empty field and also stays in place
                                // when conversion fails.
                                var value = -2e+31;

                                if (ItemValue.Length > 0)
                                {
                                    try
                                    {
                                        value = Convert.ToDouble(ItemValue, numInfo);
                                    }
                                    catch (Exception)
                                    {
                                        Valid = false;
                                    }
                                }
                                columnDescription.ExternalDataProperty.SetValue(exportDataObj, value, null);
                                break;
                            }
                        case ColumnDescription.EItemType.DateFormat1:
                            {
                                // DataExchange.NotDefinedDate is written for an empty field or a
                                // date that does not parse.
                                var value = DataExchange.NotDefinedDate;

                                if (ItemValue.Length > 0)
                                {
                                    try
                                    {
                                        value = Convert.ToDateTime(ItemValue, cultInfo);
                                    }
                                    catch (Exception )
                                    {
                                        Valid = false;
                                    }
                                }
                                columnDescription.ExternalDataProperty.SetValue(exportDataObj, value, null);
                                break;
                            }
                        default:
                            // Kinds without a case here, such as DateFormat2 or Hierarchy, throw
                            // instead of being skipped.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }
    }
}

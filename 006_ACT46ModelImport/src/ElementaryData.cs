/*
 * Describes one column of a tab-separated import or export row and provides the field checks that
 * import columns are built from. ColumnDescription holds the abstract column data that concrete
 * columns supply: position, type, length, numeric size and mandatory flag. It also has settable
 * links to a target property and an XML export entry. ColumnDescriptionImport adds a per-column
 * culture and a set of protected checks, each returning true or false with an ErrorType in an out
 * parameter, which a subclass's IsValid combines. Null or empty values pass every check except
 * CheckMandatory and CheckLengthExact, so a required column must call one of these itself.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using CommonTools;

namespace ACT46ModelImport
{
    public abstract class ColumnDescription
    {
        /// <summary>
        /// Options passed to the constructor and exposed through ColumnOptions; readonly, so never
        /// replaced after construction.
        /// </summary>
        private readonly GlobalColumnOptions globalColumnOptions;

        /// <summary>
        /// Data kind of a column; ImportItem.ExportData picks its conversion from this value and
        /// throws for kinds it has no case for.
        /// </summary>
        public enum EItemType
        {
            Unknown,
            Integer,
            IntegerWithNullFill,
            String,
            Decimal,
            DecimalFixed,
            MeverValue,
            DateFormat1,
            DateFormat2,
            DateTime,
            TimeFormat1,
            TimeFormat2,
            TimeWithSecond1,
            TimeWithSecond2,
            Hierarchy,
            Object,
        }

        public abstract int Id
        {
            get;
        }

        public abstract int Position
        {
            get;
        }

        public GlobalColumnOptions ColumnOptions
        {
            get { return globalColumnOptions; }
        }

        public abstract EItemType ItemType
        {
            get;
        }

        /// <summary>
        /// Whole part of NumericDescription, cut toward zero, so 7.02 gives 7; CheckInteger uses it
        /// as the maximum digit count and CheckDecimal as the places before the separator.
        /// </summary>
        public int IntegerPartLength
        {
            get { return (int) NumericDescription; }
        }

        /// <summary>
        /// Fraction places encoded after the point of NumericDescription: both 7.02 and 7.2 give 2,
        /// 7.1 gives 1, and a whole number gives 0.
        /// </summary>
        public int FractionPartLength
        {
            get
            {
                //NumericDescription: 7,2 --> 7.02
                var numericDescription = Math.Round(NumericDescription - IntegerPartLength, 2);
                // The two-place fraction becomes a whole count: 0.02 gives 2, 0.2 gives 20.
                var result = (int) Math.Round(numericDescription*100, 0);
                // A result ending in zero is divided by ten, so 20 becomes 2 and 10 becomes 1,
                // while a fraction like 0.12 stays 12.
                if (result%10 == 0)
                    result = result/10;
                return result;
            }
        }

        public abstract int FieldLength
        {
            get;
        }

        public abstract string ExportFieldName
        {
            get;
        }

        public abstract string Name
        {
            get;
        }

        public abstract bool IsMandatory
        {
            get;
        }

        public abstract float NumericDescription
        {
            get;
        }

        /// <summary>
        /// Target property that ImportItem.ExportData writes the converted field value into through
        /// reflection; while it is null, ExportData writes nothing for this column.
        /// </summary>
        private PropertyInfo externalDataProperty = null;

        public PropertyInfo ExternalDataProperty
        {
            get { return externalDataProperty; }
            set { externalDataProperty = value; }
        }

        private XmlNodeExport xmlNodeExport = null;

        //bez und xT Eintrag für die Ausgabe in die XML-Datei
        public XmlNodeExport XmlNodeExport
        {
            get { return xmlNodeExport; }
            set { xmlNodeExport = value; }
        }

        public ColumnDescription(GlobalColumnOptions globalColumnOptions)
        {
            this.globalColumnOptions = globalColumnOptions;
        }
    }

    /// <summary>
    /// Import column whose IsValid decides whether a raw field is accepted; PlantImport calls it
    /// once per field and stops the import on the first false, reporting the ErrorType set here.
    /// </summary>
    public abstract class ColumnDescriptionImport : ColumnDescription
    {
        public abstract bool IsValid(string inputValue, out ErrorType errorType);

        public enum ErrorType
        {
            None,
            Empty,
            IllegalSymbol,
            WrongFieldLength,
            MandatoryFieldAbsent,
            WrongDateField,
            WrongTimeField,
            ValueOutsideRange
        }

        /// <summary>
        /// Culture whose number and date formats CheckDecimal, CheckDate and CheckTime use; while
        /// it is null, CheckDecimal rejects every non-empty value, because CheckNumericFormat
        /// returns false without a number format.
        /// </summary>
        private CultureInfo cultureInfo = null;

        public CultureInfo CultureInfo
        {
            get { return cultureInfo; }
            set { cultureInfo = value; }
        }

        /// <summary>
        /// A lone asterisk that CheckLengthExact accepts in place of a full-length value.
        /// </summary>
        private string wildCardElement = "*";

        protected ColumnDescriptionImport(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        /// <summary>
        /// Accepts a value made only of decimal digits and no longer than IntegerPartLength; a
        /// sign, space or separator gives IllegalSymbol. With IntegerPartLength 4, "1234" passes
        /// and "12345" gives WrongFieldLength. Null or empty passes.
        /// </summary>
        protected bool CheckInteger(string inputValue, out ErrorType errorType)
        {
            var result = true;
            errorType = ErrorType.None;

            if (inputValue != null && inputValue.Length > 0)
            {
                foreach (char value in inputValue)
                {
                    if (!Char.IsDigit(value))
                    {
                        result = false;
                        errorType = ErrorType.IllegalSymbol;
                        break;
                    }
                }
                if (result)
                {
                    if (inputValue.Length > IntegerPartLength)
                    {
                        result = false;
                        errorType = ErrorType.WrongFieldLength;
                    }
                }
            }

            return (result);
        }

        /// <summary>
        /// Parses with int.Parse and requires min &lt;= value &lt;= max; any parse failure,
        /// including a number beyond the int range, gives IllegalSymbol. With min 1 and max 12,
        /// "13" gives ValueOutsideRange. Null or empty passes.
        /// </summary>
        protected bool CheckIntegerRange(string inputValue, out ErrorType errorType, int min, int max)
        {
            var result = true;
            errorType = ErrorType.None;

            if (inputValue != null && inputValue.Length > 0)
            {
                try
                {
                    var value = int.Parse(inputValue);

                    if (value < min || value > max)
                    {
                        result = false;
                        errorType = ErrorType.ValueOutsideRange;
                    }
                }
                catch
                {
                    result = false;
                    errorType = ErrorType.IllegalSymbol;
                }
            }

            return (result);
        }

        /// <summary>
        /// Fails with MandatoryFieldAbsent only for an empty string in a mandatory column; null,
        /// and any value in an optional column, pass.
        /// </summary>
        protected bool CheckMandatory(string inputValue, out ErrorType errorType)
        {
            var result = true;
            errorType = ErrorType.None;

            if (IsMandatory)
            {
                if (inputValue != null)
                {
                    if (!(inputValue.Length > 0))
                    {
                        result = false;
                        errorType = ErrorType.MandatoryFieldAbsent;
                    }
                }
            }

            return (result);
        }

        /// <summary>
        /// Rejects values longer than FieldLength; a FieldLength of zero or less turns the check
        /// off, and null passes.
        /// </summary>
        protected bool CheckLengthMax(string inputValue, out ErrorType errorType)
        {
            var result = true;
            errorType = ErrorType.None;

            if (FieldLength > 0)
            {
                if (inputValue != null)
                {
                    if (inputValue.Length > FieldLength)
                    {
                        result = false;
                        errorType = ErrorType.WrongFieldLength;
                    }
                }
            }

            return (result);
        }

        /// <summary>
        /// Requires exactly FieldLength characters when FieldLength is positive; null then gives
        /// Empty and an empty string gives WrongFieldLength.
        /// </summary>
        protected bool CheckLengthExact(string inputValue, out ErrorType errorType)
        {
            var result = true;
            errorType = ErrorType.None;

            if (FieldLength > 0)
            {
                if (inputValue != null)
                {
                    if (inputValue.Length != FieldLength)
                    {
                        result = false;
                        errorType = ErrorType.WrongFieldLength;
                    }

                    // A lone asterisk overrides the length error for every column whose Id is not
                    // 2, so "*" passes even when FieldLength is 3.
                    if (inputValue.Length == 1 && Id != 2 && inputValue.ToString() == wildCardElement)
                    {
                        result = true;
                        errorType = ErrorType.None;

                    }
                }
                else
                {
                    result = false;
                    errorType = ErrorType.Empty;
                }
            }

            return (result);
        }

        /// <summary>
        /// Accepts only upper-case letters, so digits, spaces and lower case give IllegalSymbol; a
        /// lone asterisk, null and empty are accepted.
        /// </summary>
        protected bool CheckForUpperLetter(string inputValue, out ErrorType errorType)
        {
            var result = true;
            errorType = ErrorType.None;

            if (inputValue != null && inputValue.Length > 0)
            {
                if (inputValue == "*")
                {
                    return result;
                }
                else
                {
                    foreach (char value in inputValue)
                    {
                        if (!Char.IsLetter(value) || !Char.IsUpper(value))
                        {
                            result = false;
                            errorType = ErrorType.IllegalSymbol;
                            break;
                        }
                    }
                }
            }


            return (result);
        }

        /// <summary>
        /// Delegates to ImportTools.CheckNumericFormat with the places taken from
        /// NumericDescription and the column culture's number format; every rejection, including a
        /// too long integer or fraction part, is reported as IllegalSymbol.
        /// </summary>
        protected bool CheckDecimal(string inputValue, out ErrorType errorType)
        {
            bool result = true;
            errorType = ErrorType.None;
            NumberFormatInfo numInfo = null;


            CultureInfo cultInfo = CultureInfo;

            if (cultInfo != null)
            {
                numInfo = cultInfo.NumberFormat;
            }

            if (inputValue != null && inputValue.Length > 0)
            {
                result = ImportTools.CheckNumericFormat(inputValue, IntegerPartLength, FractionPartLength, numInfo);

                if (!result)
                {
                    errorType = ErrorType.IllegalSymbol;
                }
            }

            return (result);
        }

        /// <summary>
        /// Takes the column culture's date format, or none when CultureInfo is null, before testing
        /// a non-empty value with ImportTools.IsDateTime.
        /// </summary>
        protected bool CheckDate(string inputValue, out ErrorType errorType)
        {
            var result = true;
            errorType = ErrorType.None;

            DateTimeFormatInfo dateTimeInfo = null;

            CultureInfo cultInfo = CultureInfo;

            if (cultInfo != null)
            {
                dateTimeInfo = cultInfo.DateTimeFormat;
            }

            if (inputValue != null && inputValue.Length > 0)
            {
                if (!ImportTools.IsDateTime(inputValue, dateTimeInfo))
                {
                    result = false;
                    errorType = ErrorType.WrongDateField;
                }
            }

            return (result);
        }

        /// <summary>
        /// Tests the value with ImportTools.IsDateTime under the column culture, or under the
        /// current culture when CultureInfo is null; a rejected value gives WrongTimeField, and
        /// null or empty passes.
        /// </summary>
        protected bool CheckTime(string inputValue, out ErrorType errorType)
        {
            var result = true;
            errorType = ErrorType.None;

            DateTimeFormatInfo dateTimeInfo = null;

            CultureInfo cultInfo = CultureInfo;

            if (cultInfo != null)
            {
                dateTimeInfo = cultInfo.DateTimeFormat;
            }

            if (inputValue != null && inputValue.Length > 0)
            {
                if (!ImportTools.IsDateTime(inputValue, dateTimeInfo))
                {
                    result = false;
                    errorType = ErrorType.WrongTimeField;
                }
            }

            return (result);
        }
    }
}

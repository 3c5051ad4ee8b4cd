/*
 * Describes the mandatory decimal multiplier column, placed at AhwColumns.DEVICE_MULTIPLIER and
 * exported as FAKTOR. It derives from ColumnDescriptionImport directly and declares a Decimal item
 * type, a width of -1 and the numeric description 8.4. It validates through its own chain of base
 * helpers.
 */
using System;
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class DeviceMultiplierColumn : ColumnDescriptionImport
    {
        #region Public Constructors

        public DeviceMultiplierColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        { }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.DEVICE_MULTIPLIER; }
        }

        public override int Position
        {
            get { return AhwColumns.DEVICE_MULTIPLIER; }
        }

        public override ColumnDescription.EItemType ItemType
        {
            get { return EItemType.Decimal; }
        }

        public override int FieldLength
        {
            get { return -1; }
        }

        public override string ExportFieldName
        {
            get { return "FAKTOR"; }
        }

        public override string Name
        {
            get { return "DeviceMultiplier"; }
        }

        public override bool IsMandatory
        {
            get { return true; }
        }

        /// <summary>
        /// The double literal 8.4 is cast to float here; the other AHW numeric columns use whole
        /// values such as 10 and 4.
        /// </summary>
        public override float NumericDescription
        {
            get { return (float)8.4; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Checks presence first and the decimal format second, returning at the first failure. A
        /// value rejected by the mandatory check never reaches CheckDecimal, and errorType then
        /// holds that check's result.
        /// </summary>
        public override bool IsValid(string inputValue, out ErrorType errorType)
        {
            bool valid = CheckMandatory(inputValue, out errorType);
            if (valid)
            {
                valid = CheckDecimal(inputValue, out errorType);
            }

            return valid;
        }

        #endregion Public Methods
    }
}

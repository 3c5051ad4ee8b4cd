/*
 * Describes the optional integer BillingId column, placed at AhwColumns.BILLING_ID and exported
 * under ABR_ID. Unlike the AHW text columns, it derives from ColumnDescriptionImport directly and
 * supplies its own item type, numeric description 10 and validation.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class BillingIdColumn : ColumnDescriptionImport
    {
        #region Public Constructors

        public BillingIdColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        { }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.BILLING_ID; }
        }

        public override int Position
        {
            get { return AhwColumns.BILLING_ID; }
        }

        public override ColumnDescription.EItemType ItemType
        {
            get { return EItemType.Integer; }
        }

        /// <summary>
        /// Returns -1, the same value SequentialNumberColumn and DeviceMultiplierColumn return.
        /// </summary>
        public override int FieldLength
        {
            get { return -1; }
        }

        public override string ExportFieldName
        {
            get { return "ABR_ID"; }
        }

        public override string Name
        {
            get { return "BillingId"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        public override float NumericDescription
        {
            get { return (float)10; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Runs the integer check before the mandatory check and stops at the first failure, so
        /// errorType comes from the check that decided the result. SequentialNumberColumn and
        /// DeviceTypeColumn use the reverse order.
        /// </summary>
        public override bool IsValid(string inputValue, out ErrorType errorType)
        {
            bool valid = CheckInteger(inputValue, out errorType);
            if (valid)
            {
                valid = CheckMandatory(inputValue, out errorType);
            }

            return valid;
        }

        #endregion Public Methods
    }
}

/*
 * Describes the mandatory integer sequential number column, placed at AhwColumns.SEQUENTIAL_NUMBER
 * and exported as LFDNR. It derives from ColumnDescriptionImport directly and declares an Integer
 * item type, a width of -1 and the numeric description 4. The Plt namespace has its own class of
 * the same name, with description 5 and the opposite check order.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class SequentialNumberColumn : ColumnDescriptionImport
    {
        #region Public Constructors

        public SequentialNumberColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        { }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.SEQUENTIAL_NUMBER; }
        }

        public override int Position
        {
            get { return AhwColumns.SEQUENTIAL_NUMBER; }
        }

        public override ColumnDescription.EItemType ItemType
        {
            get { return EItemType.Integer; }
        }

        public override int FieldLength
        {
            get { return -1; }
        }

        public override string ExportFieldName
        {
            get { return "LFDNR"; }
        }

        public override string Name
        {
            get { return "SequentialNumber"; }
        }

        public override bool IsMandatory
        {
            get { return true; }
        }

        public override float NumericDescription
        {
            get { return (float)4; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Checks presence first and the integer format second, returning at the first failure.
        /// errorType holds the failing check's result, or CheckInteger's result when both pass.
        /// </summary>
        public override bool IsValid(string inputValue, out ErrorType errorType)
        {
            bool valid = CheckMandatory(inputValue, out errorType);
            if (valid)
            {
                valid = CheckInteger(inputValue, out errorType);
            }

            return valid;
        }

        #endregion Public Methods
    }
}

/*
 * Describes the mandatory integer sequential number column at slot 0 of the PLT layout, with a
 * width of -1 and the numeric description 5. It derives from ColumnDescriptionImport directly and
 * defines its own validation.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Plt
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
            get { return PltColumns.SEQUENTIAL_NUMBER; }
        }

        public override int Position
        {
            get { return PltColumns.SEQUENTIAL_NUMBER; }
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
            // HeaderNameType 3 switches the header from Nummer to Position; every other value
            // keeps Nummer.
            get {
                string name = "Nummer";
                if( ColumnOptions.HeaderNameType == 3)
                {
                    name = "Position";
                }
                return name;
            }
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
            get { return (float)5; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Runs CheckInteger before CheckMandatory, the reverse of the AHW class of the same name,
        /// and stops at the first failure. errorType therefore comes from the integer check
        /// whenever that check fails, even for a value the mandatory check would also reject.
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

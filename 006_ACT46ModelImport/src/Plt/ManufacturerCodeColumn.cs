/*
 * Describes the mandatory three-character manufacturer code column of the PLT layout at
 * PltColumns.MANUFACTURER_CODE. It inherits fixed-string handling but replaces IsValid with its
 * own chain of length, presence and letter checks.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Plt
{
    public class ManufacturerCodeColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public ManufacturerCodeColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        { }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return PltColumns.MANUFACTURER_CODE; }
        }

        public override int Position
        {
            get { return PltColumns.MANUFACTURER_CODE; }
        }

        public override int FieldLength
        {
            get { return 3; }
        }

        public override string ExportFieldName
        {
            // Only HeaderNameType 3 changes the header, to ManufacturerId. Value 1, which renames
            // other PLT headers, leaves Hersteller here.
            get {
                string name = "Hersteller";
                if (ColumnOptions.HeaderNameType == 3)
                {
                    name = "ManufacturerId";
                }
                return name;            
            }
        }

        public override string Name
        {
            get { return "ManufacturerCode"; }
        }

        public override bool IsMandatory
        {
            get { return true; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Stops at the first failing check, so a value rejected by CheckLengthExact never reaches
        /// the mandatory or letter checks, and errorType is then the length check's result. The
        /// inherited IsValid is not called.
        /// </summary>
        public override bool IsValid(string inputValue, out ErrorType errorType)
        {
            bool valid = CheckLengthExact(inputValue, out errorType);

            if (valid)
            {
                valid = CheckMandatory(inputValue, out errorType);
                if(valid)
                {
                    valid = CheckForUpperLetter(inputValue, out errorType);
                }
            }

            return valid;
        }

        #endregion Public Methods
    }
}

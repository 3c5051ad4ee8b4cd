/*
 * Describes the mandatory long device number column, placed at AhwColumns.LONG_DEVICE_NUMBER and
 * exported as GER_NR11. It keeps the fixed-string base with a width of 11, sets the numeric
 * description 8, and adds an integer check on top of the inherited validation.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class LongDeviceNumberColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public LongDeviceNumberColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.LONG_DEVICE_NUMBER; }
        }

        public override int Position
        {
            get { return AhwColumns.LONG_DEVICE_NUMBER; }
        }

        public override int FieldLength
        {
            get { return 11; }
        }

        public override string ExportFieldName
        {
            get { return "GER_NR11"; }
        }

        public override string Name
        {
            get { return "LongDeviceNumber"; }
        }

        public override bool IsMandatory
        {
            get { return true; }
        }

        public override float NumericDescription
        {
            get { return 8; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Runs the inherited fixed-string validation first and only then CheckInteger. A value
        /// that fails the inherited check is never tested as an integer, and errorType comes from
        /// whichever check ran last.
        /// </summary>
        public override bool IsValid(string inputValue, out ErrorType errorType)
        {
            bool valid = base.IsValid(inputValue, out errorType);
            if (valid)
            {
                valid = CheckInteger(inputValue, out errorType);
            }

            return valid;
        }

        #endregion Public Methods
    }
}

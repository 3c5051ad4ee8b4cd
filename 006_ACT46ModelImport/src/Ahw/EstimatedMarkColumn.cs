/*
 * Describes the optional estimated mark field, one character wide, placed at
 * AhwColumns.ESTIMATED_MARK and exported as SCHAETZKZ. It overrides no validation, so the handling
 * of longer input is left to the fixed-string base class.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class EstimatedMarkColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public EstimatedMarkColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.ESTIMATED_MARK; }
        }

        public override int Position
        {
            get { return AhwColumns.ESTIMATED_MARK; }
        }

        /// <summary>
        /// This is the same width of 1 that MeterReadingTypeColumn uses.
        /// </summary>
        public override int FieldLength
        {
            get { return 1; }
        }

        public override string ExportFieldName
        {
            get { return "SCHAETZKZ"; }
        }

        public override string Name
        {
            get { return "EstimatedMark"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

/*
 * Describes the optional telephone number column, placed at AhwColumns.TELEPHONE_NUMBER and
 * exported as TELEFON. It is held as a 15-character fixed string, not a number, so this class
 * applies no numeric check to leading zeros or separators.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class TelephoneNumberColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public TelephoneNumberColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.TELEPHONE_NUMBER; }
        }

        public override int Position
        {
            get { return AhwColumns.TELEPHONE_NUMBER; }
        }

        public override int FieldLength
        {
            get { return 15; }
        }

        public override string ExportFieldName
        {
            get { return "TELEFON"; }
        }

        public override string Name
        {
            get { return "TelephoneNumber"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

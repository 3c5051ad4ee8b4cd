/*
 * Describes the mandatory 25-character user number text column at slot 0 of the AHW layout,
 * exported as NUNR. It is the first column AhwColumnsDefinition adds and one of its six mandatory
 * columns.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class UserNumberColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public UserNumberColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.USER_NUMBER; }
        }

        public override int Position
        {
            get { return AhwColumns.USER_NUMBER; }
        }

        public override int FieldLength
        {
            get { return 25; }
        }

        public override string ExportFieldName
        {
            get { return "NUNR"; }
        }

        public override string Name
        {
            get { return "UserNumber"; }
        }

        public override bool IsMandatory
        {
            get { return true; }
        }

        #endregion Public Properties
    }
}

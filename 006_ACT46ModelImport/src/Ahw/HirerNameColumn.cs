/*
 * Describes the optional 40-character hirer name text column, placed at AhwColumns.HIRER_NAME and
 * exported as NAME. Name returns HirerName while the export header is NAME. The two strings are
 * independent, so renaming one does not touch the other.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class HirerNameColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public HirerNameColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.HIRER_NAME; }
        }

        public override int Position
        {
            get { return AhwColumns.HIRER_NAME; }
        }

        public override int FieldLength
        {
            get { return 40; }
        }

        public override string ExportFieldName
        {
            get { return "NAME"; }
        }

        public override string Name
        {
            get { return "HirerName"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

/*
 * Describes the optional 40-character street text column, placed at AhwColumns.STREET_NAME and
 * exported as STRASSE. It sits between the hirer name and city name columns, which share its
 * width. It overrides no validation, so the fixed-string base class decides what input passes.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class StreetNameColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public StreetNameColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.STREET_NAME; }
        }

        public override int Position
        {
            get { return AhwColumns.STREET_NAME; }
        }

        public override int FieldLength
        {
            get { return 40; }
        }

        public override string ExportFieldName
        {
            get { return "STRASSE"; }
        }

        public override string Name
        {
            get { return "StreetName"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

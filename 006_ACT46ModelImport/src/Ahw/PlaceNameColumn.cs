/*
 * Describes the optional 15-character place text column, placed at AhwColumns.PLACE_NAME and
 * exported as LAGE. It has the same width as the room description and telephone number columns.
 * Everything not overridden here comes from the fixed-string base class.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class PlaceNameColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public PlaceNameColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.PLACE_NAME; }
        }

        public override int Position
        {
            get { return AhwColumns.PLACE_NAME; }
        }

        public override int FieldLength
        {
            get { return 15; }
        }

        public override string ExportFieldName
        {
            get { return "LAGE"; }
        }

        public override string Name
        {
            get { return "PlaceName"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

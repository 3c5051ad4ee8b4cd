/*
 * Describes the optional 15-character room description text column, placed at
 * AhwColumns.ROOM_DESCRIPTION and exported as RAUM. It overrides no validation, so input checks
 * come entirely from the fixed-string base class, and its slot comes from AhwColumns.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class RoomDescriptionColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public RoomDescriptionColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.ROOM_DESCRIPTION; }
        }

        public override int Position
        {
            get { return AhwColumns.ROOM_DESCRIPTION; }
        }

        public override int FieldLength
        {
            get { return 15; }
        }

        public override string ExportFieldName
        {
            get { return "RAUM"; }
        }

        public override string Name
        {
            get { return "RoomDescription"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

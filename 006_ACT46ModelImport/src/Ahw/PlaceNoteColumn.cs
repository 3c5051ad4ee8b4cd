/*
 * Describes the optional place note column, placed at AhwColumns.PLACE_NOTE and exported as
 * N_MEMO. Like DeviceNoteColumn, it uses the plain string base with no FieldLength override, so
 * any width limit is the base class's.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class PlaceNoteColumn : StringСolumnDescriptionImport
    {
        #region Public Constructors

        public PlaceNoteColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.PLACE_NOTE; }
        }

        public override int Position
        {
            get { return AhwColumns.PLACE_NOTE; }
        }

        public override string ExportFieldName
        {
            get { return "N_MEMO"; }
        }

        public override string Name
        {
            get { return "PlaceNote"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

/*
 * Describes the optional device note column, placed at AhwColumns.DEVICE_NOTE and exported as
 * G_MEMO. It derives from the plain string base rather than the fixed-string one and sets no
 * FieldLength, so any width handling is whatever that string base class provides.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class DeviceNoteColumn : StringСolumnDescriptionImport
    {
        #region Public Constructors

        public DeviceNoteColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.DEVICE_NOTE; }
        }

        public override int Position
        {
            get { return AhwColumns.DEVICE_NOTE; }
        }

        public override string ExportFieldName
        {
            get { return "G_MEMO"; }
        }

        public override string Name
        {
            get { return "DeviceNote"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

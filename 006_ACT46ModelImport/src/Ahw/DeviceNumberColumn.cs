/*
 * Describes the mandatory 4-character device number text column, placed at
 * AhwColumns.DEVICE_NUMBER and exported as GERAETNR. It is separate from LongDeviceNumberColumn,
 * which uses an 11-character field with an extra integer check. It is also separate from the Plt
 * class of the same name.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class DeviceNumberColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public DeviceNumberColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.DEVICE_NUMBER; }
        }

        public override int Position
        {
            get { return AhwColumns.DEVICE_NUMBER; }
        }

        public override int FieldLength
        {
            get { return 4; }
        }

        public override string ExportFieldName
        {
            get { return "GERAETNR"; }
        }

        public override string Name
        {
            get { return "DeviceNumber"; }
        }

        public override bool IsMandatory
        {
            get { return true; }
        }

        #endregion Public Properties
    }
}

/*
 * Describes the device kind column, a 6-character text field at AhwColumns.DEVICE_KIND exported as
 * GERAETART. It is one of six mandatory AHW columns, together with the user number, device number,
 * sequential number, multiplier and long device number columns.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class DeviceKindColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public DeviceKindColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.DEVICE_KIND; }
        }

        public override int Position
        {
            get { return AhwColumns.DEVICE_KIND; }
        }

        public override int FieldLength
        {
            get { return 6; }
        }

        public override string ExportFieldName
        {
            get { return "GERAETART"; }
        }

        public override string Name
        {
            get { return "DeviceKind"; }
        }

        public override bool IsMandatory
        {
            get { return true; }
        }

        #endregion Public Properties
    }
}

/*
 * Describes the optional mounting state column, placed at AhwColumns.MOUNTING_STATE and exported
 * as EINBAU_STA, with decimal handling inherited from Decimal73ColumnDescriptionImport. At slot 31
 * it is the last AHW column, so a new column would need constant 32 and an Add after this one.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class MountingStateColumn : Decimal73ColumnDescriptionImport
    {
        #region Public Constructors

        public MountingStateColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.MOUNTING_STATE; }
        }

        public override int Position
        {
            get { return AhwColumns.MOUNTING_STATE; }
        }

        public override string ExportFieldName
        {
            get { return "EINBAU_STA"; }
        }

        public override string Name
        {
            get { return "MountingState"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

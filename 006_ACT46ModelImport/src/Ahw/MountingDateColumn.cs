/*
 * Describes the optional mounting date column, placed at AhwColumns.MOUNTING_DATE and exported as
 * EINBAU_DAT, with type and validation inherited from DateColumnDescriptionImport. Together with
 * MountingStateColumn it forms the last pair of the layout, mirroring the dismounting date and
 * state pair just before it.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class MountingDateColumn : DateColumnDescriptionImport
    {
        #region Public Constructors

        public MountingDateColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.MOUNTING_DATE; }
        }

        public override int Position
        {
            get { return AhwColumns.MOUNTING_DATE; }
        }

        public override string ExportFieldName
        {
            get { return "EINBAU_DAT"; }
        }

        public override string Name
        {
            get { return "MountingDate"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

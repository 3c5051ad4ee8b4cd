/*
 * Describes the optional dismounting state column, placed at AhwColumns.DISMOUNTING_STATE and
 * exported as AUSBAU_STA. It takes its decimal handling from Decimal73ColumnDescriptionImport and
 * sits directly after the dismounting date column.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class DismountingStateColumn : Decimal73ColumnDescriptionImport
    {
        #region Public Constructors

        public DismountingStateColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Slot 29 follows DISMOUNTING_DATE at 28, which keeps the date and state of a dismounting
        /// side by side.
        /// </summary>
        public override int Id
        {
            get { return AhwColumns.DISMOUNTING_STATE; }
        }

        public override int Position
        {
            get { return AhwColumns.DISMOUNTING_STATE; }
        }

        public override string ExportFieldName
        {
            get { return "AUSBAU_STA"; }
        }

        public override string Name
        {
            get { return "DismountingState"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

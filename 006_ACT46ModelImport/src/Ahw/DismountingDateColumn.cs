/*
 * Describes the optional dismounting date column, placed at AhwColumns.DISMOUNTING_DATE and
 * exported as AUSBAU_DAT. Its type and validation are inherited from DateColumnDescriptionImport,
 * which the meter reading, notification and mounting date columns also use.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class DismountingDateColumn : DateColumnDescriptionImport
    {
        #region Public Constructors

        public DismountingDateColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Id and Position share one constant, so both move together if AhwColumns changes.
        /// </summary>
        public override int Id
        {
            get { return AhwColumns.DISMOUNTING_DATE; }
        }

        public override int Position
        {
            get { return AhwColumns.DISMOUNTING_DATE; }
        }

        public override string ExportFieldName
        {
            get { return "AUSBAU_DAT"; }
        }

        public override string Name
        {
            get { return "DismountingDate"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

/*
 * Describes the optional consumption value column, placed at AhwColumns.CONSUMPTION_VALUE and
 * exported as VBR_WERT. Its type, width and validation are inherited from
 * Decimal73ColumnDescriptionImport. The meter reading value, last reading, mounting state and
 * dismounting state columns share that base, so a change there affects all five.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class ConsumptionValueColumn : Decimal73ColumnDescriptionImport
    {
        #region Public Constructors

        public ConsumptionValueColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.CONSUMPTION_VALUE; }
        }

        public override int Position
        {
            get { return AhwColumns.CONSUMPTION_VALUE; }
        }

        public override string ExportFieldName
        {
            get { return "VBR_WERT"; }
        }

        public override string Name
        {
            get { return "ConsumptionValue"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

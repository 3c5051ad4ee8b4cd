/*
 * Describes the optional meter reading value column, placed at AhwColumns.METER_READING_VALUE and
 * exported as ABL_WERT. Its type, width and validation are inherited from
 * Decimal73ColumnDescriptionImport, the same base that ConsumptionValueColumn in the following
 * slot uses.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class MeterReadingValueColumn : Decimal73ColumnDescriptionImport
    {
        #region Public Constructors

        public MeterReadingValueColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Id and Position return one constant, so the slot changes only through AhwColumns.
        /// </summary>
        public override int Id
        {
            get { return AhwColumns.METER_READING_VALUE; }
        }

        public override int Position
        {
            get { return AhwColumns.METER_READING_VALUE; }
        }

        public override string ExportFieldName
        {
            get { return "ABL_WERT"; }
        }

        public override string Name
        {
            get { return "MeterReadingValue"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

/*
 * Describes the optional meter reading date column, placed at AhwColumns.METER_READING_DATE and
 * exported as ABL_TAG. Its type and validation are inherited from DateColumnDescriptionImport, and
 * the start and end time columns follow it in slots 16 and 17.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class MeterReadingDateColumn : DateColumnDescriptionImport
    {
        #region Public Constructors

        public MeterReadingDateColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.METER_READING_DATE; }
        }

        public override int Position
        {
            get { return AhwColumns.METER_READING_DATE; }
        }

        public override string ExportFieldName
        {
            get { return "ABL_TAG"; }
        }

        public override string Name
        {
            get { return "MeterReadingDate"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

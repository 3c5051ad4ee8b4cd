/*
 * Describes the optional end time column, placed at AhwColumns.METER_READING_END_TIME and exported
 * as ABL_END, with its behaviour inherited from TimeColumnDescriptionImport. Nothing here ties its
 * value to MeterReadingStartTimeColumn, so this class does not enforce any ordering between the
 * two times.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class MeterReadingEndTimeColumn : TimeColumnDescriptionImport
    {
        #region Public Constructors

        public MeterReadingEndTimeColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.METER_READING_END_TIME; }
        }

        public override int Position
        {
            get { return AhwColumns.METER_READING_END_TIME; }
        }

        public override string ExportFieldName
        {
            get { return "ABL_END"; }
        }

        public override string Name
        {
            get { return "MeterReadingEndTime"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

/*
 * Describes the optional start time column, placed at AhwColumns.METER_READING_START_TIME and
 * exported as ABL_BEG. It shares TimeColumnDescriptionImport with the end time column in the next
 * slot, so a change to that base class alters both fields.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class MeterReadingStartTimeColumn : TimeColumnDescriptionImport
    {
        #region Public Constructors

        public MeterReadingStartTimeColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.METER_READING_START_TIME; }
        }

        public override int Position
        {
            get { return AhwColumns.METER_READING_START_TIME; }
        }

        public override string ExportFieldName
        {
            get { return "ABL_BEG"; }
        }

        public override string Name
        {
            get { return "MeterReadingStartTime"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

/*
 * Describes the optional last meter reading column, placed at AhwColumns.LAST_METER_READING and
 * exported as ABL_VJ. It adds only its identity and header. Everything else, including type, width
 * and validation, is inherited from Decimal73ColumnDescriptionImport.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class LastMeterReadingColumn : Decimal73ColumnDescriptionImport
    {
        #region Public Constructors

        public LastMeterReadingColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.LAST_METER_READING; }
        }

        public override int Position
        {
            get { return AhwColumns.LAST_METER_READING; }
        }

        public override string ExportFieldName
        {
            get { return "ABL_VJ"; }
        }

        public override string Name
        {
            get { return "LastMeterReading"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

/*
 * Describes the optional one-character reading type field, placed at AhwColumns.METER_READING_TYPE
 * and exported as ABL_ART. It adds no check of its own on which characters are allowed. Validation
 * is whatever the fixed-string base class performs for a width of 1.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class MeterReadingTypeColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public MeterReadingTypeColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.METER_READING_TYPE; }
        }

        public override int Position
        {
            get { return AhwColumns.METER_READING_TYPE; }
        }

        public override int FieldLength
        {
            get { return 1; }
        }

        public override string ExportFieldName
        {
            get { return "ABL_ART"; }
        }

        public override string Name
        {
            get { return "MeterReadingType"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}

/*
 * Describes the optional integer device type column, placed at AhwColumns.DEVICE_TYPE and exported
 * as G_TYP. It derives from ColumnDescriptionImport and declares the Integer item type and numeric
 * description 10. Unlike the other AHW integer columns, whose width is -1, it sets a fixed width
 * of 6.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class DeviceTypeColumn : ColumnDescriptionImport
    {
        #region Public Constructors

        public DeviceTypeColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.DEVICE_TYPE; }
        }

        public override int Position
        {
            get { return AhwColumns.DEVICE_TYPE; }
        }

        public override ColumnDescription.EItemType ItemType
        {
            get { return EItemType.Integer; }
        }

        public override int FieldLength
        {
            get { return 6; }
        }

        public override string ExportFieldName
        {
            get { return "G_TYP"; }
        }

        public override string Name
        {
            get { return "DeviceType"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        public override float NumericDescription
        {
            get { return (float)10; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Checks presence before the integer format and stops at the first failure. errorType
        /// therefore reflects the check that failed, or the integer check when both pass.
        /// </summary>
        public override bool IsValid(string inputValue, out ErrorType errorType)
        {
            bool valid = CheckMandatory(inputValue, out errorType);
            if (valid)
            {
                valid = CheckInteger(inputValue, out errorType);
            }

            return valid;
        }

        #endregion Public Methods
    }
}

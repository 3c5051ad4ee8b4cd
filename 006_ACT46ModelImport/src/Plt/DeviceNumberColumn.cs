/*
 * Describes the mandatory device identifier column of the PLT layout, placed at
 * PltColumns.DEVICE_ID with the numeric description 8. Its integer handling is inherited from
 * IntegerWithNullFillColumnDescriptionImport. Its export header depends on
 * ColumnOptions.HeaderNameType.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Plt
{
    public class DeviceNumberColumn : IntegerWithNullFillColumnDescriptionImport
    {
        #region Public Constructors

        public DeviceNumberColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        { }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return PltColumns.DEVICE_ID; }
        }

        public override int Position
        {
            get { return PltColumns.DEVICE_ID; }
        }

        public override float NumericDescription
        {
            get { return (float)8; }
        }

        public override string ExportFieldName
        {
            // HeaderNameType 3 gives DeviceNumber and 1 gives Geräte ID. Any other value, for
            // example 0 or 2, keeps GeraeteIdentifikation.
            get {
                string name = "GeraeteIdentifikation";
                if (ColumnOptions.HeaderNameType == 3)
                {
                    name = "DeviceNumber";
                }
                else if (ColumnOptions.HeaderNameType == 1)
                {
                    name = "Geräte ID";
                }
                return name;
            }
        }

        /// <summary>
        /// Name stays DeviceId whatever header is chosen.
        /// </summary>
        public override string Name
        {
            get { return "DeviceId"; }
        }

        public override bool IsMandatory
        {
            get { return true; }
        }

        #endregion Public Properties
    }
}

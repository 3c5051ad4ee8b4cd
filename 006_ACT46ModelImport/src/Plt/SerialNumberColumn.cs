/*
 * Describes the mandatory serial number column of the PLT layout at PltColumns.SERIAL_NUMBER. It
 * is built on IntegerWithNullFillColumnDescriptionImport like the device identifier column, but
 * also sets FieldLength to 8 alongside the numeric description 8.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Plt
{
    public class SerialNumberColumn : IntegerWithNullFillColumnDescriptionImport
    {
        #region Public Constructors

        public SerialNumberColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        { }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return PltColumns.SERIAL_NUMBER; }
        }

        public override int Position
        {
            get { return PltColumns.SERIAL_NUMBER; }
        }

        public override int FieldLength
        {
            get { return 8; }
        }

        public override float NumericDescription
        {
            get { return (float)8; }
        }

        public override string ExportFieldName
        {
            // HeaderNameType 3 yields SerialNumber and 1 yields Fabrikations-Nr.; any other value
            // keeps FabrikationsNummer.
            get {
                string name = "FabrikationsNummer";
                if (ColumnOptions.HeaderNameType == 3)
                {
                    name = "SerialNumber";
                }
                else if (ColumnOptions.HeaderNameType == 1)
                {
                    name = "Fabrikations-Nr.";
                }
                return name;
            }
        }

        /// <summary>
        /// Name matches the header used for value 3, unlike the device identifier column, whose
        /// Name is DeviceId.
        /// </summary>
        public override string Name
        {
            get { return "SerialNumber"; }
        }

        public override bool IsMandatory
        {
            get { return true; }
        }

        #endregion Public Properties
    }
}

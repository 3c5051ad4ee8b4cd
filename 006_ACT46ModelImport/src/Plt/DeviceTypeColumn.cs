/*
 * Describes the mandatory device type column of the PLT layout at PltColumns.DEVICE_TYPE, the last
 * of its six slots. Its type and validation are inherited from
 * ByteIntegerWithNullFillColumnDescriptionImport, which SoftwareVersionColumn also uses.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Plt
{
    public class DeviceTypeColumn : ByteIntegerWithNullFillColumnDescriptionImport
    {
        #region Public Constructors

        public DeviceTypeColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        { }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return PltColumns.DEVICE_TYPE; }
        }

        public override int Position
        {
            get { return PltColumns.DEVICE_TYPE; }
        }

        public override string ExportFieldName
        {
            // With HeaderNameType 3 the header is DeviceSubType and with 1 it is Gerätetyp. Every
            // other value falls back to GeraeteTyp.
            get {
                string name = "GeraeteTyp";
                if (ColumnOptions.HeaderNameType == 3)
                {
                    name = "DeviceSubType";
                }
                else if (ColumnOptions.HeaderNameType == 1)
                {
                    name = "Gerätetyp";
                }
                return name;
            }
        }

        public override string Name
        {
            get { return "DeviceType"; }
        }

        public override bool IsMandatory
        {
            get { return true; }
        }

        #endregion Public Properties
    }
}

/*
 * Defines the mandatory Manufacturer column, a fixed-length string column with FieldLength 6 at Id
 * and Position 6, with a header chosen by HeaderNameType.
 */
using CommonTools;

namespace ACT46ModelImport.Rep1
{
    public class ManufacturerColumn : FixedStringСolumnDescription
    {
        public ManufacturerColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 6;

        public override int Position => 6;

        public override int FieldLength => 6;

        /// <summary>
        /// HeaderNameType 1 uses MultiLang entry 117 and 2 a fixed code. Other values keep the
        /// English "Manufacturer".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "Manufacturer";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(117, "Geräte Hersteller");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "KEVMHER353";
                }
                return result;
            }
        }

        public override string Name => "Manufacturer";

        public override bool IsMandatory => true;
    }
}

/*
 * Defines the mandatory DeviceId integer column for the second column set. It has the same Id and
 * Position 1, header texts and NumericDescription 8 as the first set's DeviceIdColumn.
 */
namespace ACT46ModelImport.Rep2
{
    public class DeviceIdColumn : IntegerColumnDescription
    {
        public DeviceIdColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 1;

        public override int Position => 1;

        /// <summary>
        /// HeaderNameType 1 reads MultiLang entry 25 and 2 a fixed code. Any other value returns
        /// the English "DeviceId".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "DeviceId";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(25, "Geräte ID");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "KKundeNr301";
                }
                return result;
            }
        }

        public override string Name => "DeviceId";

        public override bool IsMandatory => true;

        public override float NumericDescription => 8;
    }
}

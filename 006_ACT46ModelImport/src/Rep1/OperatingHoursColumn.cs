/*
 * Defines the mandatory OperatingHours integer column at Id and Position 7 with NumericDescription
 * 8, and selects its header from HeaderNameType.
 */
namespace ACT46ModelImport.Rep1
{
    public class OperatingHoursColumn : IntegerColumnDescription
    {
        public OperatingHoursColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 7;

        public override int Position => 7;

        /// <summary>
        /// HeaderNameType 1 gives MultiLang entry 31 and 2 a fixed code. Every other value keeps
        /// "OperatingHours".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "OperatingHours";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(31, "Betriebsstunden");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "CBS304";
                }
                return result;
            }
        }

        public override string Name => "OperatingHours";

        public override bool IsMandatory => true;

        public override float NumericDescription => 8;
    }
}

/*
 * Defines the mandatory Medium integer column at Id and Position 14 with NumericDescription 3, and
 * picks its header from HeaderNameType.
 */
namespace ACT46ModelImport.Rep2
{
    public class MediumColumn : IntegerColumnDescription
    {
        public MediumColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 14;

        public override int Position => 14;

        /// <summary>
        /// HeaderNameType 1 uses MultiLang entry 46 and 2 a fixed code. Every other value keeps
        /// "Medium".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "Medium";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(46, "Medium");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "KMed187";
                }
                return result;
            }
        }

        public override string Name => "Medium";

        public override bool IsMandatory => true;

        public override float NumericDescription => 3;
    }
}

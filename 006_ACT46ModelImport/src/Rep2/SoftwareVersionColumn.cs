/*
 * Defines the mandatory SoftwareVersion integer column for the second column set. It has the same
 * Id and Position 3, header texts and NumericDescription 8 as in the first set.
 */
namespace ACT46ModelImport.Rep2
{
    public class SoftwareVersionColumn : IntegerColumnDescription
    {
        public SoftwareVersionColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 3;

        public override int Position => 3;

        /// <summary>
        /// Type 1 reads MultiLang entry 27 and type 2 a fixed code. Any other value returns
        /// "SoftwareVersion".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "SoftwareVersion";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(27, "Softwareversion");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "KSWInd352";
                }
                return result;
            }
        }

        public override string Name => "SoftwareVersion";

        public override bool IsMandatory => true;

        public override float NumericDescription => 8;
    }
}

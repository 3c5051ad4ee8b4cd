/*
 * Defines the mandatory FabricationNo integer column at Id and Position 2 with NumericDescription
 * 8, and picks its export header from HeaderNameType.
 */
namespace ACT46ModelImport.Rep1
{
    public class FabricationNoColumn : IntegerColumnDescription
    {
        public FabricationNoColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 2;

        public override int Position => 2;

        /// <summary>
        /// Type 1 reads MultiLang entry 26 and type 2 a fixed code. Every other value keeps
        /// "FabricationNo".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "FabricationNo";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(26, "Fabrikationsnr.");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "KFabNr354";
                }
                return result;
            }
        }

        public override string Name => "FabricationNo";

        public override bool IsMandatory => true;

        public override float NumericDescription => 8;
    }
}

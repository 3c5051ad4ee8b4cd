/*
 * Defines the mandatory CumValueTariff1 meter-value column at Id and Position 15. Its header
 * depends on HeaderNameType.
 */
namespace ACT46ModelImport.Rep2
{
    public class CumValueTariff1Column : MeterValuelColumnDescription
    {
        public CumValueTariff1Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 15;

        public override int Position => 15;

        /// <summary>
        /// Type 1 uses MultiLang entry 53 and type 2 a fixed code. Any other value returns
        /// "CumValueTariff1".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "CumValueTariff1";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(53, "Kumul. Wert Tarif1");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "CVxTar1Val193";
                }
                return result;
            }
        }

        public override string Name => "CumValueTariff1";

        public override bool IsMandatory => true;
    }
}

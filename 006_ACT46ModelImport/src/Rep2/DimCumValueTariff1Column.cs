/*
 * Defines the mandatory DimCumValueTariff1 string column at Id and Position 39, added right after
 * the CumValueTariff1 value column.
 */
namespace ACT46ModelImport.Rep2
{
    public class DimCumValueTariff1Column : StringСolumnDescription
    {
        public DimCumValueTariff1Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 39;

        public override int Position => 39;

        /// <summary>
        /// HeaderNameType 1 gives MultiLang entry 54 and 2 a fixed code. Any other value keeps the
        /// English "DimCumValueTariff1".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "DimCumValueTariff1";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(54, "Dim. kumul. Wert Tarif1");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "CVxTar1Dim193";
                }
                return result;
            }
        }

        public override string Name => "DimCumValueTariff1";

        public override bool IsMandatory => true;
    }
}

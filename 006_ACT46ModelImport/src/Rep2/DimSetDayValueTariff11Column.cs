/*
 * Defines the mandatory string column named "DimSetDayValueTariff1" at Id and Position 41, the
 * last column added to the second column set.
 */
namespace ACT46ModelImport.Rep2
{
    public class DimSetDayValueTariff11Column : StringСolumnDescription
    {
        public DimSetDayValueTariff11Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 41;

        public override int Position => 41;

        /// <summary>
        /// HeaderNameType 1 reads MultiLang entry 56 and 2 a fixed code. Other values keep
        /// "DimSetDayValueTariff1", which differs from the class name.
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "DimSetDayValueTariff1";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(56, "Dim. Stichtagswert Tarif1");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "CVxTar1StLDim195";
                }
                return result;
            }
        }

        public override string Name => "DimSetDayValueTariff1";

        public override bool IsMandatory => true;
    }
}

/*
 * Defines the mandatory string column named "DimOfStat" at Id and Position 37, directly after the
 * last statistic value at 36.
 */
namespace ACT46ModelImport.Rep2
{
    public class DimOfStatEnergy : StringСolumnDescription
    {
        public DimOfStatEnergy(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 37;

        public override int Position => 37;

        /// <summary>
        /// HeaderNameType 1 uses MultiLang entry 52 and 2 a fixed code. Every other value keeps
        /// "DimOfStat".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "DimOfStat";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(52, "Dim. Statistik");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "CVxStatDim";
                }
                return result;
            }
        }

        public override string Name => "DimOfStat";

        public override bool IsMandatory => true;
    }
}

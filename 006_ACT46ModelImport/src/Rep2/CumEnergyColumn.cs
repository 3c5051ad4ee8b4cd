/*
 * Defines the mandatory CumEnergy meter-value column at Id and Position 10. Its dimension string
 * column, DimCumEnergy, follows at 11.
 */
namespace ACT46ModelImport.Rep2
{
    public class CumEnergyColumn : MeterValuelColumnDescription
    {
        public CumEnergyColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 10;

        public override int Position => 10;

        /// <summary>
        /// HeaderNameType 1 reads MultiLang entry 42 and 2 a fixed code. Every other value keeps
        /// the English "CumEnergy".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "CumEnergy";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(42, "Kumul. Energie");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "CVxKVal102";
                }
                return result;
            }
        }

        public override string Name => "CumEnergy";

        public override bool IsMandatory => true;
    }
}

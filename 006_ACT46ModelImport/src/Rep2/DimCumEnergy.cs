/*
 * Defines the mandatory DimCumEnergy string column at Id and Position 11, directly after the
 * CumEnergy value at 10.
 */
namespace ACT46ModelImport.Rep2
{
    public class DimCumEnergy : StringСolumnDescription
    {
        public DimCumEnergy(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 11;

        public override int Position => 11;

        /// <summary>
        /// Type 1 uses MultiLang entry 43 and type 2 a fixed code. Every other HeaderNameType keeps
        /// "DimCumEnergy".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "DimCumEnergy";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(43, "Dim. kumul. Energie");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "CVxKDim";
                }
                return result;
            }
        }

        public override string Name => "DimCumEnergy";

        public override bool IsMandatory => true;
    }
}

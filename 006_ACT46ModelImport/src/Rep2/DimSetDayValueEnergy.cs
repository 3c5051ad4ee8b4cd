/*
 * Defines the mandatory string column named "DimSetDayValue" at Id and Position 16, following
 * SetDayValue at 15.
 */
namespace ACT46ModelImport.Rep2
{
    public class DimSetDayValueEnergy : StringСolumnDescription
    {
        public DimSetDayValueEnergy(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 16;

        public override int Position => 16;

        /// <summary>
        /// Type 1 gives MultiLang entry 48 and type 2 a fixed code. Any other HeaderNameType
        /// returns the English "DimSetDayValue".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "DimSetDayValue";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(48, "Dim. Stichtagswert");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "CVxSt1Dim";
                }
                return result;
            }
        }

        public override string Name => "DimSetDayValue";

        public override bool IsMandatory => true;
    }
}

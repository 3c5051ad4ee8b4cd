/*
 * Defines the mandatory SetDayValue meter-value column at Id and Position 15. Its dimension
 * column, DimSetDayValue, follows at 16.
 */
namespace ACT46ModelImport.Rep2
{
    public class SetDayValueColumn : MeterValuelColumnDescription
    {
        public SetDayValueColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 15;

        public override int Position => 15;

        /// <summary>
        /// Type 1 uses MultiLang entry 47 and type 2 a fixed code. Every other HeaderNameType
        /// returns "SetDayValue".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "SetDayValue";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(47, "Stichtagswert");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "CVxSt1Val107";
                }
                return result;
            }
        }

        public override string Name => "SetDayValue";

        public override bool IsMandatory => true;
    }
}

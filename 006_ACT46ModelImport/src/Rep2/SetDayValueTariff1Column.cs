/*
 * Defines the mandatory SetDayValueTariff1 meter-value column at Id and Position 40, followed by
 * its dimension column at 41.
 */
namespace ACT46ModelImport.Rep2
{
    public class SetDayValueTariff1Column : MeterValuelColumnDescription
    {
        public SetDayValueTariff1Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 40;

        public override int Position => 40;

        /// <summary>
        /// HeaderNameType 1 gives MultiLang entry 55 and 2 a fixed code. Other values keep the
        /// English "SetDayValueTariff1".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "SetDayValueTariff1";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(55, "Stichtagswert Tarif1");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "CVxTar1StLVal195";
                }
                return result;
            }
        }

        public override string Name => "SetDayValueTariff1";

        public override bool IsMandatory => true;
    }
}

/*
 * Defines the mandatory StatisticDate column, a DateColumnDescription at Id and Position 18,
 * placed just before the first statistic value at 19.
 */
namespace ACT46ModelImport.Rep2
{
    public class StatisticDateColumn : DateColumnDescription
    {
        public StatisticDateColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 18;

        public override int Position => 18;

        /// <summary>
        /// HeaderNameType 1 uses MultiLang entry 50 and 2 a fixed code. Every other value keeps the
        /// English "StatisticDate".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "StatisticDate";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(50, "Statistik Datum");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "ZDatSta1";
                }
                return result;
            }
        }

        public override string Name => "StatisticDate";

        public override bool IsMandatory => true;
    }
}

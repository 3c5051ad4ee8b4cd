/*
 * Defines the mandatory Time column, a TimeWithSecondsColumnDescription at Id and Position 6,
 * whose header text is chosen by HeaderNameType.
 */
namespace ACT46ModelImport.Rep1
{
    public class TimeColumn : TimeWithSecondsColumnDescription
    {
        public TimeColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 6;

        public override int Position => 6;

        /// <summary>
        /// Type 1 gives MultiLang entry 30 and type 2 a fixed code. Any other value returns "Time".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "Time";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(30, "Zeit");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "ZUhr306";
                }
                return result;
            }
        }

        public override string Name => "Time";

        public override bool IsMandatory => true;
    }
}

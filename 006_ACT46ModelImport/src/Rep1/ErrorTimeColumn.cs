/*
 * Defines the mandatory ErrorTime column at Id and Position 10, built like TimeColumn on
 * TimeWithSecondsColumnDescription.
 */
namespace ACT46ModelImport.Rep1
{
    public class ErrorTimeColumn : TimeWithSecondsColumnDescription
    {
        public ErrorTimeColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 10;

        public override int Position => 10;

        /// <summary>
        /// HeaderNameType 1 uses MultiLang entry 34 and 2 a fixed code. Any other value, for
        /// example 0, returns "ErrorTime".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "ErrorTime";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(34, "Fehler Zeit");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "ZUhrEvent";
                }
                return result;
            }
        }

        public override string Name => "ErrorTime";

        public override bool IsMandatory => true;
    }
}

/*
 * Defines the mandatory ErrorCode integer column for the second column set, at Id and Position 7
 * with NumericDescription 2.
 */
namespace ACT46ModelImport.Rep2
{
    public class ErrorCodeColumn : IntegerColumnDescription
    {
        public ErrorCodeColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 7;

        public override int Position => 7;

        /// <summary>
        /// The header texts match the first set's ErrorCodeColumn. Type 1 gives MultiLang entry 32,
        /// type 2 a fixed code, and anything else "ErrorCode".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "ErrorCode";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(32, "Fehler Code");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "SFehler350";
                }
                return result;
            }
        }

        public override string Name => "ErrorCode";

        public override bool IsMandatory => true;

        public override float NumericDescription => 2;
    }
}

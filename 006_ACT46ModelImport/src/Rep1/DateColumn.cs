/*
 * Defines the mandatory Date column, a DateColumnDescription at Id and Position 4 whose export
 * header follows the shared HeaderNameType option.
 */
namespace ACT46ModelImport.Rep1
{
    public class DateColumn : DateColumnDescription
    {
        public DateColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 4;

        public override int Position => 4;

        /// <summary>
        /// HeaderNameType 1 takes the header from MultiLang.ml.ml_string entry 28, 2 gives a fixed
        /// code, and any other value, such as 0, keeps the English "Date".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "Date";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(28, "Datum");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "ZDat305";
                }
                return result;
            }
        }

        public override string Name => "Date";

        public override bool IsMandatory => true;
    }
}

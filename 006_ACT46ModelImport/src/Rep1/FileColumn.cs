/*
 * Defines the mandatory File column, a fixed-length string column with FieldLength 17 at Id and
 * Position 0, the lowest position among these column classes.
 */
namespace ACT46ModelImport.Rep1
{
    public class FileColumn : FixedStringСolumnDescription
    {
        public FileColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 0;

        public override int Position => 0;

        public override int FieldLength => 17;

        /// <summary>
        /// Only HeaderNameType 1 changes the header, to MultiLang entry 24. Type 2 and every other
        /// value both give "File".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "File";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(24, "Datei");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "File";
                }
                return result;
            }
        }

        public override string Name => "File";

        public override bool IsMandatory => true;

    }
}

/*
 * Defines the mandatory ErrorDate column for the second column set, a DateColumnDescription at Id
 * and Position 8.
 */
namespace ACT46ModelImport.Rep2
{
    public class ErrorDateColumn : DateColumnDescription
    {
        public ErrorDateColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 8;

        public override int Position => 8;

        /// <summary>
        /// HeaderNameType 1 uses MultiLang entry 33 and 2 a fixed code. All other values keep the
        /// English "ErrorDate".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "ErrorDate";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(33, "Fehler Datum");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "ZDatEvent";
                }
                return result;
            }
        }

        public override string Name => "ErrorDate";

        public override bool IsMandatory => true;
    }
}

/*
 * Defines the mandatory SetDayDate column, a DateColumnDescription at Id and Position 17, whose
 * header depends on HeaderNameType.
 */
namespace ACT46ModelImport.Rep2
{
    public class SetDayDateColumn : DateColumnDescription
    {
        public SetDayDateColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 17;

        public override int Position => 17;

        /// <summary>
        /// HeaderNameType 1 reads MultiLang entry 49 and 2 a fixed code. Any other value keeps the
        /// English "SetDayDate".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "SetDayDate";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(49, "Stichtagsdatum");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "ZDatStL110";
                }
                return result;
            }
        }

        public override string Name => "SetDayDate";

        public override bool IsMandatory => true;
    }
}

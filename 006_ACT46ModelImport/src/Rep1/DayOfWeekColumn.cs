/*
 * Defines the mandatory DayOfWeek column, an IntegerColumnDescription at Id and Position 5 with
 * NumericDescription 1, whose header depends on HeaderNameType.
 */
using System;
namespace ACT46ModelImport.Rep1
{
    public class DayOfWeekColumn : IntegerColumnDescription
    {
        public DayOfWeekColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 5;

        public override int Position => 5;

        /// <summary>
        /// Only one of the two checks can match. Type 1 uses MultiLang entry 29 and type 2 a fixed
        /// code, while every other value, 0 included, leaves "DayOfWeek".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "DayOfWeek";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(29, "Wochentag");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "ZWt306";
                }
                return result;
            }
        }

        public override string Name => "DayOfWeek";

        public override bool IsMandatory => true;

        public override float NumericDescription => 1;
    }
}

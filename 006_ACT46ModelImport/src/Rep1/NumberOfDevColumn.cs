/*
 * Defines the mandatory NumberOfDev integer column at Id and Position 11 with NumericDescription
 * 3, the last numeric column before Type at 12.
 */
namespace ACT46ModelImport.Rep1
{
    public class NumberOfDevColumn : IntegerColumnDescription
    {
        public NumberOfDevColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 11;

        public override int Position => 11;

        /// <summary>
        /// Type 1 reads MultiLang entry 35 and type 2 a fixed code. Any other HeaderNameType
        /// returns "NumberOfDev".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "NumberOfDev";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(35, "Anzahl Geräte");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "CFunkDev347";
                }
                return result;
            }
        }

        public override string Name => "NumberOfDev";

        public override bool IsMandatory => true;

        public override float NumericDescription => 3;
    }
}

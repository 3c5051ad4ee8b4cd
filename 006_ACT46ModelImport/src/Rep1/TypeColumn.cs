/*
 * Defines the mandatory Type column, a fixed-length string column with FieldLength 5 at Id and
 * Position 12, the highest position in the first column set.
 */
using System;
namespace ACT46ModelImport.Rep1
{
    public class TypeColumn : FixedStringСolumnDescription
    {
        public TypeColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 12;

        public override int Position => 12;

        public override int FieldLength => 5;

        /// <summary>
        /// Only HeaderNameType 1 alters the header, to MultiLang entry 36. Type 2 and all other
        /// values give "Type".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "Type";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(36, "Typ");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "Type";
                }
                return result;
            }
        }

        public override string Name => "Type";

        public override bool IsMandatory => true;
    }
}

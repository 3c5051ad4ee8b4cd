/*
 * Holds one column's transfer value as a string, together with a validity flag and the column
 * description it was built from. Items start with an empty value and are valid.
 */
namespace ACT46ModelImport
{
    public class TransferDataItem
    {
        /// <summary>
        /// Two string forms that stand for a value that is not defined.
        /// </summary>
        public const string NotDefinedValue1 = "";
        public const string NotDefinedValue2 = "x x x";

        protected readonly ColumnDescription columnDescription=null;
        private string itemValue="";
        private bool valid=true;


        public TransferDataItem(ColumnDescription template)
        {
            columnDescription = template;
        }

        public bool IsEqual(TransferDataItem compareObj)
        {
            // Only the values are compared, using culture-sensitive string.CompareTo; the column
            // description and validity flag are ignored.
            return (itemValue.CompareTo(compareObj.ItemValue) == 0);
        }

        public string ItemValue
        {
            get { return itemValue; }
            set { itemValue = value; }
        }

        public bool Valid
        {
            get { return valid; }
            set { valid = value; }
        }

        public ColumnDescription ColumnDescription
        {
            get { return columnDescription; }
        }
    }
}

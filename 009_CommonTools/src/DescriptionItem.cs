using System.Collections;

namespace CommonTools
{
    /// <summary>
    /// one node of a description tree (e.g. the values of a telegram): id, name, value as text,
    /// measure unit, validity and optional children
    /// </summary>
    public class DescriptionItem
    {
        public DescriptionItem(int id, string name, string value)
            : this(id, true, name, value, string.Empty)
        {
        }

        public DescriptionItem(int id, string name, byte value)
            : this(id, true, name, value.ToString(), string.Empty)
        {
        }

        public DescriptionItem(int id, string name, string value, bool valid)
            : this(id, valid, name, value, string.Empty)
        {
        }

        public DescriptionItem(int id, string name, string value, string measureUnit)
            : this(id, true, name, value, measureUnit)
        {
        }

        /// <summary>
        /// CTor for an item, that holds an object; its text is the ToExString of an IDataExchange
        /// </summary>
        public DescriptionItem(int id, string name, object item, bool valid)
            : this(id, name, item, valid, string.Empty)
        {
        }

        public DescriptionItem(int id, string name, object item, bool valid, string measureUnit)
            : this(id, valid, name, ItemToString(item), measureUnit)
        {
            this.item = item;
        }

        public DescriptionItem(int id, bool valid, string name, string value, string measureUnit)
            : this(id, valid, name, value, measureUnit, null)
        {
        }

        public DescriptionItem(int id, bool valid, string name, string value, string measureUnit, string date)
        {
            this.id = id;
            this.valid = valid;
            this.name = name;
            this.value = value;
            this.measureUnit = measureUnit;
            this.date = date;
        }

        static string ItemToString(object item)
        {
            IDataExchange dataExchange = item as IDataExchange;
            if (dataExchange != null)
            {
                return dataExchange.ToExString();
            }
            return item != null ? item.ToString() : string.Empty;
        }

        public override string ToString()
        {
            return string.Format("{0}: {1} {2}", name, value, measureUnit);
        }

        public int Id
        {
            get { return id; }
        }

        public string Name
        {
            get { return name; }
        }

        public string Value
        {
            get { return value; }
        }

        public string MeasureUnit
        {
            get { return measureUnit; }
        }

        public bool Valid
        {
            get { return valid; }
        }

        /// <summary>
        /// date, that belongs to the value, or null
        /// </summary>
        public string Date
        {
            get { return date; }
        }

        /// <summary>
        /// the object behind the value (e.g. an MbusValue), or null
        /// </summary>
        public object Item
        {
            get { return item; }
        }

        public bool Expandable { get; set; }

        public IList Children { get; set; }

        readonly int id;
        readonly string name;
        readonly string value;
        readonly string measureUnit;
        readonly bool valid;
        readonly string date;
        readonly object item;
    }
}

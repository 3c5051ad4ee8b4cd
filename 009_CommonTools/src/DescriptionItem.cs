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
        /// CTor for an item, that holds a value object; its text is the value's ToExString
        /// </summary>
        public DescriptionItem(int id, string name, IDataExchange item, bool valid)
            : this(id, name, item, valid, string.Empty)
        {
        }

        public DescriptionItem(int id, string name, IDataExchange item, bool valid, string measureUnit)
            : this(id, valid, name, item.ToExString(), measureUnit)
        {
            this.item = item;
        }

        /// <summary>
        /// CTor for a value with its date; the date is not kept, nothing reads it
        /// </summary>
        public DescriptionItem(int id, bool valid, string name, string value, string measureUnit, string date)
            : this(id, valid, name, value, measureUnit)
        {
        }

        public DescriptionItem(int id, bool valid, string name, string value, string measureUnit)
        {
            this.id = id;
            this.valid = valid;
            this.name = name;
            this.value = value;
            this.measureUnit = measureUnit;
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
        readonly object item;
    }
}

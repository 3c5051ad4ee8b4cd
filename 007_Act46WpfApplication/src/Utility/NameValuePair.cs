namespace Act46WpfApplication.Utility
{
    /// <summary>
    /// represent a name-value-pair
    /// </summary>
    /// <typeparam name="TValue"></typeparam>
    public struct NameValuePair<TValue>
    {
        private readonly string _name;
        private readonly TValue _value;

        /// <summary>
        /// Constructor for NameValuePair struct
        /// </summary>
        /// <param name="name_">the name</param>
        /// <param name="value_">the value</param>
        public NameValuePair(string name_, TValue value_)
        {
            _name = name_;
            _value = value_;
        }

        /// <summary>
        /// Get the name
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Get the value
        /// </summary>
        public TValue Value
        {
            get { return _value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public static class NameValuePair
    {
        /// <summary>
        /// Return a new NameValuePair instance
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="name_">the name</param>
        /// <param name="value_">the value</param>
        /// <returns>a name-value-pair</returns>
        public static NameValuePair<TValue> Create<TValue>(string name_, TValue value_)
        {
            return new NameValuePair<TValue>(name_, value_);
        }
    }
}

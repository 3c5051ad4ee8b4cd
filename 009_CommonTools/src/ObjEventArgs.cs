namespace CommonTools
{
    /// <summary>
    /// EventArgs object, that carries an object and an integer (e.g. data length or command)
    /// </summary>
    public class ObjEventArgs : IntEventArgs
    {
        public ObjEventArgs(int id, object data)
            : base(id)
        {
            this.data = data;
        }

        public ObjEventArgs(object data)
            : this(0, data)
        {
        }

        /// <summary>
        /// the transported object
        /// </summary>
        public object Data
        {
            get { return data; }
        }

        readonly object data;
    }
}

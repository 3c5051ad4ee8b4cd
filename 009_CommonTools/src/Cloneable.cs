namespace CommonTools
{
    /// <summary>
    /// base class for objects, that can give a (shallow) copy of themselves
    /// </summary>
    public class Cloneable
    {
        /// <summary>
        /// returns a shallow copy of this object
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}

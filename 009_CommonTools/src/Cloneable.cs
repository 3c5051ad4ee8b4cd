using System;

namespace CommonTools
{
    /// <summary>
    /// base class for objects, that can give a (shallow) copy of themselves
    /// </summary>
    public class Cloneable : ICloneable
    {
        public Cloneable()
        {
        }

        /// <summary>
        /// returns a shallow copy of this object
        /// </summary>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}

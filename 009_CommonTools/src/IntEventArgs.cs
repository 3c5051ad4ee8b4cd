using System;

namespace CommonTools
{
    /// <summary>
    /// EventArgs object, encapsulates simple integer value
    /// </summary>
    public class IntEventArgs : EventArgs
    {
        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="id"></param>
        public IntEventArgs(int id)
        {
            this.intData = id;
        }
    
        /// <summary>
        /// return integer value
        /// </summary>
        public int IntData
        {
            get { return this.intData; }
        }
    
    
        readonly int intData = 0;
    } 
}

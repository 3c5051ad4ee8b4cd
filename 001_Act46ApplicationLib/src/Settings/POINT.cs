/*
 * Value type whose two public fields XmlSerializer writes as attributes, for example X="10" Y="20"
 * on a single element.
 */
using System;
using System.Xml.Serialization;

namespace Act46ApplicationLib.Settings
{
    /// <summary>
    /// Simple struct for serialization of Point.
    /// </summary>
    [Serializable]
    public struct POINT
    {
        [XmlAttribute]
        public int X;

        [XmlAttribute]
        public int Y;
        
        /// <summary>
        /// Sets both fields; the struct's default value instead leaves each at zero.
        /// </summary>
        public POINT(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
    }
}

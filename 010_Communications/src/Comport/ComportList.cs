using System;
using System.Collections.Generic;

namespace Communications.Comport
{
    /// <summary>
    /// COM ports found by the <see cref="ComportsSearcher"/>, sorted by name
    /// </summary>
    public class ComportList : List<ComportDescription>
    {
    }

    /// <summary>
    /// One COM port found by the <see cref="ComportsSearcher"/>
    /// </summary>
    public class ComportDescription : IComparable<ComportDescription>
    {
        public ComportDescription(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public string Description { get; set; }
        public bool IsUsbPort { get; set; }
        public bool IsVirtualPort { get; set; }
        public bool IsFtdiPort { get; set; }

        public int CompareTo(ComportDescription other)
        {
            return string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}

/*
 * Abstract base for items that can be parsed from and written to an M-Bus stream, and that also
 * present themselves as a data-binding list source.
 */
using System.Collections;
using System.ComponentModel;

namespace MbusLib
{
    public abstract class MbusRWItemBase : MbusItemBase, IMbusReader, IMbusWriter, IListSource
    {
        byte[] rawData = null;

        #region Konstruktor

        public MbusRWItemBase()
        {
        }

        #endregion

        #region IMbusReader Members

        public byte[] RawData
        {
            get { return rawData; }
            // Anyone can read RawData but only subclasses can assign it; it stays null until one
            // does.
            protected set { rawData = value; }
        }

        public abstract void Parse(MbusStreamReader streamReader);

        #endregion

        #region IMbusWriter Members

        public abstract void Write(MbusStreamWriter streamWriter);

        #endregion

        #region IListSource Members

        public abstract IList GetList();

        public abstract bool ContainsListCollection
        {
            get;
        }

        #endregion
    }
}

/*
 * Abstract base for write-only items; subclasses implement Write to serialize themselves into an
 * MbusStreamWriter.
 */
namespace MbusLib
{
    public abstract class MbusWriterItemBase : MbusItemBase, IMbusWriter
    {
        #region Konstruktor

        public MbusWriterItemBase()
        {
        }

        #endregion

        #region IMbusWriter Members

        public abstract void Write(MbusStreamWriter streamWriter);

        #endregion
    }
}

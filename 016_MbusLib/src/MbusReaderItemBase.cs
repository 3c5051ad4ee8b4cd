/*
 * Abstract base for read-only items: subclasses implement Parse and expose raw bytes, for which
 * MbusDataInformationBlock returns null.
 */
namespace MbusLib
{
    public abstract class MbusReaderItemBase : MbusItemBase, IMbusReader
    {

        #region Konstruktor

        public MbusReaderItemBase()
        {
        }

        #endregion

        #region IMbusReader Members

        public abstract void Parse(MbusStreamReader streamReader);

        public abstract byte[] RawData
        {
            get;
        }
        #endregion

    }
}

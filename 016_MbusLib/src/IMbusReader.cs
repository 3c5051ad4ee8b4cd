/*
 * Contract for objects filled from an MbusStreamReader that expose data as bytes.
 */
namespace MbusLib
{
    public interface IMbusReader
    {
        void Parse(MbusStreamReader streamReader);
        byte[] RawData
        {
            get;
        }
    }
}

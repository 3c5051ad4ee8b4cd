/*
 * Contract for objects that serialize themselves by writing into an MbusStreamWriter.
 */
namespace MbusLib
{
    public interface IMbusWriter
    {
        void Write(MbusStreamWriter streamWriter);
    }
}

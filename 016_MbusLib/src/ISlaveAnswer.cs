/*
 * Read-only view of a slave answer: its Acd and Dfc flags and one-byte address.
 */
namespace MbusLib
{
    internal interface ISlaveAnswer
    {
        bool Acd
        {
            get;
        }
        bool Dfc
        {
            get;
        }
        byte Address
        {
            get;
        }
    }
}

/*
 * Carries what the master sends to one slave: the target address, the FCB flag and a byte stream.
 * MbusProtocolAsync.Send reads the address and FCB from it when it builds the outgoing item.
 */
using System.IO;
namespace MBusInteractionLib
{
    public class MbusDataMasterSlave
    {
        private readonly byte address;
        private readonly bool fcb;
        private readonly MemoryStream dataStream = null;

        public MbusDataMasterSlave(byte address, bool fcb)
        {
            this.address = address;
            this.fcb = fcb;
            dataStream = new MemoryStream();
        }

        /// <summary>
        /// Keeps the caller's stream instead of creating a new one.
        /// </summary>
        public MbusDataMasterSlave(byte address, bool fcb, MemoryStream dataStream)
        {
            this.address = address;
            this.fcb = fcb;
            this.dataStream = dataStream;
        }


        public bool FCB
        {
            get { return fcb; }
        }

        public byte Address
        {
            get { return address; }
        }

        public MemoryStream DataStream
        {
            get { return (dataStream); }
        }

    }
}

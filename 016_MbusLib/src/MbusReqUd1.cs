/*
 * Builds a short request to one address with start byte 0x10 and C field 0x5A, or 0x7A when the
 * frame-count bit 0x20 is requested. ItemId stays 0x5A either way.
 */
namespace MbusLib
{
    public class MbusReqUd1 : MbusShortFrame
    {
        public MbusReqUd1(byte address)
        {
            this.Init(address, false);
        }

        public MbusReqUd1(byte address, bool frameCountBitValid)
        {
            this.Init(address, frameCountBitValid);
        }

        void Init(byte address, bool frameCountBitValid)
        {
            this.StartId = 0x10;
            this.AField = address;
            byte CField = 0x5A;
            if (frameCountBitValid)
                CField |= 0x20;
            this.CField = CField;
        }

        public override int ItemId
        {
            get
            {
                return 0x5A;
            }
        }
    }
}

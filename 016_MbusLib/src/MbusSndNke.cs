/*
 * Builds a short request with start byte 0x10, the target address and C field 0x40. The only
 * public constructor passes false, so the frame-count bit 0x20 is never set.
 */
namespace MbusLib
{
    public class MbusSndNke : MbusShortFrame
    {
        public MbusSndNke(byte address)
        {
            this.Init(address, false);
        }

        void Init(byte address, bool frameCountBitValid)
        {
            this.StartId = 0x10;
            this.AField = address;
            byte CField = 0x40;
            if (frameCountBitValid)
                CField |= 0x20;
            this.CField = CField;
        }

        public override int ItemId
        {
            get
            {
                return 0x40;
            }
        }
    }
}

/*
 * Control frame carrying the address, C field 0x53 (0x73 with the frame-count bit) and CI field
 * 0x50. The baud-rate values are public constants for callers.
 */
namespace MbusLib
{
    public class MbusSndUdApr : MbusControlFrame
    {
        public const int SND_UD_APR = 0x53;

        public const int BAUDRATE0300 = 0xB8;
        public const int BAUDRATE2400 = 0xBB;
        public const int BAUDRATE9600 = 0xBD;


        public MbusSndUdApr(byte address, bool frameCountBitValid)
        {
            this.Init(address, 0x50, frameCountBitValid);
        }

        void Init(byte address, byte type, bool frameCountBitValid)
        {
            this.AField = address;
            byte CField = SND_UD_APR;// 0x53
            if (frameCountBitValid)
                CField |= 0x20;
            this.CField = CField;
            this.CiField = type;
        }
    }
}

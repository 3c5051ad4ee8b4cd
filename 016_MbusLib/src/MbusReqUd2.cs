/*
 * Builds a REQ_UD2 short frame for one address, setting the start byte, the A field from address
 * and the C field, with bit 0x20 OR-ed in when frameCountBitValid is true.
 */
namespace MbusLib {
    public class MbusReqUd2 : MbusShortFrame {
        public MbusReqUd2(byte address) : base() {
            Init(address, false);
        }

        public MbusReqUd2(byte address, bool frameCountBitValid) : base() {
            Init(address, frameCountBitValid);
        }

        private void Init(byte address, bool frameCountBitValid) {
            StartId = 0x10;
            AField = (byte)address;
            byte cField = MBUS_REQ_UD2;
            if (frameCountBitValid) {
                // Example: with the flag true the C field is MBUS_REQ_UD2 | 0x20; the
                // one-argument constructor leaves MBUS_REQ_UD2 as it is.
                cField |= 0x20;
            }
            CField = cField;
        }

        public override int ItemId {
            get { return MBUS_REQ_UD2; }
        }
    }
}

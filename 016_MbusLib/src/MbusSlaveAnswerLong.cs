/*
 * Long frame for slave answers that sets the A and C fields. The C field gets bit 32 ORed in for
 * access demand and bit 16 for data-flow control, and Acd and Dfc read those bits back. The
 * two-argument constructor stores the given C field unchanged.
 */
namespace MbusLib
{
    public class MbusSlaveAnswerLong : MbusLongFrame, ISlaveAnswer
    {
        const byte ACD_BIT = 32;
        const byte DFC_BIT = 16;

        public MbusSlaveAnswerLong(byte address, byte cField)
        {
            this.AField = address;
            this.CField = cField;
        }

        public MbusSlaveAnswerLong(byte address, byte cValue, bool accessDemand, bool dataFlowControl)
        {
            this.Init(address, cValue, accessDemand, dataFlowControl);
        }

        /// <summary>
        /// Example: base 0x08 with both flags gives 0x38. Only OR is applied, so a flag already
        /// present in cValue stays set even when its argument is false.
        /// </summary>
        public static byte ConvertCvalue(byte cValue, bool accessDemand, bool dataFlowControl)
        {
            if (accessDemand)
                cValue |= ACD_BIT;

            if (dataFlowControl)
                cValue |= DFC_BIT;

            return cValue;
        }

        protected void Init(byte address, byte cValue, bool accessDemand, bool dataFlowControl)
        {
            this.AField = address;
            this.CField = ConvertCvalue(cValue, accessDemand, dataFlowControl);
        }

        public bool Acd
        {
            get
            {
                return ((this.CField & ACD_BIT) > 0);
            }
        }

        public bool Dfc
        {
            get
            {
                return ((this.CField & DFC_BIT) > 0);
            }
        }

        public byte Address
        {
            get
            {
                return this.AField;
            }
        }
    }
}

/*
 * Short-frame counterpart of the long slave answer. Both constructors set start byte 0x10 and the
 * address. The four-argument constructor ORs access-demand bit 32 and data-flow-control bit 16
 * into the base C field, and Acd and Dfc test those bits.
 */
namespace MbusLib
{
    public class MbusSlaveAnswerShort : MbusShortFrame, ISlaveAnswer
    {
        const byte ACD_BIT = 32;
        const byte DFC_BIT = 16;

        public MbusSlaveAnswerShort(byte address, byte cField)
        {
            this.StartId = 0x10;
            this.AField = address;
            this.CField = cField;
        }

        public MbusSlaveAnswerShort(byte address, byte cValue, bool accessDemand, bool dataFlowControl)
        {
            Init(address, cValue, accessDemand, dataFlowControl);
        }

        /// <summary>
        /// Example: CNF_NACK base 1 with access demand gives 0x21. Only OR is applied, so flag bits
        /// already in cValue cannot be cleared here.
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
            this.StartId = 0x10;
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

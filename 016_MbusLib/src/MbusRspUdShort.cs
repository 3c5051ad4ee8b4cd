/*
 * Short slave answer with base C field 0x71 and no flag bits. SlaveCommand returns the whole C
 * field instead of the masked value the base class gives.
 */
namespace MbusLib
{
    public class MbusRspUdShort : MbusSlaveAnswerShort
    {
        public MbusRspUdShort(byte address)
            : base(address, 0x71, false, false)
        {
        }

        public override int ItemId
        {
            get
            {
                return 0x71;
            }
        }

        public override byte SlaveCommand
        {
            get {
                return CField;
                    }
        }
    }
}

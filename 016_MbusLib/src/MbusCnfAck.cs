/*
 * Short slave answer that passes the value 0 to its base; the two constructors differ only in
 * whether the two flags are given or left false.
 */
namespace MbusLib
{
    public class MbusCnfAck : MbusSlaveAnswerShort
    {
        public MbusCnfAck(byte address)
            : base(address, 0, false, false)
        {
        }

        public MbusCnfAck(byte address, bool accessDemand, bool dataFlowControl)
            : base(address, 0, accessDemand, dataFlowControl)
        {
        }

        public override int ItemId
        {
            get
            {
                // Same 0 that both constructors pass to the base.
                return 0;
            }
        }
    }
}

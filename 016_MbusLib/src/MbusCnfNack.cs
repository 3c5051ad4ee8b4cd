/*
 * Short slave answer that passes the value 1 to its base; the two constructors differ only in
 * whether the two flags are given or left false.
 */
namespace MbusLib
{
    public class MbusCnfNack : MbusSlaveAnswerShort
    {
        public MbusCnfNack(byte address)
            : base(address, 1, false, false)
        {
        }

        public MbusCnfNack(byte address, bool accessDemand, bool dataFlowControl)
            : base(address, 1, accessDemand, dataFlowControl)
        {
        }

        public override int ItemId
        {
            get
            {
                // Same 1 that both constructors pass to the base.
                return 1;
            }
        }
    }
}

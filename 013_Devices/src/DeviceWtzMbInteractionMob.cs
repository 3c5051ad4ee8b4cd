/*
 * Runs one exchange with the meter: SndNke, then SndUdApr, then ReqUd2. Each step runs only if the
 * previous one ended with DefDataOk, and each step retries its frame up to three times. The last
 * condition reached is mapped to the return code.
 */
using CommonTools;
using MBusInteractionLib;
using Communications.Common;
using StateMaschine;

namespace Devices
{
    public class DeviceWtzMbInteractionMob : DeviceWtzMbInteractionMbus
    {
        public DeviceWtzMbInteractionMob(MbusStateData stateData, ProtocolAsyncBase protocol)
            : base(stateData, protocol) { }

        /// <summary>
        /// Handle interaction with device.
        /// </summary>
        /// <returns></returns>
        public override int Run()
        {
            // Stays -1 for any final condition other than DefDataOk (0) or DefDataNotOk (1).
            var retVal = -1;
            Condition retCond = null;

            #region Run new order
            retCond = SndNke();
            if (retCond == MbusCondition.DefDataOk)
            {
                retCond = SndUdApr();
                if (retCond == MbusCondition.DefDataOk)
                {
                    retCond = ReqUd2();
                }
            }

            // Return Value
            if (retCond == MbusCondition.DefDataOk)
            {
                retVal = 0;
            }
            else if (retCond == MbusCondition.DefDataNotOk)
            {
                retVal = 1;
            }

            #endregion

            return retVal;
        }
    }
}

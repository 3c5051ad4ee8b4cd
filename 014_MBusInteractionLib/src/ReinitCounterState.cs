using System;
using Communications.Common;
using StateMaschine;

namespace MBusInteractionLib
{
    /// <summary>
    /// Reinit counter state implement a counter and checks against the value
    /// If the counter value is lower, is branched via 'IF' to the THEN condition where
    /// the interaction is repeated
    /// In case of the value is higher - the inaction will be interrupted - ELSE condition
    /// </summary>
    public class ReinitCounterState : MbusIfState
    {

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="protocol">reference to the protocol</param>
        public ReinitCounterState(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base((int)MbusStateId.CheckReinitCounter, protocol, stateData)
        {
        }

        /// <summary>
        /// no live state - the intention is to contains the state machine only !
        /// </summary>
        /// <param name="condition">-</param>
        public override void OnDoState(Condition condition)
        {
            if (stateData != null)
                stateData.IncReInitCounter();
        }

        /// <summary>
        /// checks the reinit allowing
        /// </summary>
        /// <returns>true if reinit allowed</returns>
        public override bool IfExpression()
        {
            bool ret = false;
            if (stateData != null)
                ret = stateData.IsReInitAllowed;
            return ret;
        }

        public override string ToString()
        {
            string strRet = "Check ReInit Counter, value";
            if (stateData != null)
                strRet += String.Format(" {0} ", stateData.ReInitCounter);
            return strRet + base.ToString();
        }

    }
}

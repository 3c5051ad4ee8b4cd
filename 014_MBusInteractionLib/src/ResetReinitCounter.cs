using System;
using Communications.Common;
using StateMaschine;

namespace MBusInteractionLib
{
    /// <summary>
    /// Resets the reinit counter
    /// </summary>
    public class ResetReinitCounterState : MbusState
    {

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="protocol">reference to the protocol</param>
        public ResetReinitCounterState(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base((int)MbusStateId.ResetReinitCounter, protocol, stateData)
        {
        }

        /// <summary>
        /// no live state - the intention is to contains the state machine only !
        /// </summary>
        /// <param name="condition">-</param>
        public override void OnDoState(Condition condition)
        {
            if (stateData != null)
                stateData.ResetReInitCounter();
        }

        public override string ToString()
        {
            return "Reset Reinit Counter " + base.ToString();
        }

    }

    /// <summary>
    /// Resets the FCB bit 
    /// </summary>
    class ResetFcbState : MbusState
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="protocol">reference to the protocol</param>
        public ResetFcbState(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base((int)MbusStateId.ResetFcbBit, protocol, stateData)
        {
        }
        /// <summary>
        /// no live state - the intention is to contains the state machine only !
        /// </summary>
        /// <param name="condition">-</param>
        public override void OnDoState(Condition condition)
        {
            if (stateData != null)
                stateData.ResetFcb();
        }

        public override string ToString()
        {
            return "Reset FCB Bit " + base.ToString();
        }
    }

    /// <summary>
    /// checks DFC (data flow control) bit 
    /// </summary>
    public class DfcBitCheckState : MbusState
    {
        /// <summary>
        /// if DFC bit is set - wait DFC_DELAY time
        /// </summary>
        public const int DFC_DELAY = 500;
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="protocol">reference to the protocol</param>
        public DfcBitCheckState(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base((int)MbusStateId.DfcBitCheck, protocol, stateData)
        {
        }
        /// <summary>
        /// no live state - the intention is to contains the state machine only !
        /// </summary>
        /// <param name="condition">-</param>
        public override void OnDoState(Condition condition)
        {
            if (stateData != null)
            {
                if (stateData.Dfc)
                {
                    System.Threading.Thread.Sleep(DFC_DELAY);
                }
            }
        }

        public override string ToString()
        {
            return "Dfc bit Check " + base.ToString();
        }
    }

    /// <summary>
    /// Simple sleep state
    /// </summary>
    public class DelayState : MbusState
    {
        int delay;
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="protocol">reference to the protocol</param>
        public DelayState(ProtocolAsyncBase protocol, MbusStateData stateData,int delay)
            : base((int)MbusStateId.Delay, protocol, stateData)
        {
            this.delay = delay;
        }
        /// <summary>
        /// sleeps for the given delay
        /// </summary>
        /// <param name="condition">-</param>
        public override void OnDoState(Condition condition)
        {
            System.Threading.Thread.Sleep(delay);
        }

        public override string ToString()
        {
            return "Delay " + base.ToString();
        }
    }

    /// <summary>
    /// checks ACD (alarm control bit) bit 
    /// </summary>
    public class AcdBitCheckState : MbusIfState
    {

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="protocol">reference to the protocol</param>
        public AcdBitCheckState(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base((int)MbusStateId.AcdBitCheck, protocol, stateData)
        {
        }
        /// <summary>
        /// checks the ACD bit
        /// </summary>
        /// <returns>true if the ACD bit is set</returns>
        public override bool IfExpression()
        {
            bool ret = false;
            if (stateData != null)
                ret = stateData.Acd;
            return ret;
        }

        public override string ToString()
        {
            string strRet = "ACD Bit checker";
            if(stateData != null)
                strRet += String.Format(" {0} ", stateData.Acd);
            return strRet + base.ToString();
        }
    }
}

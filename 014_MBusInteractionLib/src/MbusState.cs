/*
 * Base class for the states of this library. It holds the protocol and the shared MbusStateData
 * and ties the state lifecycle to them. Entering a state clears the protocol's cancellation, sets
 * the target address to broadcast and records the state id. A timeout asks the protocol to break
 * its asynchronous operation.
 */
using Communications.Common;
using StateMaschine;

namespace MBusInteractionLib
{
    /// <summary>
    /// 
    /// </summary>
    public class MbusState : State
    {
        /// <summary>
        /// Numeric state ids. The constructors shown pass literals equal to these, for example 101
        /// for SendReqUd1State and 120 for FcbInverseState.
        /// </summary>
        public const int SEND_REQ_UD1_STATE = 101;
        public const int SEND_REQ_UD2_STATE = 102;
        public const int SEND_SND_UD_STATE = 103;
        public const int SEND_SND_NKE_STATE = 104;
        public const int SND_NKE_SUPER_STATE = 110;
        public const int REQ_UD1_SUPER_STATE = 111;
        public const int SND_UD_SUPER_STATE = 112;
        public const int REQ_UD2_SUPER_STATE = 113;
        public const int INIT_SUPER_STATE = 114;
        public const int RECEIVER_SUPER_STATE = 115;
        public const int REINIT_SUPER_STATE = 116;

        public const int FCB_INVERSE_STATE = 120;
        public const int REINIT_COUNTER_STATE = 121;
        public const int RESET_REINIT_COUNTER_STATE = 122;
        public const int DFC_BIT_CHECK_STATE = 123;
        public const int ACD_BIT_CHECK_STATE = 124;
        public const int RESET_FCB_BIT_STATE = 125;
        public const int DELAY_STATE = 126;

        public const int USER_STATE_BEGIN = 150;


        /// <summary>
        /// Both are shared by reference among the states of one sub-machine. The protected
        /// constructor leaves them null, which the overrides in this class check for.
        /// </summary>
        protected readonly ProtocolAsyncBase protocol;
        protected readonly MbusStateData stateData;

        #region +++ Constructor +++

        /// <summary>
        /// Ez kell az unit tesztek miatt
        /// </summary>
        protected MbusState()
        {
        }
        public MbusState(int id, ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(id)
        {
            this.protocol = protocol;
            this.stateData = stateData;
        }
        #endregion +++ Constructor +++

        #region +++ Methods +++

        public override void ClearCancellationState()
        {
            base.ClearCancellationState();
            if (this.protocol != null)
            {
               this.protocol.ClearCancellationState();
            }
        }

        public override void OnEnterState(Condition condion)
        {
            // The send states shown call this first, so the frame they build afterwards uses the
            // broadcast address 254, even if an earlier reply set Address to a slave's address.
            base.OnEnterState(condion);
            if (this.protocol != null)
                this.protocol.ClearCancellationState(); // left set by the timeout of a previous state (OnTimeOut)
            if (stateData != null)
            {
                stateData.SetBroadcastAddress();
                stateData.AddStateId(this.Id); // for debugging purpose
            }
        }

        public override void OnTimeOut()
        {
            // Base timeout handling runs before the protocol is asked to break its asynchronous
            // operation.
            base.OnTimeOut();
            if (this.protocol != null)
            {
                this.protocol.BreakAsync();
            }
        }

        #endregion +++ Methods +++
    }
}

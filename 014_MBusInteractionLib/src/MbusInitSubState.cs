/*
 * Runs a fixed start-up sequence against a slave as a nested state machine: SndNke, then SndUd
 * with command 80, then ReqUd2. Each step moves on only when it ends with MbusCondition.DefDataOk.
 * A DefDataNotOk from any step leads to one shared synchronisation state whose exit condition is
 * DefaultExitCondition(1), while success reaches the end state, whose exit condition is
 * DefaultExitCondition(0). Data, OK-data and error events of the child states and the inner
 * machine are re-raised through this object's events, and OnExitState turns the inner machine's
 * exit code into this state's exit condition.
 */
using System;
using Communications.Common;
using StateMaschine;
using CommonTools;

namespace MBusInteractionLib
{
    public class MbusInitSubState : MbusSuperState
    {
        #region Events
        public event EventHandler<EventArgs> OnOkDataReceived;
        #endregion

        #region Constructor
        protected MbusInitSubState()
        {
        }

        /// <summary>
        /// Passes 114 to the base constructor; the protocol and state data given here are shared by
        /// every child state that Init creates.
        /// </summary>
        public MbusInitSubState(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(114, protocol, stateData)
        {
        }
        #endregion

        private void SendSndNkeOnDataReceived(object sender, ObjEventArgs e)
        {
            InvokeOnDataReceived(e);
        }

        private void SendSndUdAprOnDataReceived(object sender, ObjEventArgs e)
        {
            InvokeOnDataReceived(e);
        }

        private void SendReqUd2OnDataReceived(object sender, ObjEventArgs e)
        {
            InvokeOnDataReceived(e);
        }

        /// <summary>
        /// Only the OK-data event of the ReqUd2 step is re-raised as OnOkDataReceived; the other
        /// two steps forward raw data only.
        /// </summary>
        private void SendReqUd2OnOkDataReceived(object sender, EventArgs e)
        {
            InvokeOnOkDataReceived(e);
        }

        #region Events invoking
        private void InvokeOnOkDataReceived(EventArgs e)
        {
            EventHandler<EventArgs> evnt = OnOkDataReceived;
            if (evnt != null)
                evnt(this, e);
        }
        #endregion

        #region Override methods
        /// <summary>
        /// The child graph is built only while startState is null, so repeated calls reuse the same
        /// states and their handler subscriptions. A fresh StateMachine is still created on every
        /// call and gets its own OnError and OnFinished handlers.
        /// </summary>
        public override void Init()
        {
            base.Init();
            if (startState == null)
            {
                Condition okCondition = new DefaultExitCondition(0);
                Condition notOkCondition = new DefaultExitCondition(1);

                MbusSndNkeState mbusSndNke = new MbusSndNkeState(protocol, stateData);
                MbusSndUdState mbusSndUdApl = new MbusSndUdState(protocol, stateData, 80);
                MbusReqUd2State mbusReqUd2 = new MbusReqUd2State(protocol, stateData);

                // One not-OK exit state is shared by all three steps, so the exit alone does not
                // tell which step failed.
                State breakStateNotOk = new SynchronizationState();
                breakStateNotOk.ExitCondition = notOkCondition;

                State breakStateOk2 = new SynchronizationState();
                breakStateOk2.ExitCondition = okCondition;

                mbusSndNke.AddTransition(MbusCondition.DefDataOk, mbusSndUdApl);
                mbusSndNke.AddTransition(MbusCondition.DefDataNotOk, breakStateNotOk);
                mbusSndNke.OnDataReceived += new CommonTools.CommonHandlers.OnDataRecievedHandler(SendSndNkeOnDataReceived);
                mbusSndNke.OnError += new CommonTools.CommonHandlers.OnErrorHandler(sendSndNke_OnError);

                mbusSndUdApl.AddTransition(MbusCondition.DefDataOk, mbusReqUd2);
                mbusSndUdApl.AddTransition(MbusCondition.DefDataNotOk, breakStateNotOk);
                mbusSndUdApl.OnDataReceived += new CommonTools.CommonHandlers.OnDataRecievedHandler(SendSndUdAprOnDataReceived);
                mbusSndUdApl.OnError += new CommonTools.CommonHandlers.OnErrorHandler(sendSndUdApr_OnError);

                mbusReqUd2.AddTransition(MbusCondition.DefDataOk, breakStateOk2);
                mbusReqUd2.AddTransition(MbusCondition.DefDataNotOk, breakStateNotOk);
                mbusReqUd2.OnDataReceived += new CommonTools.CommonHandlers.OnDataRecievedHandler(SendReqUd2OnDataReceived);
                mbusReqUd2.OnOkDataReceived += new EventHandler<EventArgs>(SendReqUd2OnOkDataReceived);
                mbusReqUd2.OnError += new CommonTools.CommonHandlers.OnErrorHandler(sendReqUd2_OnError);
                startState = mbusSndNke;

                // Only the success state is passed to the inner machine as its end state.
                endState = breakStateOk2;
            }
            stateMaschine = new StateMachine("MbusInitSubState", startState, endState);

            stateMaschine.TraceStates();

            stateMaschine.OnError += new CommonTools.CommonHandlers.OnErrorHandler(stateMaschine_OnError);
            stateMaschine.OnFinished += new EventHandler<IntEventArgs>(stateMaschine_OnFinished);
        }

        private void stateMaschine_OnFinished(object sender, IntEventArgs e)
        {
            InvokeOnFinished(e);
        }

        private void sendReqUd2_OnError(object sender, ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }

        private void sendSndUdApr_OnError(object sender, ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }

        private void sendSndNke_OnError(object sender, ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }

        private void stateMaschine_OnError(object sender, ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }

        /// <summary>
        /// The condition argument is not used; the inner machine's exit code decides the result.
        /// ExitOk and ExitOnBreak carry over as the matching default conditions, and any other code
        /// becomes DefExitNotOk.
        /// </summary>
        public override void OnExitState(Condition condion)
        {
            switch (stateMaschine.ExitCode)
            {
                case (int)Condition.DefExitCode.ExitOk:
                    ExitCondition = Condition.DefExitOk;
                    break;
                case (int)Condition.DefExitCode.ExitOnBreak:
                    ExitCondition = Condition.DefExitOnBreak;
                    break;
                default:
                    ExitCondition = Condition.DefExitNotOk;
                    break;
            }
        }

        public override int GetTimeout()
        {
            return (0);
        }

        public override string ToString()
        {
            return ("INIT " + base.ToString());
        }
        #endregion
    }
}

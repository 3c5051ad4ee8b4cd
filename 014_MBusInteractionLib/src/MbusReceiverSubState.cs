/*
 * Runs the cyclic polling loop against a slave as a nested state machine with no end state. While
 * ReqUd1 gets no data, it is repeated after a DelayState of NO_DATA_REPEAT_DELAY. When it gets
 * data, control passes through a DfcBitCheckState into SndUd with command 592, then ReqUd2, a
 * second DfcBitCheckState and an AcdBitCheckState. The ACD check's then-outcome repeats ReqUd2,
 * and its else-outcome sends SndNke and returns to ReqUd1. Every DataNotOk answer goes to one
 * shared reinit sub-state, which resumes at ReqUd1 on success or reaches a failing synchronisation
 * state. Child events are re-raised through this object's events.
 */
using System;
using Communications.Common;
using CommonTools;
using StateMaschine;

namespace MBusInteractionLib
{
    public class MbusReceiverSubState : MbusSuperState
    {
        #region Events
        public event CommonHandlers.OnOkDataRecievedHandler OnOkDataReceived;
        public event CommonHandlers.OnStateFinishedHandler OnFinishedWithError;
        #endregion

        #region Fields
        /// <summary>
        /// Created once in Init and reused on every pass of the loop; reInit is the target of every
        /// DataNotOk transition.
        /// </summary>
        private MbusReinitState reInit = null;
        private MbusReqUd1State mbusReqUd1 = null;
        private MbusSndUdState mbusSndUdAps = null;
        private MbusReqUd2State mbusReqUd2 = null;
        private MbusSndNkeState mbusSndNke = null;

        /// <summary>
        /// Passed to the DelayState that runs between ReqUd1 retries that got no data.
        /// </summary>
        private const int NO_DATA_REPEAT_DELAY = 200;
        #endregion

        #region Constructors
        /// <summary>
        /// Passes 115 to the base constructor; the protocol and state data go to every child state.
        /// </summary>
        public MbusReceiverSubState(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(115, protocol, stateData)
        {
        }
        #endregion

        #region Events invoking
        private void InvokeOnOkDataReceived(EventArgs arg)
        {
            CommonHandlers.OnOkDataRecievedHandler evnt = OnOkDataReceived;
            if (evnt != null)
                evnt(this, arg);
        }

        private void InvokeOnFinishedWithError(IntEventArgs arg)
        {
            CommonHandlers.OnStateFinishedHandler evnt = OnFinishedWithError;
            if (evnt != null)
                evnt(this, arg);
        }
        #endregion

        #region DataReceived Event
        private void SendReqUd1OnDataReceived(object sender, ObjEventArgs e)
        {
            InvokeOnDataReceived(e);
        }

        private void SendSndUdApsOnDataReceived(object sender, ObjEventArgs e)
        {
            InvokeOnDataReceived(e);
        }

        private void SendReqUd2OnDataReceived(object sender, ObjEventArgs e)
        {
            InvokeOnDataReceived(e);
        }

        private void SendSndNkeOnDataReceived(object sender, ObjEventArgs e)
        {
            InvokeOnDataReceived(e);
        }

        private void SendReInitOnDataReceived(object sender, ObjEventArgs e)
        {
            InvokeOnDataReceived(e);
        }

        /// <summary>
        /// ReqUd2 is the only child whose OK-data event is re-raised as OnOkDataReceived.
        /// </summary>
        private void SendReqUd2OnOkDataReceived(object sender, EventArgs e)
        {
            InvokeOnOkDataReceived(e);
        }

        /// <summary>
        /// Re-raises the reinit sub-state's failure signal, which it sends when its inner machine
        /// finishes with IntData 1.
        /// </summary>
        private void reInit_OnFinishedWithError(object sender, IntEventArgs arg)
        {
            InvokeOnFinishedWithError(arg);
        }
        #endregion

        #region Override methods
        /// <summary>
        /// The graph is built only while startState is null; later calls reuse it but create a new
        /// StateMachine and attach its handlers. The machine is given a null end state, so no state
        /// in this graph is registered as its regular end.
        /// </summary>
        public override void Init()
        {
            base.Init();
            if (startState == null)
            {
                Condition normialEndCondition = new DefaultExitCondition(0);

                mbusReqUd1 = new MbusReqUd1State(protocol, stateData);
                mbusSndUdAps = new MbusSndUdState(protocol, stateData, 592);
                mbusReqUd2 = new MbusReqUd2State(protocol, stateData);
                mbusSndNke = new MbusSndNkeState(protocol, stateData);
                reInit = new MbusReinitState(protocol, stateData);
                reInit.OnFinishedWithError += new CommonHandlers.OnStateFinishedHandler(reInit_OnFinishedWithError);

                DelayState delayNoData = new DelayState(protocol, stateData, NO_DATA_REPEAT_DELAY);
                State delayNoData1 = new DfcBitCheckState(protocol, stateData);
                State delayNoData2 = new DfcBitCheckState(protocol, stateData);
                AcdBitCheckState acdBitCheck = new AcdBitCheckState(protocol, stateData);

                State reqUd1Break = new BreakState();
                State reqUd1Break2 = new BreakState();
                State sendSndUdApsBreak = new BreakState();
                State sendReqUd2Break = new BreakState();
                State sendReqUd2Break2 = new BreakState();
                State dfcBreak = new BreakState();
                State sendAcdBreak = new BreakState();

                // A condition used only to route the ACD check's then-outcome back to ReqUd2.
                Condition acdBreakCondition = new Condition(100);

                // No data from ReqUd1 goes through reqUd1Break and delayNoData back to ReqUd1, so
                // a silent slave is polled again after the delay.
                mbusReqUd1.AddTransition(MbusCondition.DefWaitData, reqUd1Break);
                mbusReqUd1.AddTransition(MbusCondition.DefDataOk, reqUd1Break2);
                mbusReqUd1.AddTransition(MbusCondition.DefDataNotOk, reInit);
                mbusReqUd1.OnDataReceived += new CommonHandlers.OnDataRecievedHandler(SendReqUd1OnDataReceived);
                mbusReqUd1.OnAnswerReceived += new CommonHandlers.OnAnswerReceived(sendReqUd1_OnAnswerReceived);
                mbusReqUd1.OnError += new CommonHandlers.OnErrorHandler(sendReqUd1_OnError);

                reqUd1Break.ExitCondition = Condition.DefGotoNextStep;
                reqUd1Break.AddExitTransition(delayNoData);

                delayNoData.ExitCondition = Condition.DefGotoNextStep;
                delayNoData.AddExitTransition(mbusReqUd1);

                // Path after ReqUd1 gets data: reqUd1Break2, DfcBitCheckState, sendSndUdApsBreak,
                // then SndUd 592.
                reqUd1Break2.ExitCondition = Condition.DefGotoNextStep;
                reqUd1Break2.AddExitTransition(delayNoData1);

                delayNoData1.ExitCondition = Condition.DefGotoNextStep;
                delayNoData1.AddExitTransition(sendSndUdApsBreak);

                sendSndUdApsBreak.ExitCondition = Condition.DefGotoNextStep;
                sendSndUdApsBreak.AddExitTransition(mbusSndUdAps);

                mbusSndUdAps.AddTransition(MbusCondition.DefDataOk, mbusReqUd2);
                mbusSndUdAps.AddTransition(MbusCondition.DefDataNotOk, reInit);
                mbusSndUdAps.OnDataReceived += new CommonHandlers.OnDataRecievedHandler(SendSndUdApsOnDataReceived);
                mbusSndUdAps.OnAnswerReceived += new CommonHandlers.OnAnswerReceived(sendSndUdAps_OnAnswerReceived);
                mbusSndUdAps.OnError += new CommonHandlers.OnErrorHandler(sendSndUdAps_OnError);

                mbusReqUd2.AddTransition(MbusCondition.DefDataOk, sendReqUd2Break);
                mbusReqUd2.AddTransition(MbusCondition.DefDataNotOk, reInit);
                mbusReqUd2.OnDataReceived += new CommonHandlers.OnDataRecievedHandler(SendReqUd2OnDataReceived);
                mbusReqUd2.OnOkDataReceived += new EventHandler<EventArgs>(SendReqUd2OnOkDataReceived);
                mbusReqUd2.OnAnswerReceived += new CommonHandlers.OnAnswerReceived(sendReqUd2_OnAnswerReceived);
                mbusReqUd2.OnError += new CommonHandlers.OnErrorHandler(sendReqUd2_OnError);

                sendReqUd2Break.ExitCondition = Condition.DefGotoNextStep;
                sendReqUd2Break.AddExitTransition(delayNoData2);

                delayNoData2.ExitCondition = Condition.DefGotoNextStep;
                delayNoData2.AddExitTransition(sendReqUd2Break2);

                sendReqUd2Break2.ExitCondition = Condition.DefGotoNextStep;
                sendReqUd2Break2.AddExitTransition(acdBitCheck);

                // A then-outcome repeats ReqUd2 directly, skipping SndNke and the return to
                // ReqUd1.
                acdBitCheck.IfThenCondition = acdBreakCondition;
                acdBitCheck.IfElseCondition = Condition.DefGotoNextStep;
                acdBitCheck.AddTransition(Condition.DefGotoNextStep, sendAcdBreak);
                acdBitCheck.AddTransition(acdBreakCondition, mbusReqUd2);

                sendAcdBreak.ExitCondition = Condition.DefGotoNextStep;
                sendAcdBreak.AddExitTransition(mbusSndNke);

                // Once SndNke gets DataOk, the loop restarts at ReqUd1 through dfcBreak; a SndNke
                // that gets DataNotOk goes to reinit like the other requests.
                mbusSndNke.AddTransition(MbusCondition.DefDataOk, dfcBreak);
                mbusSndNke.AddTransition(MbusCondition.DefDataNotOk, reInit);
                mbusSndNke.OnDataReceived += new CommonHandlers.OnDataRecievedHandler(SendSndNkeOnDataReceived);
                mbusSndNke.OnAnswerReceived += new CommonHandlers.OnAnswerReceived(sendSndNke_OnAnswerReceived);
                mbusSndNke.OnError += new CommonHandlers.OnErrorHandler(sendSndNke_OnError);

                dfcBreak.ExitCondition = Condition.DefGotoNextStep;
                dfcBreak.AddExitTransition(mbusReqUd1);

                // Exit condition 1 marks failure on the reinit path, the same value the init
                // sub-state uses for its failure exit.
                Condition reInitNOk = new DefaultExitCondition(1);

                State reInitBreakNotOk = new SynchronizationState();
                reInitBreakNotOk.ExitCondition = reInitNOk;

                // A successful reinit resumes the loop at ReqUd1; a failed one ends in
                // reInitBreakNotOk.
                reInit.AddTransition(MbusCondition.DefDataOk, mbusReqUd1);
                reInit.AddTransition(MbusCondition.DefDataNotOk, reInitBreakNotOk);
                reInit.OnDataReceived += new CommonHandlers.OnDataRecievedHandler(SendReInitOnDataReceived);
                reInit.OnError += new CommonHandlers.OnErrorHandler(reInit_OnError);

                Condition reinitOk = new DefaultExitCondition(2);

                startState = mbusReqUd1;

                endState = null;
            }
            stateMaschine = new StateMachine("MbusReceiverState", startState, endState);

            stateMaschine.TraceStates();
            stateMaschine.OnError += new CommonHandlers.OnErrorHandler(stateMaschine_OnError);
            stateMaschine.OnFinished += new EventHandler<IntEventArgs>(stateMaschine_OnFinished);

            // When cancellation is already pending during Init, both the start state and the new
            // machine are asked to break right away.
            if (CancellationPending)
            {
                startState.BreakAsync();
                stateMaschine.BreakAsync();
            }
        }

        private void stateMaschine_OnFinished(object sender, IntEventArgs e)
        {
            InvokeOnFinished(e);
        }

        private void reInit_OnError(object sender, ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }

        private void sendReqUd1_OnError(object sender, ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }

        private void sendSndUdAps_OnError(object sender, ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }

        private void sendReqUd2_OnError(object sender, ErrorEventArgs arg)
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
        /// All four request states pass their answers to the base class through DoAnswerReceived.
        /// </summary>
        private void sendSndNke_OnAnswerReceived(object sender, IntEventArgs arg)
        {
            DoAnswerReceived(arg);
        }

        private void sendReqUd2_OnAnswerReceived(object sender, IntEventArgs arg)
        {
            DoAnswerReceived(arg);
        }

        private void sendSndUdAps_OnAnswerReceived(object sender, IntEventArgs arg)
        {
            DoAnswerReceived(arg);
        }

        private void sendReqUd1_OnAnswerReceived(object sender, IntEventArgs arg)
        {
            DoAnswerReceived(arg);
        }

        /// <summary>
        /// Same mapping as the init sub-state: ExitOk and ExitOnBreak carry over, and any other
        /// exit code becomes DefExitNotOk.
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
            return ("RECEIVER " + base.ToString());
        }
        #endregion
    }
}

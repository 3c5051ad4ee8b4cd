/*
 * Tries to resynchronise a slave by sending SndNke, gated by a counter state, as a nested state
 * machine. Control runs from an initial break state into ReinitCounterState, whose then-outcome
 * sends SndNke and whose else-outcome is DefExitNotOk. SndNke's DataOk reaches a synchronisation
 * state that exits OK, and its DataNotOk reaches one that exits not OK. OnExitState reports
 * success as MbusCondition.DefDataOk, so a parent can wire this state with the same DataOk and
 * DataNotOk transitions it uses for request states.
 */
using Communications.Common;
using StateMaschine;
using CommonTools;

namespace MBusInteractionLib
{
    class MbusReinitState : MbusSuperState
    {
        #region Events
        public event CommonHandlers.OnStateFinishedHandler OnFinishedWithError;
        #endregion
        
        #region Constructor
        protected MbusReinitState()
        {
        }

        public MbusReinitState(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(116, protocol, stateData)
        {
        }        
        #endregion

        #region Events invoking
        private void InvokeOnFinishedWithError(IntEventArgs arg)
        {
            CommonHandlers.OnStateFinishedHandler evnt = OnFinishedWithError;
            if (evnt != null)
                evnt(this, arg);
        }
        #endregion
        #region DataReceived Event

        void ReInitOnDataReceived(object sender, ObjEventArgs e)
        {
            InvokeOnDataReceived(e);
        }
        #endregion
        #region Override methods
        /// <summary>
        /// Only a finish of the inner machine with IntData 1 is re-raised, as OnFinishedWithError.
        /// Other finishes and senders are dropped, and the base handler is not called.
        /// </summary>
        protected override void OnStateFinished(object sender, IntEventArgs e)
        {
            if ((sender == stateMaschine) && e.IntData == 1)
            {
                  InvokeOnFinishedWithError(e);
            }
        }

        /// <summary>
        /// Builds the graph only while startState is null and creates a new machine on every call;
        /// the end state stays null.
        /// </summary>
        public override void Init()
        {
            base.Init();
            if (startState == null)
            {
                State breakState = new BreakState();
                MbusSndNkeState singleChar = new MbusSndNkeState(protocol, stateData);
                ReinitCounterState tryCounter = new ReinitCounterState(protocol, stateData);

                State fail = new SynchronizationState();
                fail.ExitCondition = Condition.DefExitNotOk;
                State okState = new SynchronizationState();
                okState.ExitCondition = Condition.DefExitOk;

                breakState.ExitCondition = Condition.DefGotoNextStep;
                breakState.AddExitTransition(tryCounter);

                // The counter's then-outcome continues to SndNke; its else-outcome is the not-OK
                // exit condition.
                tryCounter.IfThenCondition = Condition.DefGotoNextStep;
                tryCounter.IfElseCondition = Condition.DefExitNotOk;
                tryCounter.AddTransition(Condition.DefGotoNextStep, singleChar);

                singleChar.AddTransition(MbusCondition.DefDataOk, okState);
                singleChar.AddTransition(MbusCondition.DefDataNotOk, fail);
                singleChar.OnDataReceived += new CommonHandlers.OnDataRecievedHandler(ReInitOnDataReceived);
                singleChar.OnAnswerReceived += new CommonHandlers.OnAnswerReceived(mbusReInitSubState_OnAnswerReceived);
                singleChar.ExitCondition = Condition.DefExitOk;

                startState = breakState;
                endState = null;
            }

            stateMaschine = new StateMachine("MbusReinitState", startState, endState);

            stateMaschine.TraceStates();
            stateMaschine.OnError += new CommonHandlers.OnErrorHandler(stateMaschine_OnError);
        }

        private void stateMaschine_OnError(object sender, ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }

        private void mbusReInitSubState_OnAnswerReceived(object sender, IntEventArgs arg)
        {
            DoAnswerReceived(arg);
        }

        /// <summary>
        /// Success is reported as MbusCondition.DefDataOk rather than DefExitOk, which matches the
        /// DefDataOk transition the receiver sub-state uses to resume at ReqUd1.
        /// </summary>
        public override void OnExitState(Condition condion)
        {
            switch (stateMaschine.ExitCode)
            {
                case (int)Condition.DefExitCode.ExitOk:
                    ExitCondition = MbusCondition.DefDataOk;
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
            return ("REINIT " + base.ToString());
        }
        #endregion
    }
}

/*
 * Builds and runs the REQ_UD2 sub-state machine as three chained SendReqUd2State attempts. A
 * rejected reply or timeout moves to the next attempt, and a third failure ends at a
 * synchronization state that exits with DefFalse. An accepted reply from any attempt goes to a
 * shared FcbInverseState, then through ResetReinitCounterState, which exits with DefSuccess.
 * Unlike REQ_UD1 there is no wait-reply branch. Data, accepted-data, answer and error events from
 * the inner states and the machine are re-raised on this super state.
 */
using System;
using Communications.Common;
using StateMaschine;
using CommonTools;

namespace MBusInteractionLib
{
    /// <summary>
    /// 
    /// </summary>
    internal class MbusReqUd2State : MbusSuperState
    {
        #region +++ Constructor +++
        
        /// <summary>
        /// Raised with the inner state's EventArgs whenever any attempt reports an accepted reply.
        /// The sender becomes this super state.
        /// </summary>
        public event EventHandler<EventArgs> OnOkDataReceived;


        /// <summary>
        /// Ez kell az unit tesztek miatt
        /// </summary>
        protected MbusReqUd2State()
        {
        }
        /// <summary>
        /// 
        /// </summary>
        public MbusReqUd2State(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(113, protocol, stateData)
        {
        }
        #endregion +++ Constructor +++

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void InvokeOnOkDataReceived(EventArgs e)
        {
            if (OnOkDataReceived != null)
            {
                OnOkDataReceived(this, e);
            }
        }


        #region +++ Methods +++

        private void SendReqUd2OnDataReceived(object sender, CommonTools.ObjEventArgs e)
        {
            InvokeOnDataReceived(e);
        }
        private void SendReqUd2OnOkDataReceived(object sender, EventArgs e)
        {
            InvokeOnOkDataReceived(e);
        }
        public override void Init()
        {
            // True only on the first Init, before the state graph below exists. It is passed on to
            // TraceStates.
            bool first = (startState == null);

            base.Init();

            // dies muss im Konstruktor immer erreicht werden, sonst
            // gibt es zu merkwuerdigem verhalten bei statemaschinen kopie
            if (startState == null)
            {
                State fcbInverseState = new FcbInverseState(protocol, stateData);
                // ResetReinitCounterState is reached only on the success path, after the FCB flip.
                // Failed attempts never pass through it.
                State resetReinitCounterState = new ResetReinitCounterState(protocol, stateData);

                SendReqUd2State sendReqUd2State01 = new SendReqUd2State(protocol, stateData);
                SendReqUd2State sendReqUd2State02 = new SendReqUd2State(protocol, stateData);
                SendReqUd2State sendReqUd2State03 = new SendReqUd2State(protocol, stateData);

                Condition condSToNext = new DefaultExitCondition((int)StateEvents.DefSuccess);
                Condition condFToSynch = new DefaultExitCondition((int)StateEvents.DefFalse);

                // This single synchronization state is both the failure end point and the end
                // state handed to the StateMachine. It reports DefFalse.
                State synchState01 = new SynchronizationState();
                synchState01.ExitCondition = condFToSynch;

                // Worked path: attempt 1 receives command 0x72, so SendReqUd2State raises
                // OnOkDataReceived and exits with DefDataOk. Control goes to fcbInverseState, then
                // on DefGotoNextStep to resetReinitCounterState, which exits with DefSuccess.
                sendReqUd2State01.AddTransition(MbusCondition.DefDataOk, fcbInverseState);
                sendReqUd2State01.AddTransition(MbusCondition.DefDataNotOk, sendReqUd2State02);
                sendReqUd2State01.AddTransition(Condition.DefTimeout, sendReqUd2State02);
                sendReqUd2State01.OnDataReceived += new EventHandler<ObjEventArgs>(this.SendReqUd2OnDataReceived);
                // OnOkDataReceived from each attempt is bubbled up. Listeners therefore learn of
                // an accepted reply before the FCB flip and the counter step run.
                sendReqUd2State01.OnOkDataReceived += new EventHandler<EventArgs>(this.SendReqUd2OnOkDataReceived);
                sendReqUd2State01.OnAnswerReceived += new EventHandler<IntEventArgs>(sendReqUd2State01_OnAnswerReceived);

                sendReqUd2State02.AddTransition(MbusCondition.DefDataOk, fcbInverseState);
                sendReqUd2State02.AddTransition(MbusCondition.DefDataNotOk, sendReqUd2State03);
                sendReqUd2State02.AddTransition(Condition.DefTimeout, sendReqUd2State03);
                sendReqUd2State02.OnDataReceived += new EventHandler<ObjEventArgs>(this.SendReqUd2OnDataReceived);
                sendReqUd2State02.OnOkDataReceived += new EventHandler<EventArgs>(this.SendReqUd2OnOkDataReceived);
                sendReqUd2State02.OnAnswerReceived += new EventHandler<IntEventArgs>(sendReqUd2State02_OnAnswerReceived);

                sendReqUd2State03.AddTransition(MbusCondition.DefDataOk, fcbInverseState);
                // The third attempt does not retry. Rejected data and timeout both end at
                // synchState01.
                sendReqUd2State03.AddTransition(MbusCondition.DefDataNotOk, synchState01);
                sendReqUd2State03.AddTransition(Condition.DefTimeout, synchState01);
                sendReqUd2State03.OnDataReceived += new EventHandler<ObjEventArgs>(this.SendReqUd2OnDataReceived);
                sendReqUd2State03.OnOkDataReceived += new EventHandler<EventArgs>(this.SendReqUd2OnOkDataReceived);
                sendReqUd2State03.OnAnswerReceived += new EventHandler<IntEventArgs>(sendReqUd2State03_OnAnswerReceived);

                //~ slave token wird erst am ende der zeitkette geloecht (ohne FCB-InvCheck waere es zu frueh!)
                fcbInverseState.ExitCondition = Condition.DefGotoNextStep;             
                // Using DefGotoNextStep as the exit condition plus an exit transition chains the
                // FCB flip straight into the counter step, instead of ending the sub-machine
                // there.
                fcbInverseState.AddExitTransition(resetReinitCounterState); 

                resetReinitCounterState.ExitCondition = condSToNext;
                 
                this.startState = sendReqUd2State01;
                this.endState = synchState01;
            }
            // The StateMachine is recreated on each Init while the states are reused, and the
            // OnError subscription follows the new instance.
            this.stateMaschine = new StateMaschine.StateMachine("MbusReqUd2State", startState, endState);

            TraceStates(first);
            this.stateMaschine.OnError += new CommonTools.CommonHandlers.OnErrorHandler(this.stateMaschine_OnError);
        }

        private void stateMaschine_OnError(object sender, CommonTools.ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }

        /// <summary>
        /// All three answer handlers forward to DoAnswerReceived unchanged, so subscribers cannot
        /// tell which attempt answered.
        /// </summary>
        private void sendReqUd2State01_OnAnswerReceived(object sender, IntEventArgs e)
        {
            DoAnswerReceived(e);
        }
        private void sendReqUd2State02_OnAnswerReceived(object sender, IntEventArgs e)
        {
            DoAnswerReceived(e);
        }
        private void sendReqUd2State03_OnAnswerReceived(object sender, IntEventArgs e)
        {
            DoAnswerReceived(e);
        }

        /// <summary>
        /// Die Zeit muss 0 sein, da die Unterzustaende
        /// ggfs. auch Wartezeiten benoetigen. Diese Zeiten wuerden sonst
        /// addiert.
        /// Maximale Zeit wird im aktuellen Unterzustand gesetzt
        /// </summary>
        /// <returns></returns>
        public override int GetTimeout()
        {
            return 0;
        }

        public override string ToString()
        {
            return "REQ_UD2 " + base.ToString();
        }

        #endregion +++ Methods +++
    }
}

/*
 * Builds and runs the REQ_UD1 sub-state machine: up to three chained SendReqUd1State attempts,
 * each sending the request and classifying the slave's reply. An accepted reply from any attempt
 * leads to one shared FcbInverseState, which exits with DefSuccess. A wait reply ends at a
 * synchronization state that exits with DefTimeout. A rejected reply or timeout on the third
 * attempt ends at a second synchronization state that exits with DefFalse. Data, answer and error
 * events of the inner states and machine are re-raised on this super state through the base-class
 * helpers.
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
    internal class MbusReqUd1State : MbusSuperState
    {
        #region +++ Constructor +++

        /// <summary>
        /// Ez kell az unit tesztek miatt
        /// </summary>
        protected MbusReqUd1State()
        {
        }
        /// <summary>
        /// 
        /// </summary>
        public MbusReqUd1State(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(111, protocol, stateData)
        {
        }
        #endregion +++ Constructor +++

        #region +++ Methods +++

        private void SendReqUd1OnDataReceived(object sender, CommonTools.ObjEventArgs e)
        {
            InvokeOnDataReceived(e);
        }
        public override void Init()
        {
            // Captured before base.Init because only the first call finds startState null and
            // builds the graph below. Later calls reuse the same state objects.
            bool first = (startState == null);

            base.Init();

            // dies muss im Konstruktor immer erreicht werden, sonst
            // gibt es zu merkwuerdigem verhalten bei statemaschinen kopie
            if (startState == null)
            {
                // One FcbInverseState instance is the success target of all three attempts, so the
                // FCB flag flips once on each entry to it, whichever attempt succeeded.
                State fcbInverseState = new FcbInverseState(protocol, stateData);
                SendReqUd1State sendReqUd1State01 = new SendReqUd1State(protocol, stateData);
                SendReqUd1State sendReqUd1State02 = new SendReqUd1State(protocol, stateData);
                SendReqUd1State sendReqUd1State03 = new SendReqUd1State(protocol, stateData);

                Condition condSToSynch = new DefaultExitCondition((int)StateEvents.DefSuccess);
                Condition condTToSynch = new DefaultExitCondition((int)StateEvents.DefTimeout);
                Condition condFToSynch = new DefaultExitCondition((int)StateEvents.DefFalse);

                // The two synchronization states are end points that differ only in the exit
                // condition they report. synchState01 reports DefTimeout after a wait reply, and
                // synchState02 reports DefFalse after three failed attempts.
                State synchState01 = new SynchronizationState();
                synchState01.ExitCondition = condTToSynch;

                State synchState02 = new SynchronizationState();
                synchState02.ExitCondition = condFToSynch;

                // Retry example: attempt 1 times out and moves to attempt 2. Attempt 2 gets a
                // reply it rejects and moves to attempt 3. Attempt 3 gets an accepted reply and
                // moves to fcbInverseState, which exits with DefSuccess.
                sendReqUd1State01.AddTransition(MbusCondition.DefWaitData, synchState01);
                sendReqUd1State01.AddTransition(MbusCondition.DefDataOk, fcbInverseState);
                sendReqUd1State01.AddTransition(MbusCondition.DefDataNotOk, sendReqUd1State02);
                sendReqUd1State01.AddTransition(Condition.DefTimeout, sendReqUd1State02);
                // Every attempt forwards its received data to the same handler, so subscribers of
                // this super state see each reply whichever attempt read it.
                sendReqUd1State01.OnDataReceived += new EventHandler<ObjEventArgs>(this.SendReqUd1OnDataReceived);
                sendReqUd1State01.OnAnswerReceived += new EventHandler<IntEventArgs>(sendReqUd1State01_OnAnswerReceived);

                sendReqUd1State02.AddTransition(MbusCondition.DefWaitData, synchState01);
                sendReqUd1State02.AddTransition(MbusCondition.DefDataOk, fcbInverseState);
                sendReqUd1State02.AddTransition(MbusCondition.DefDataNotOk, sendReqUd1State03);
                sendReqUd1State02.AddTransition(Condition.DefTimeout, sendReqUd1State03);
                sendReqUd1State02.OnDataReceived += new EventHandler<ObjEventArgs>(this.SendReqUd1OnDataReceived);
                sendReqUd1State02.OnAnswerReceived += new EventHandler<IntEventArgs>(sendReqUd1State02_OnAnswerReceived);

                sendReqUd1State03.AddTransition(MbusCondition.DefWaitData, synchState01);
                sendReqUd1State03.AddTransition(MbusCondition.DefDataOk, fcbInverseState);
                // On the third attempt, rejected data and timeout no longer retry. Both end at
                // synchState02, which reports DefFalse.
                sendReqUd1State03.AddTransition(MbusCondition.DefDataNotOk, synchState02);
                sendReqUd1State03.AddTransition(Condition.DefTimeout, synchState02);
                sendReqUd1State03.OnDataReceived += new EventHandler<ObjEventArgs>(this.SendReqUd1OnDataReceived);
                sendReqUd1State03.OnAnswerReceived += new EventHandler<IntEventArgs>(sendReqUd1State03_OnAnswerReceived);

                fcbInverseState.ExitCondition = condSToSynch;

                // The first attempt is the entry point, and synchState01 is handed to the machine
                // as its end state.
                this.startState = sendReqUd1State01;
                this.endState = synchState01;
            }
            // A new StateMachine is created on every Init even when the states are reused, so the
            // OnError subscription below attaches to this fresh instance each time.
            this.stateMaschine = new StateMaschine.StateMachine("MbusReqUd1State", startState, endState);

            TraceStates(first);
            this.stateMaschine.OnError += new CommonTools.CommonHandlers.OnErrorHandler(this.stateMaschine_OnError);

        }

        private void stateMaschine_OnError(object sender, CommonTools.ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }


        /// <summary>
        /// The three answer handlers are identical. Each passes its attempt's exit-condition id to
        /// DoAnswerReceived, so listeners cannot tell which attempt answered.
        /// </summary>
        private void sendReqUd1State01_OnAnswerReceived(object sender, IntEventArgs e)
        {
            DoAnswerReceived(e);
        }
        private void sendReqUd1State02_OnAnswerReceived(object sender, IntEventArgs e)
        {
            DoAnswerReceived(e);
        }
        private void sendReqUd1State03_OnAnswerReceived(object sender, IntEventArgs e)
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
            return "REQ_UD1 " + base.ToString();
        }

        #endregion +++ Methods +++
    }
}

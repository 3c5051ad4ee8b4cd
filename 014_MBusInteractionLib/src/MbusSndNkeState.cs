/*
 * Builds and runs the SND_NKE sub-state machine: three chained SendSndNkeState attempts, each
 * sending a link reset and checking the acknowledgement. Any accepted acknowledgement leads to a
 * shared FcbInverseState that exits with DefSuccess. A rejected reply or timeout moves on to the
 * next attempt, and after the third the chain ends at a synchronization state that exits with
 * DefFalse. Each attempt leaves the FCB flag cleared, so the flip on success leaves it set for the
 * next request. Inner data, answer and error events are re-raised on this super state.
 */
using System;
using MbusLib;
using Communications.Common;
using StateMaschine;
using CommonTools;

namespace MBusInteractionLib
{
	/// <summary>
	/// </summary>
	internal class MbusSndNkeState : MbusSuperState
	{
		#region +++ Constructor +++        
		
		/// <summary>
		/// Ez kell az unit tesztek miatt
		/// </summary>
		protected MbusSndNkeState()
		{
		}

        /// <summary>
		/// 
		/// </summary>
        public MbusSndNkeState(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(110, protocol, stateData)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        public MbusSndNkeState(int id, ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(id, protocol, stateData)
		{
		}
		#endregion +++ Constructor +++

        #region +++ Methods +++

        /// <summary>
        /// Re-raises each attempt's received data as this super state's own data event.
        /// </summary>
        private void SendSndNkeOnDataReceived(object sender, CommonTools.ObjEventArgs e)
        {
            InvokeOnDataReceived(e);
        }
        public override void Init()
        {
            // Read before base.Init, since only the first call finds startState null and builds
            // the graph.
            bool first = (startState == null);

			base.Init();

			// dies muss im Konstruktor immer erreicht werden, sonst
			// gibt es zu merkwuerdigem verhalten bei statemaschinen kopie
			if (startState == null)
			{
                // All objects below are created once and kept through startState and endState.
                // Later Init calls skip this block and reuse them.
                State fcbInverseState = new FcbInverseState(protocol, stateData);
                SendSndNkeState sendSndNkeState01 = new SendSndNkeState(protocol, stateData);
                SendSndNkeState sendSndNkeState02 = new SendSndNkeState(protocol, stateData);
                SendSndNkeState sendSndNkeState03 = new SendSndNkeState(protocol, stateData);

                // condSToSynch ends the success path with DefSuccess, and condFToSynch ends the
                // failure path with DefFalse.
                Condition condSToSynch = new DefaultExitCondition((int)StateEvents.DefSuccess);
                Condition condFToSynch = new DefaultExitCondition((int)StateEvents.DefFalse);

                State synchState01 = new SynchronizationState();
                synchState01.ExitCondition = condFToSynch;

                // Example: attempt 1 times out and goes to attempt 2. Attempt 2's acknowledgement
                // is accepted, so fcbInverseState runs and reports DefSuccess, and attempt 3 is
                // never entered.
                sendSndNkeState01.AddTransition(MbusCondition.DefDataOk, fcbInverseState);
                sendSndNkeState01.AddTransition(MbusCondition.DefDataNotOk, sendSndNkeState02);
                sendSndNkeState01.AddTransition(Condition.DefTimeout, sendSndNkeState02);
                sendSndNkeState01.OnDataReceived += new EventHandler<ObjEventArgs>(this.SendSndNkeOnDataReceived);
                sendSndNkeState01.OnAnswerReceived += new EventHandler<IntEventArgs>(sendSndNkeState01_OnAnswerReceived);

                sendSndNkeState02.AddTransition(MbusCondition.DefDataOk, fcbInverseState);
                sendSndNkeState02.AddTransition(MbusCondition.DefDataNotOk, sendSndNkeState03);
                sendSndNkeState02.AddTransition(Condition.DefTimeout, sendSndNkeState03);
                sendSndNkeState02.OnDataReceived += new EventHandler<ObjEventArgs>(this.SendSndNkeOnDataReceived);
                sendSndNkeState02.OnAnswerReceived += new EventHandler<IntEventArgs>(sendSndNkeState02_OnAnswerReceived);

                // The third attempt is the last. Rejected data and timeout both lead to
                // synchState01 instead of a retry.
                sendSndNkeState03.AddTransition(MbusCondition.DefDataOk, fcbInverseState);
                sendSndNkeState03.AddTransition(MbusCondition.DefDataNotOk, synchState01);
                sendSndNkeState03.AddTransition(Condition.DefTimeout, synchState01);
                sendSndNkeState03.OnDataReceived += new EventHandler<ObjEventArgs>(this.SendSndNkeOnDataReceived);
                sendSndNkeState03.OnAnswerReceived += new EventHandler<IntEventArgs>(sendSndNkeState03_OnAnswerReceived);

                fcbInverseState.ExitCondition = condSToSynch;

				this.startState = sendSndNkeState01;
                this.endState = synchState01;
			}
            // A fresh StateMachine is built on each Init from the same start and end states.
            this.stateMaschine = new StateMaschine.StateMachine("MbusSndNkeState", startState, endState);
            
            TraceStates(first);
            this.stateMaschine.OnError += new CommonTools.CommonHandlers.OnErrorHandler(this.stateMaschine_OnError);
		}

        private void stateMaschine_OnError(object sender, CommonTools.ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }


        /// <summary>
        /// Each of these identical handlers passes its attempt's exit-condition id to
        /// DoAnswerReceived.
        /// </summary>
        private void sendSndNkeState01_OnAnswerReceived(object sender, IntEventArgs e)
        {
            DoAnswerReceived(e);
        }
        private void sendSndNkeState02_OnAnswerReceived(object sender, IntEventArgs e)
        {
            DoAnswerReceived(e);
        }
        private void sendSndNkeState03_OnAnswerReceived(object sender, IntEventArgs e)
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
            return "SND_NKE " + base.ToString();
        }

		#endregion +++ Methods +++
	}
}

/*
 * Builds and runs the SND_UD sub-state machine for one command code given at construction: three
 * chained SendSndUdState attempts, all sending that same command. An accepted acknowledgement from
 * any attempt goes to a shared FcbInverseState that exits with DefSuccess. A rejected reply or
 * timeout moves to the next attempt. After the third attempt the chain ends at a synchronization
 * state that exits with DefFalse. Data, answer and error events from the inner states and the
 * machine are re-raised on this super state.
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
	internal class MbusSndUdState : MbusSuperState
	{
		/// <summary>
		/// Command code sent by every attempt and shown by ToString. It is readonly, so it stays
		/// fixed for the life of this super state.
		/// </summary>
		private readonly int command;
		
		#region +++ Constructor +++        
		
		/// <summary>
		/// Ez kell az unit tesztek miatt
		/// </summary>
		protected MbusSndUdState()
		{
		}

		/// <summary>
		/// 
		/// </summary>
        public MbusSndUdState(ProtocolAsyncBase protocol, MbusStateData stateData, int command)
            : base(112, protocol, stateData)
		{
            this.command = command;
		}
		#endregion +++ Constructor +++

        #region +++ Methods +++

        private void SendSndUdOnDataReceived(object sender, CommonTools.ObjEventArgs e)
        {
            InvokeOnDataReceived(e);
        }
        public override void Init()
        {
            // Only the first Init sees startState null, and that flag goes to TraceStates.
            bool first = (startState == null);

			base.Init();

			// dies muss im Konstruktor immer erreicht werden, sonst
			// gibt es zu merkwuerdigem verhalten bei statemaschinen kopie
			if (startState == null)
			{
                State fcbInverseState = new FcbInverseState(protocol, stateData);

                // Each attempt gets the stored command, so a retry repeats exactly the same
                // request.
                SendSndUdState sndUdState01 = new SendSndUdState(protocol, stateData, this.command);
                SendSndUdState sndUdState02 = new SendSndUdState(protocol, stateData, this.command);
                SendSndUdState sndUdState03 = new SendSndUdState(protocol, stateData, this.command);

                Condition condSToSynch = new DefaultExitCondition((int)StateEvents.DefSuccess);
                Condition condFToSynch = new DefaultExitCondition((int)StateEvents.DefFalse);

                State synchState01 = new SynchronizationState();
                synchState01.ExitCondition = condFToSynch;

                // Example: attempt 1 receives an unexpected reply and goes to attempt 2. Attempt 2
                // times out and goes to attempt 3. Attempt 3 times out too and ends at
                // synchState01, which reports DefFalse.
                sndUdState01.AddTransition(MbusCondition.DefDataOk, fcbInverseState);
                sndUdState01.AddTransition(MbusCondition.DefDataNotOk, sndUdState02);
                sndUdState01.AddTransition(Condition.DefTimeout, sndUdState02);
                sndUdState01.OnDataReceived += new EventHandler<ObjEventArgs>(this.SendSndUdOnDataReceived);
                sndUdState01.OnAnswerReceived += new EventHandler<IntEventArgs>(sendState01_OnAnswerReceived);

                sndUdState02.AddTransition(MbusCondition.DefDataOk, fcbInverseState);
                sndUdState02.AddTransition(MbusCondition.DefDataNotOk, sndUdState03);
                sndUdState02.AddTransition(Condition.DefTimeout, sndUdState03);
                sndUdState02.OnDataReceived += new EventHandler<ObjEventArgs>(this.SendSndUdOnDataReceived);
                sndUdState02.OnAnswerReceived += new EventHandler<IntEventArgs>(sendState02_OnAnswerReceived);

                // Third attempt: no further retry, so rejected data and timeout both end the
                // chain.
                sndUdState03.AddTransition(MbusCondition.DefDataOk, fcbInverseState);
                sndUdState03.AddTransition(MbusCondition.DefDataNotOk, synchState01);
                sndUdState03.AddTransition(Condition.DefTimeout, synchState01);
                sndUdState03.OnDataReceived += new EventHandler<ObjEventArgs>(this.SendSndUdOnDataReceived);
                sndUdState03.OnAnswerReceived += new EventHandler<IntEventArgs>(sendState03_OnAnswerReceived);

                fcbInverseState.ExitCondition = condSToSynch;

				this.startState = sndUdState01;
                this.endState = synchState01;
			}
            // The StateMachine is recreated on every Init, and the error subscription below is
            // made on the new instance.
            this.stateMaschine = new StateMaschine.StateMachine("MbusSndUdState", startState, endState);
            
            TraceStates(first);
            this.stateMaschine.OnError += new CommonTools.CommonHandlers.OnErrorHandler(this.stateMaschine_OnError);
		}

        private void stateMaschine_OnError(object sender, CommonTools.ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }

        /// <summary>
        /// These identical forwarders each pass their attempt's exit-condition id to
        /// DoAnswerReceived.
        /// </summary>
        private void sendState01_OnAnswerReceived(object sender, IntEventArgs e)
        {
            DoAnswerReceived(e);
        }
        private void sendState02_OnAnswerReceived(object sender, IntEventArgs e)
        {
            DoAnswerReceived(e);
        }
        private void sendState03_OnAnswerReceived(object sender, IntEventArgs e)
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
            // The command is formatted as at least two upper-case hex digits. For example, command
            // 10 gives "SND_UD 0A " followed by the base text.
            return string.Format("SND_UD {0} ", this.command.ToString("X02")) + base.ToString();
        }
		#endregion +++ Methods +++
	}
}

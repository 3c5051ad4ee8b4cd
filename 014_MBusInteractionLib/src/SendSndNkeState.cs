/*
 * One SND_NKE attempt. Entering clears the FCB flag and sends a ResetLink command with the current
 * address. Running it reads one reply and accepts NullSensorAcknoledge or AcknoledgeCanceled as
 * DefDataOk, and anything else as DefDataNotOk. Unlike the other send states, it also checks the
 * protocol's cancellation before sending, before reading and after reading. The FCB flag is
 * cleared again after every read, so a following FcbInverseState sets it.
 */
using System;
using MbusLib;
using Communications.Common;

using StateMaschine;
using CommonTools;

namespace MBusInteractionLib
{
	/// <summary>
	/// 
	/// </summary>
	public class  SendSndNkeState : MbusStateAcceptedTimeout
	{
        private const int WAIT_TIME = 100;
		#region +++ Constructor +++
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="protocol"></param>
        /// <param name="stateData"></param>
        public SendSndNkeState(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(104, protocol, stateData)
		{
		}
		#endregion +++ Constructor +++

        #region +++ Methods +++

        public override void OnEnterState(Condition condion)
        {
            base.OnEnterState(condion);
            // Cleared before the frame is built, so the reset is sent with FCB false.
            stateData.ResetFcb();
            MbusDataMasterSlave data = new MbusDataMasterSlave(stateData.Address, stateData.FCB);

            // Sending is skipped if either this state or the protocol is cancelled.
            if (!this.protocol.CancellationPending && !this.CancellationPending)
            {
                TraceSend("SND_NKE", data);
                protocol.Send((int)MbusCommand.ResetLink, data);
            }
            else
            {
            }
        }
        public override void OnDoState(Condition condition)
        {
            this.ClearCancellationState();
            for (;;)
            {
                System.Threading.Thread.Sleep(0);
                // if timeout && CancellationPending || protocol.CancellationPending --->  stop; 
                if (this.CancellationPending || this.protocol.CancellationPending)
                {
                    return;
                }

                Condition exitCond = null;
                stateData.LastSlaveCommand = -1;
                stateData.LastSlaveResponse = null;

                try
                {
                    ReceiveData();

                    // The received int is cast to MbusCommand. Values matching neither
                    // acknowledgement member fall to default and give DefDataNotOk.
                    switch ((MbusCommand)receivedCommand)
                    {
                        case MbusCommand.NullSensorAcknoledge:
                        case MbusCommand.AcknoledgeCanceled:
                            {
                                exitCond = MbusCondition.DefDataOk;
                            }
                            break;
                        default:
                            {
                                exitCond = MbusCondition.DefDataNotOk;
                            }
                            break;
                    }

                    // A cancellation on either side after the read clears the exit condition
                    // instead of using the mapped result.
                    if (this.CancellationPending || this.protocol.CancellationPending)
                    {
                        ExitCondition = null;
                    }
                    else
                    {

                        ExitCondition = exitCond;
                    }
                    return;
                }
                catch (System.Exception ex)
                {
                    // bei Fehler immer auf DefDataNotOk testen !!!
                    TraceException(ex);
                    // The finally block reports this as DefDataNotOk, and the bare throw keeps the
                    // original exception and its stack trace.
                    exitCond = MbusCondition.DefDataNotOk;
                    throw; // muss trotzdem hier rethrow bleiben !!! 
                }
                finally
                {
                    TraceReceive();
                    // Runs on success, failure and exception alike. Example: an accepted reply
                    // resets FCB to false here, then fcbInverseState flips it to true for the next
                    // request.
                    stateData.ResetFcb();
                    if (exitCond != null)
                    {
                        CommonTools.IntEventArgs arg = new CommonTools.IntEventArgs(exitCond.Id);
                        InvokeOnAnswerReceived(arg);
                    }
                }
            }
        }
        public override void OnExitState(Condition condion)
		{
			base.OnExitState(condion); // resets the cancellation a timeout left, so the state can run again
			// A 100 pause after each attempt, once base.OnExitState has reset cancellation.
			System.Threading.Thread.Sleep(SendSndNkeState.WAIT_TIME);
		}

        public override string ToString()
        {
            return "Try Send SND_NKE " + base.ToString();
        }
		#endregion +++ Methods +++
	}
}

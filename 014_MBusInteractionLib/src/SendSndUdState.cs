/*
 * One SND_UD attempt carrying a caller-chosen command. Entering sends that command with the
 * current address and FCB. Running it reads one reply, accepting NullSensorAcknoledge or
 * AcknoledgeCanceled as DefDataOk and anything else as DefDataNotOk. The FCB flag is left as it is
 * here, and the owning chain flips it after an accepted reply.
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
	public class  SendSndUdState : MbusStateAcceptedTimeout
	{
        private const int WAIT_TIME = 100;
		/// <summary>
		/// The initializer is always replaced, since the only constructor assigns the command
		/// argument.
		/// </summary>
		private int command = (int)MbusCommand.SendUserDataToSlave;
		#region +++ Constructor +++
		
		/// <summary>
		/// 
		/// </summary>
        public SendSndUdState(ProtocolAsyncBase protocol, MbusStateData stateData, int command)
            : base(103, protocol, stateData)
		{
            this.command = command;
		}
		#endregion +++ Constructor +++

        #region +++ Methods +++

        public override void OnEnterState(Condition condion)
        {
            base.OnEnterState(condion);
            MbusDataMasterSlave data = new MbusDataMasterSlave(stateData.Address, stateData.FCB);
            
            if (!this.protocol.CancellationPending)
            {
                TraceSend("SND_UD", data);
                // The stored command is sent as is, and the data frame carries only address and
                // FCB.
                protocol.Send(command, data);
            }
            else
            {
            }
        }
        public override void OnDoState(Condition condition)
        {
            // Clearing first keeps a cancellation left by an earlier timeout from ending this read
            // at once.
            this.ClearCancellationState();
            for (;;)
            {
                System.Threading.Thread.Sleep(0);
                if (this.CancellationPending)
                {
                    return;
                }

                Condition exitCond = null;
                stateData.LastSlaveCommand = -1;
                // Reset so listeners see no stale reply if ReceiveData throws.
                stateData.LastSlaveResponse = null;

                try
                {
                    ReceiveData();

                    // Any command other than the two acknowledgement members gives DefDataNotOk.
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

                    // Only this state's cancellation is checked, not the protocol's. When it is
                    // set, the exit condition is null.
                    if (this.CancellationPending)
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
                    // The finally block reports DefDataNotOk before the exception leaves.
                    exitCond = MbusCondition.DefDataNotOk;
                    throw ex; // muss trotzdem hier rethrow bleiben !!! 
                }
                finally
                {
                    TraceReceive();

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
            // A fixed 100 pause after each attempt, following the cancellation reset done by the
            // base.
            System.Threading.Thread.Sleep(SendSndUdState.WAIT_TIME);
        }

        public override string ToString()
        {
            return "Try Send SND_UD " + base.ToString();
        }

        #endregion +++ Methods +++
	}
}

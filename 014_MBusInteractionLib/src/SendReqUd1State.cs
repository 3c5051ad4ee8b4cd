/*
 * One REQ_UD1 attempt. Entering sends a RequestClass1 command with the current address and FCB.
 * Running it reads one reply and maps its command to DefWaitData, DefDataOk or DefDataNotOk. The
 * result becomes the exit condition unless cancellation is pending. It is reported through
 * OnAnswerReceived whenever a reply is read or reading fails, even when the exception is rethrown.
 */
using System;
using MbusLib;
using CommonTools;
using Communications.Common;
using StateMaschine;

namespace MBusInteractionLib
{
    /// <summary>
    /// 
    /// </summary>
    public class  SendReqUd1State : MbusStateAcceptedTimeout
    {
        /// <summary>
        /// Pause applied in OnExitState after every attempt, before the next state runs.
        /// </summary>
        private const int WAIT_TIME = 100;

        // ---------------------
        #region +++ Constructor +++

        /// <summary>
        /// 
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="stateData"></param>
        public SendReqUd1State(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(101, protocol, stateData)
        {
        }
        #endregion +++ Constructor +++

        #region +++ Methods +++

        public override void OnEnterState(Condition condion)
        {
            base.OnEnterState(condion);

            // Built after base.OnEnterState, so Address is already the broadcast address.
            MbusDataMasterSlave data = new MbusDataMasterSlave(stateData.Address, stateData.FCB);

            // If the protocol is already cancelled, the request is skipped.
            if (!this.protocol.CancellationPending)
            {
                TraceSend("REQ_UD1", data);
                protocol.Send((int)MbusCommand.RequestClass1, data);
            }
            else
            {
            }
        }
        public override void OnDoState(Condition condition)
        {
            // Clears both this state's and the protocol's cancellation, since
            // MbusState.ClearCancellationState forwards to the protocol.
            this.ClearCancellationState();
            for (;;)
            {
                System.Threading.Thread.Sleep(0);
                if (this.CancellationPending)
                {
                    return;
                }

                Condition exitCond = null;
                // Reset before reading, so a failed read leaves no reply from an earlier attempt.
                stateData.LastSlaveCommand = -1;
                stateData.LastSlaveResponse = null;

                try
                {
                    ReceiveData();

                    // Mapping by received command: 0xE5 gives DefWaitData, 0x71 and 0x271 give
                    // DefDataOk, and any other value gives DefDataNotOk.
                    switch (receivedCommand)
                    {
                        case 0xE5:
                            {
                                exitCond = MbusCondition.DefWaitData;
                            }
                            break;
                        case 0x71:
                            {
                                exitCond = MbusCondition.DefDataOk;
                            }
                            break;
                        case 0x271:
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

                    // A cancellation raised while reading wins: the exit condition is cleared
                    // instead of using the mapped one.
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
                    // Set so the finally block still reports DefDataNotOk to listeners before the
                    // exception leaves the method.
                    exitCond = MbusCondition.DefDataNotOk;
                    throw ex; //~ muss trotzdem hier rethrow bleiben !!! 
                }
                finally
                {
                    TraceReceive();

                    if (exitCond != null)
                    {
                        IntEventArgs arg = new IntEventArgs(exitCond.Id);
                        InvokeOnAnswerReceived(arg);
                    }
                }
            }
        }
        public override void OnExitState(Condition condion)
        {
            base.OnExitState(condion); // resets the cancellation a timeout left, so the state can run again
            // Runs after base.OnExitState, so the 100 pause delays the next attempt or the move
            // out of the chain.
            System.Threading.Thread.Sleep(SendReqUd1State.WAIT_TIME);
        }

        public override string ToString()
        {
            return "Try Send REQ_UD1 " + base.ToString();
        }

        #endregion +++ Methods +++
    }
}

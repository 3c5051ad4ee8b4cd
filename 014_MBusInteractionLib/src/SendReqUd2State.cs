/*
 * One REQ_UD2 attempt. Entering sends a RequestClass2 command with the current address and FCB.
 * Running it reads one reply, accepts only commands 0x08 and 0x72 as DefDataOk, and treats
 * anything else as DefDataNotOk. For an accepted reply it also raises OnOkDataReceived. The
 * condition is reported through OnAnswerReceived whenever a reply is read or reading fails, and
 * becomes the exit condition only when no cancellation is pending.
 */
using System;
using MbusLib;
using Communications.Common;
using StateMaschine;

namespace MBusInteractionLib
{
    /// <summary>
    /// 
    /// </summary>
    public class SendReqUd2State : MbusStateAcceptedTimeout
    {
        /// <summary>
        /// Pause after each attempt in OnExitState. It is longer than the 100 used by the other
        /// send states.
        /// </summary>
        private const int WAIT_TIME = 250;
        
        /// <summary>
        /// Raised with a new EventArgs for an accepted reply, before ExitCondition is set.
        /// </summary>
        public event System.EventHandler<EventArgs> OnOkDataReceived;


        #region +++ Constructor +++

        /// <summary>
        /// 
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="stateData"></param>
        public SendReqUd2State(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(102, protocol, stateData)
        {
        }
        #endregion +++ Constructor +++

        private void InvokeOnOkDataReceived(EventArgs e)
        {
            if (OnOkDataReceived != null)
            {
                OnOkDataReceived(this, e);
            }
        }

        #region +++ Methods +++

        public override void OnEnterState(Condition condion)
        {
            base.OnEnterState(condion);

            // Uses the broadcast address set by base.OnEnterState just before.
            MbusDataMasterSlave data = new MbusDataMasterSlave(stateData.Address, stateData.FCB);

            if (!protocol.CancellationPending)
            {
                TraceSend("REQ_UD2", data);
                protocol.Send((int)MbusCommand.RequestClass2, data);
            }
            else
            {
            }
        }
        public override void OnDoState(Condition condition)
        {
            // Resets cancellation here and on the protocol, so a flag left by an earlier timeout
            // does not end this read at once.
            this.ClearCancellationState();
            for (;;)
            {
                System.Threading.Thread.Sleep(0);
                if (this.CancellationPending)
                {
                    return;
                }

                Condition exitCond = null;
                // Cleared first, so if ReceiveData throws the last-reply fields stay empty.
                stateData.LastSlaveCommand = -1;
                stateData.LastSlaveResponse = null;

                try
                {
                    ReceiveData();

                    switch (receivedCommand)
                    {
                        case 0x08:
                        case 0x72:
                            {
                                // Example: a reply with command 0x08 sets DefDataOk and fires
                                // OnOkDataReceived at once. OnAnswerReceived follows later with
                                // the DefDataOk id from the finally block.
                                exitCond = MbusCondition.DefDataOk;
                                // andere aus dem oberen Block auswerten
                                InvokeOnOkDataReceived(new EventArgs());
                            }
                            break;
                        default:
                            {
                                exitCond = MbusCondition.DefDataNotOk;
                            }
                            break;
                    }

                    // A cancellation noticed after the read drops the result: ExitCondition is set
                    // to null.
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
                    // The finally block reports this DefDataNotOk before the exception propagates.
                    exitCond = MbusCondition.DefDataNotOk;
                    throw ex; //~ muss trotzdem hier rethrow bleiben !!! 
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
            // Runs after base.OnExitState, so the 250 pause comes after the cancellation reset.
            System.Threading.Thread.Sleep(SendReqUd2State.WAIT_TIME);
        }
        public override string ToString()
        {
            return "Try Send REQ_UD2 " + base.ToString();
        }
        #endregion +++ Methods +++
    }
}

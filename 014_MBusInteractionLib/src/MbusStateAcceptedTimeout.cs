/*
 * Base for the send states that wait for a slave reply. It reads one reply from the protocol,
 * copies its command, payload and status bits into MbusStateData, and raises OnDataReceived. The
 * send states shown send in OnEnterState, call ReceiveData in OnDoState and raise OnAnswerReceived
 * with the resulting condition id. On timeout the last-reply fields are cleared and the exit
 * condition becomes DefDataNotOk, so the owning chain moves to its next attempt.
 */
using System;
using MbusLib;
using Communications.Common;
using StateMaschine;
using CommonTools;
using System.Diagnostics;

namespace MBusInteractionLib
{
    /// <summary>
    /// 
    /// </summary>
    public class  MbusStateAcceptedTimeout : MbusState
	{
        /// <summary>
        /// Value returned by GetTimeout. The debugger value is the same 2500.
        /// </summary>
        private const int DEF_TIMEOUT = 2500;
        private const int DEF_TIMEOUT_FOR_DEBUGGER = 2500;
        public event System.EventHandler<ObjEventArgs> OnDataReceived;
        public event System.EventHandler<IntEventArgs> OnAnswerReceived;
		/// <summary>
		/// Holds -1 until a reply is read, and is then set through the out parameter of
		/// protocol.Receive.
		/// </summary>
		protected int receivedCommand = -1;
		protected MbusLib.MbusRWItemBase receivedData = null;

		#region +++ Constructor +++
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="protocol"></param>
        /// <param name="stateData"></param>
        public MbusStateAcceptedTimeout(int id, ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(id, protocol, stateData)
		{
		}
		#endregion +++ Constructor +++

        #region +++ Methods +++

        private void InvokeOnDataReceived(ObjEventArgs e)
        {
            if (this.OnDataReceived != null)
            {
                this.OnDataReceived(this, e);
            }
        }
        protected void InvokeOnAnswerReceived(IntEventArgs e)
        {
            if (OnAnswerReceived != null)
            {
                OnAnswerReceived(this, e);
            }
        }


        protected void ReceiveData()
        {            
            object data;
            // The returned item is cast directly, so an object of another type throws
            // InvalidCastException, while null passes through as null.
            receivedData = (MbusRWItemBase)protocol.Receive(out receivedCommand, out data);
            MbusDataSlaveMaster dataSlaveMaster = data as MbusDataSlaveMaster;
            stateData.LastSlaveCommand = receivedCommand;
            stateData.LastSlaveResponse = receivedData;            
            // A reply that is not an MbusDataSlaveMaster leaves Address untouched but clears Acd,
            // Dfc and UserData in the else branch.
            if (dataSlaveMaster != null)
            {
                stateData.Address = dataSlaveMaster.Address;
                stateData.Acd = dataSlaveMaster.Acd;
                stateData.Dfc = dataSlaveMaster.Dfc;
                stateData.UserData = dataSlaveMaster.UserData;

                // Kein UserData fuer Geraetetyp Wasser
                MbusTelegramUserData72ReadStream telegram = dataSlaveMaster.UserData as MbusLib.MbusTelegramUserData72ReadStream;
                if (telegram != null)
                {
                    // Example: an MbusTelegramUserData72ReadStream whose DeviceType is
                    // MbusDevices.Water still updates Address, Acd and Dfc, but UserData ends up
                    // null.
                    if ((MbusLib.MbusDevices)telegram.DeviceType == MbusDevices.Water)
                    {
                        stateData.UserData = null;
                    }
                }

            }
            else
            {
                stateData.Acd = false;
                stateData.Dfc = false;
                stateData.UserData = null;
            }

            CommonTools.ObjEventArgs arg = new CommonTools.ObjEventArgs(receivedData);
            // Raised only after stateData is updated, so handlers read the new values.
            InvokeOnDataReceived(arg);
        }

        public override State.EtestConditionResult TestCondition(Condition condition)
        {
            if (condition == null)
            {
                throw new ArgumentNullException("condition");
            }
            // The base result is kept for every condition except DefAllStatesTryed.
            State.EtestConditionResult result = base.TestCondition(condition);
            if (condition.Id == (int)StateEvents.DefAllStatesTryed)      // condition DefAllStatesTryed wird von SelectLogicalSlaveState verwendet !!!
            {
                result = State.EtestConditionResult.False2;         // Unterscheidung  wird benoetigt, da hier sonst Timeout 
            }                                                       // auf alle anderen Zustaende propagiert wird
            return result;
        }

        public override void OnTimeOut()
        {
            base.OnTimeOut();
            // Set the state back to the basis
            stateData.LastSlaveCommand = -1;
            stateData.LastSlaveResponse = null;

            // In the chains of the super states, DefDataNotOk and DefTimeout lead to the same next
            // state.
            ExitCondition = MbusCondition.DefDataNotOk;
        }

        public override int GetTimeout()
        {
            int timeout = MbusStateAcceptedTimeout.DEF_TIMEOUT;
            if (Debugger.IsAttached)
            {
                timeout = MbusStateAcceptedTimeout.DEF_TIMEOUT_FOR_DEBUGGER;
            }
            return timeout;
        }

		protected void TraceSend(string text, MbusDataMasterSlave data)
		{
		}

		protected void TraceException(System.Exception ex)
		{
			System.Threading.Thread.Sleep(0);
		}
		protected void TraceReceive()
		{
		}
		#endregion +++ Methods +++
	}
}

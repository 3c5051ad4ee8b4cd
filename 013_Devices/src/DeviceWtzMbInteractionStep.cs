using System;
using CommonTools;
using MBusInteractionLib;
using Communications.Common;
using StateMaschine;

namespace Devices
{
    /// <summary>
    /// Interaction with a device 
    /// </summary>
    public abstract class DeviceWtzMbInteractionStep
    {
        #region Events Sends to using object.
        /// <summary>
        /// this event is risen when replay message with dev data was received
        /// </summary>
        public event CommonHandlers.OnDataRecievedHandler OnDataReceived;

        /// <summary>
        /// this event is risen when this state is left
        /// </summary>
        public event CommonHandlers.OnStateFinishedHandler OnFinished;

        /// <summary>
        /// İst die erfolgreiche Antwortmeldung vorhanden OK DATE END?
        /// Wenn Ja, läuft es normal an, ansonsten wurde nach "char 02 -> OK DATA" das Programm mit Cancel unterbrochen.
        /// </summary>
        public event EventHandler<EventArgs> OnOkDataReceived; // Event sachgerechter nach Microsoft-Vorgabe handwritten.
        #endregion

        #region Fields

        /// <summary>
        /// Shared between sub states.
        /// </summary>
        protected MbusStateData stateData = null;

        /// <summary>
        /// M-Bus protocol.
        /// </summary>
        protected ProtocolAsyncBase protocol = null;

        #endregion

        #region Constructor
        public DeviceWtzMbInteractionStep(MbusStateData stateData, ProtocolAsyncBase protocol)
        {
            this.stateData = stateData;
            this.protocol = protocol;
        }
        #endregion


        #region Invoke Event Handler
        protected void InvokeOnDataReceived(ObjEventArgs arg)
        {
            // Raise the event by using the () operator.
            if (OnDataReceived != null)
            {
                OnDataReceived(this, arg);
            }
        }

        /// <summary>
        /// If success: Read DevData or read Mob-Data.
        /// </summary>
        /// <param name="arg"></param>
        protected void InvokeOnFinished(IntEventArgs arg)
        {
            // Raise the event by using the () operator.
            if (OnFinished != null)
            {
                OnFinished(this, arg);
            }
        }


        protected void InvokeOnOkDataReceived(EventArgs e)
        {
            // Raise the event by using the () operator.
            if (OnOkDataReceived != null)
            {
                OnOkDataReceived(this, e);
            }
        } 
        #endregion

        #region Run states

        /// <summary>
        /// Run previous to the state instance.
        /// OnEnterState + OnDoState + OnExitState. The same as "Run()".
        /// Status OnCancel noch nicht eingebunden.
        /// </summary>
        /// <param name="state"></param>
        protected static void RunState(State state)
        {
            state.OnEnterState(null);
            state.OnDoState(null);
            state.OnExitState(null);
        }

        #endregion

        #region Wait for cancellation

        public virtual void BreakAsync()
        {
        }
 
        #endregion

        #region abstract Methods
        /// <summary>
        /// Handle interaction with device.
        /// </summary>
        /// <returns></returns>
        abstract public int Run();
        #endregion

    }
}

using Communications.Common;
using CommonTools;
using MbusLib;
using StateMaschine;

namespace MBusInteractionLib
{
    /// <summary>
    /// Test communication class to test the state maschine to send/receive data
    /// instead of a real serial port SIO or TPC/IP
    /// A sync version( win/db lost between the write sequence ?
    /// ASYNC version :OK
    /// </summary>
    public class TestCommunication : TestCommunicationBase, ICommunication
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="answers">test scenario information</param>
        public TestCommunication(ScenarioSequence answers)
            : base(answers)
        {
        }

        #region ICommunication Members
        /// <summary>
        /// OnDataSend set via test app
        /// </summary>
        public event CommonHandlers.OnDataSendHandler OnDataSend;

        /// <summary>
        /// still part of ICC
        /// </summary>
        public System.IO.Stream Stream
        {
            get;
            private set;
        }
        #endregion
    }

    /// <summary>
    /// Test communication class to test the state maschine to send/receive data
    /// instead of a real serial port SIO or TPC/IP
    /// </summary>
    public class TestCommunicationAsync : TestCommunicationBase, ICommunicationAsync
        {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="answers">test scenario information</param>
        public TestCommunicationAsync(ScenarioSequence answers)   : base(answers)
            {
            }

        #region ICommunicationAsync Members
        /// <summary>
        /// OnDataRecieved event set via the test app
        /// </summary>
        public event CommonHandlers.OnDataRecievedHandler OnDataRecieved;
        /// <summary>
        /// Invoke the actual OnDataRecieved function set outside
        /// </summary>
        /// <param name="arg"></param>
        private void InvokeOnDataRecieved(ObjEventArgs arg)
        {
            if (OnDataRecieved != null)
                OnDataRecieved(this, arg);
        }

        /// <summary>
        /// get an answer on a given test scenario provided test side (caller)
        /// as algorithm provided : unlimited receive is possible
        /// </summary>
        public void ReadAsyncStart()
        {
            if (CancellationPending == false)
                {
                // answer the next thing
                ObjEventArgs e1 = new ObjEventArgs((int)MbusIfc.MbusDataRecieveReason.DataReady, null);
                InvokeOnDataRecieved(e1);
                }
        }
        #endregion
        #region ICommunication Members

        /// <summary>
        /// the test communication has no channel to open
        /// </summary>
        /// <returns>always false</returns>
        public bool Open()
        {
            return false;
        }

        /// <summary>
        /// the test communication has no channel to close
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// not yet implemented in communication layer
        /// </summary>
        public bool IgnoreReceivedData { get; set; }
        #endregion

        /// <summary>
        /// OnDataSend set via test app
        /// </summary>
        public event CommonHandlers.OnDataSendHandler OnDataSend;

        /// <summary>
        /// still part of ICC
        /// </summary>
        public System.IO.Stream Stream
        {
            get;
            private set;
        }
    }

}

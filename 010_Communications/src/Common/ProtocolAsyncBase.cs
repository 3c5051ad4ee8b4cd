/*
 * Base for protocols built on an asynchronous communication. It subscribes to the communication's
 * data-received event and raises its own OnDataRecieved with the same arguments, with itself as
 * sender. Subclasses supply Send, Receive and Id. ReadAsyncStart hands the read to the
 * communication. Dispose, or assigning a new Communication, removes the subscription so the old
 * communication stops calling this protocol.
 */
using System;
using CommonTools;

namespace Communications.Common
{
    abstract public class ProtocolAsyncBase : IProtocolAsync
    {

        public const int MBUS_PROTOCOL = 1;

        public const int HEX_TEXT_PROTOCOL = 2;

        protected ICommunicationAsync communication = null;

        protected byte[] readBuffer = null;

        protected int readLength = 0;

        /// <summary>
        /// Set by BreakAsync and cleared only by ClearCancellationState; the communication's own
        /// cancel flag is reset separately by its next ReadAsyncStart.
        /// </summary>
        private volatile bool cancellationPending = false;

        public ProtocolAsyncBase(ICommunicationAsync communication)
        {
            this.communication = communication;

            if (this.communication != null)
            {
                this.communication.OnDataRecieved += original_OnDataRecieved;
            }
        }

        public void Dispose()
        {
            if (communication != null)
            {
                communication.OnDataRecieved -= original_OnDataRecieved;
            }
        }

        abstract public object Receive(out int commandOut, out object dataOut);

        abstract public void Send(int command, object data);

        public void ClearCancellationState()
        {
            cancellationPending = false;
        }

        public void BreakAsync()
        {
            // Nothing is flagged while no communication is attached.
            var protocol = Communication;
            if (protocol != null)
            {
                cancellationPending = true;
                protocol.BreakAsync();
            }
        }

        public abstract int Id
        {
            get;
        }

        virtual public ICommunicationAsync Communication
        {
            get { return communication; }

            set
            {
                if (communication != null)
                {
                    communication.OnDataRecieved -= original_OnDataRecieved;
                }
                // The field is assigned before the null check, so assigning null leaves the
                // protocol detached and then throws ArgumentNullException.
                communication = value;
                if (communication != null)
                {
                    communication.OnDataRecieved += original_OnDataRecieved;
                }
                else
                {
                    throw new ArgumentNullException(MultiLang.ml.ml_string(15, "Kommunikationswert ist ungültig"));
                }
            }
        }

        virtual public bool DataReady
        {
            get
            {
                // False while no communication is attached.
                var result = false;
                // ReSharper disable CanBeReplacedWithTryCastAndCheckForNull
                if (communication != null)
                // ReSharper restore CanBeReplacedWithTryCastAndCheckForNull
                {
                    result = communication.DataReady;
                }
                return result;
            }
        }

        public event CommonHandlers.OnDataRecievedHandler OnDataRecieved;

        protected void InvokeOnDataRecieved(ObjEventArgs arg)
        {
            var handler = OnDataRecieved;
            if (handler != null) handler(this, arg);
        }

        private void original_OnDataRecieved(object sender, ObjEventArgs arg)
        {
            InvokeOnDataRecieved(arg);
        }


        virtual public void ReadAsyncStart()
        {
            if (!CanAsyncRead)
            {
                // ReSharper disable NotResolvedInText
                throw new NotSupportedException(MultiLang.ml.ml_string(16, "Kommunikation muss ein async lesen unterstützen"));
                // ReSharper restore NotResolvedInText
            }
            // With no communication attached the call does nothing.
            if (communication != null)
            {
                communication.ReadAsyncStart();
            }
        }

        public bool CanAsyncRead
        {
            get { return true; }
        }

        public bool CancellationPending
        {
            get { return cancellationPending; }
        }
    }
}

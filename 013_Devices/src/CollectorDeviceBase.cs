using CommonTools;
using Communications.Common;

namespace Devices
{
    public abstract class CollectorDeviceBase : ICollectorDevice
    {
        #region Constants

        public const int DEVICE_WTZ_MB = 1; 

        #endregion

        #region ICollectorDevice Members

        public abstract string Name { get;}

        public abstract int Id { get; }
        
        public abstract string ErrorCodeToString(int errorId);

        public abstract void StartReading();

        public abstract void CancelReadAsync();

        /// <summary>
        /// On error fired.
        /// </summary>
        public event CommonHandlers.OnErrorHandler OnError;
        protected virtual void DeviveOnErrorFired(ErrorEventArgs arg)
        {
        }

        /// <summary>
        /// Read Completed.
        /// </summary>
        public event DeviceHandlers.OnReadMobCompletedHandler OnReadMobCompleted;

        /// <summary>
        /// Read Completed.
        /// </summary>
        public event DeviceHandlers.OnReadAnswerCompletedHandler OnReadAnswerCompleted;

        /// <summary>
        /// Read Completed.
        /// </summary>
        public event DeviceHandlers.OnReadDevCompletedHandler OnReadDevCompleted;

        /// <summary>
        /// Read Finished. coming from protocol.
        /// </summary>
        public event DeviceHandlers.OnReadFinishedHandler OnReadFinished;

        #endregion

        #region Invoke Event Handler

        protected void InvokeOnError(ErrorEventArgs arg)
        {
            DeviveOnErrorFired(arg);

            // Raise the event by using the () operator.
            if (OnError != null)
            {
                OnError(this, arg);
            }
        }

        protected void InvokeOnReadMobCompleted(ObjEventArgs arg)
        {
            // Raise the event by using the () operator.
            if (OnReadMobCompleted != null)
            {
                OnReadMobCompleted(this, arg);
            }
        }

        protected void InvokeOnReadDevCompleted(ObjEventArgs arg)
        {
            // Raise the event by using the () operator.
            if (OnReadDevCompleted != null)
            {
                OnReadDevCompleted(this, arg);
            }
        }

        protected void InvokeOnReadFinished(IntEventArgs arg)
        {
            // Raise the event by using the () operator.
            if (OnReadFinished != null)
            {
                OnReadFinished(this, arg);
            }
        }
        protected void InvokeOnReadAnswerCompleted(ObjEventArgs arg)
        {
            // Raise the event by using the () operator.
            if (OnReadAnswerCompleted != null)
            {
                OnReadAnswerCompleted(this, arg);
            }
        }

        protected virtual void ProtocolOnDataSend(object sender, ObjEventArgs arg)
        {
        }

        protected virtual void ProtocolOnDataRecieved(object sender, ObjEventArgs arg)
        {
        }

        #endregion
    }
}

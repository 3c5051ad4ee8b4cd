using System;
using System.Threading;

namespace Communications.Bluetooth
{
    /// <summary>
    /// BlueTools Async Result class for the <see cref="BluetoothCommunication"/>.
    /// </summary>
    internal class FransonBlueToolsAsyncResult : IAsyncResult
    {
        // Indicates whether the asynchronous operation is done.
        private bool isCompleted = false;

        // Tells the state for Async operations
        private object asyncState = null;

        // Wait handle for the asynchronous operation.
        private ManualResetEvent asyncWaitHandle = null;

        // Data buffer of the asynchronous operation
        private byte[] buffer = null;

        // Number of valid bytes in data buffer
        private int count = 0;

        // Callback method to be executed when asychronous operation completes
        private AsyncCallback asyncCallback = null;

        // Specifies whether this request is handled synchronously or asynchronously
        private bool completedSynchronously = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="FransonBlueToolsAsyncResult"/> class.
        /// </summary>
        /// <param name="asyncState">
        /// The asynchronous state.
        /// </param>
        /// <param name="buffer">
        /// The buffer.
        /// </param>
        /// <param name="count">
        /// The count.
        /// </param>
        /// <param name="asyncCallback">
        /// The asynchronous callback.
        /// </param>
        public FransonBlueToolsAsyncResult(object asyncState, byte[] buffer, int count, AsyncCallback asyncCallback)
        {
            asyncWaitHandle = new ManualResetEvent(false);
            this.buffer = buffer;
            this.count = count;
            this.asyncCallback = asyncCallback;
            this.asyncState = asyncState;
        }

        /// <summary>
        /// Gets the buffer.
        /// </summary>
        public byte[] Buffer
        {
            get { return this.buffer; }
        }

        /// <summary>
        /// Sets a value indicating whether this instance is completed.
        /// </summary>
        /// <param name="completed"><see langword="true"/> if this instance is completed; otherwise, <see langword="false"/>.</param>
        internal void SetIsCompleted(bool completed)
        {
            this.isCompleted = completed;
        }

        #region IAsyncResult Members

        /// <summary>
        /// Gibt an, ob der Vorgang abgeschlossen ist.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> Wenn der Vorgang abgeschlossen ist, andernfalls  <see langword="false"/>.
        /// </returns>
        public bool IsCompleted
        {
            get { return this.isCompleted; }
        }

        /// <summary>
        /// Ruft einen Schlüssel ab, der verwendet wird, um für den asynchronen Vorgang eine eindeutige Unterscheidung vornehmen zu können.
        /// </summary>
        /// <returns>
        /// Der Schlüssel, der verwendet wird, um für einen asynchronen Vorgang eine eindeutige Unterscheidung vornehmen zu können.
        /// </returns>
        public System.Threading.WaitHandle AsyncWaitHandle
        {
            get { return this.asyncWaitHandle; }
        }

        /// <summary>
        /// Ruft einen benutzerdefinierten Schlüssel ab, der zusätzliche Informationen zum asynchronen Vorgang enthält.
        /// </summary>
        /// <returns>
        /// Eine Benutzerdefiniertes <see cref="object"/>, die Statusinformationen für den asynchronen Vorgang angibt.
        /// </returns>
        public object AsyncState
        {
            get { return this.asyncState; }
        }

        /// <summary>
        /// Ruft einen Wert, der angibt, ob der asynchrone Vorgang synchron abgeschlossen wurde.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> Wenn der asynchrone Vorgang synchron abgeschlossen wurde, andernfalls  <see langword="false"/>.
        /// </returns>
        public bool CompletedSynchronously
        {
            get { return this.completedSynchronously; }
        }

        /// <summary>
        /// Gets the asynchronous callback.
        /// </summary>
        public AsyncCallback AsyncCallback
        {
            get { return this.asyncCallback; }
        }

        #endregion
    }
}

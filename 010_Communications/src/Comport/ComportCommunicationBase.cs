using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO.Ports;
using CommonTools;
using System.IO;
using System.Windows.Forms;
using System.Runtime.ConstrainedExecution;
using Communications.Common;


namespace Communications.Comport
{
    public class ComportCommunicationBase : ICommunicationAsync
    {
        #region Members (DO NOT EDIT)

        public const int MaxReadMbusBufferSize = 272; // maximum size with checksum
        const int STEP_WAIT_ANSWER = 20;
        private readonly byte[] readBuffer; // read buffer
        private readonly int maxReadBufferSize = 256; // size of read buffer
        private int readIndex = 0; // position iin read buffer
        private readonly ComPort comportSetup;
        private int currentBufferLength = 0; // length of received data in read buffer
        private volatile bool cancellationPending = false;
        private volatile bool writeErrorHappens = false;
        private bool dataReady = false;
        private readonly ManualResetEvent dataChunkReadyEvent = new ManualResetEvent(false);
        private readonly ManualResetEvent dataErrorEvent = new ManualResetEvent(false);
        private readonly List<byte[]> receiveStack = new List<byte[]>();
        private bool InDisposed = false;
        private readonly TimeTracer timeTracer = new TimeTracer();


        public event CommonTools.CommonHandlers.OnDataSendHandler OnDataSend;
        public event CommonTools.CommonHandlers.OnDataRecievedHandler OnDataRecieved;
        private bool inWritting = false;

        private readonly object lockObj = new object();
        private readonly object lockReadObj = new object();

        private volatile int errorCount = 0;

        #endregion

        #region Properties (DO NOT EDIT)

        public bool IgnoreReceivedData { get; set; }

        private bool IsErrorHappend()
        {
            bool errorHappend = false;
            if (errorCount > 0 || dataErrorEvent.WaitOne(0, false))
            {
                Thread.Sleep(0);
                dataErrorEvent.Reset();
                errorHappend = true;
            }

            return errorHappend;
        }

        private void InitReadData()
        {
            lock (lockReadObj)
            {
                receiveStack.Clear();
            }
            currentBufferLength = 0;
        }

        public void InitRead()
        {
            InitReadData();
        }

        protected virtual bool IsReadBlockFinished(int tickStart)
        {
            bool finished = false;
            int tickCount = Environment.TickCount;
            if (tickCount - tickStart > DATA_READING_DELAY)
            {
                finished = true;
            }
            return finished;
        }

        public bool IsBufferEqual(byte[] cmpBuffer)
        {
            bool equalBuffer = false;
            int equalByteCount = 0;
            if (currentBufferLength == cmpBuffer.Length)
            {
                for (int i = 0; i < currentBufferLength; i++)
                {
                    if (readBuffer[i] == cmpBuffer[i])
                    {
                        equalByteCount++;
                    }
                }
                if (equalByteCount == currentBufferLength)
                {
                    equalBuffer = true;
                }
            }
            return equalBuffer;
        }

        /// <summary>Read data from meter</summary>
        /// <param name="buffer">Buffer for reading</param>
        /// <returns>Data length of recieved data</returns>
        public int Read(out byte[] buffer)
        {
            int result = 0;

            currentBufferLength = 0;
            bool readTimeout = false;
            errorCount = 0;
            dataErrorEvent.Reset();

            int readTickStart = Environment.TickCount;
            int readTickCount = Environment.TickCount;

            while (true)
            {
                if (cancellationPending)
                {
                    break;
                }

                int stackCount = 0;
                lock (lockReadObj)
                {
                    stackCount = receiveStack.Count;
                }
                if (dataChunkReadyEvent.WaitOne(STEP_WAIT_ANSWER, false) || (stackCount > 0))
                {
                    Thread.Sleep(0);
                    break;
                }

                readTickCount = Environment.TickCount;
                ComPortSettingsBase comSettings = comportSetup.Settings;
                if (readTickCount - readTickStart > comSettings.ReadTimeout)
                {
                    readTimeout = true;
                    break;
                }
            } // while(true)


            if (!readTimeout)
            {
                try
                {
                    while (true)
                    {
                        if (cancellationPending)
                        {
                            break;
                        }
                        Thread.Sleep(0);

                        if (dataChunkReadyEvent.WaitOne(STEP_WAIT_ANSWER, false))
                        {
                            //get start time
                            readTickStart = Environment.TickCount;
                            Thread.Sleep(0);
                            //reset Event
                            dataChunkReadyEvent.Reset();
                        }
                        Thread.Sleep(0);

                        if (IsReadBlockFinished(readTickStart))
                        {
                            lock (lockReadObj)
                            {
                                readIndex = 0;
                                //Copy data from stack to readBuffer
                                for (int i = 0, stackCount = receiveStack.Count; i < stackCount; i++)
                                {
                                    byte[] subBuffer = receiveStack[i];
                                    int length = subBuffer.Length;
                                    if (readIndex + length > readBuffer.Length)
                                    {
                                        break;
                                    }

                                    for (int j = 0; j < length; j++)
                                    {
                                        readBuffer[readIndex + j] = subBuffer[j];
                                    }

                                    readIndex += length;
                                }

                                lock (lockObj)
                                {
                                    currentBufferLength = readIndex;
                                }

                                receiveStack.Clear();

                            }
                            break;
                        }
                    } // while(true)

                    result = readIndex;
                    dataReady = true;
                }
                catch (Exception ex)
                {
                    result = -1;
                }
            }

            cancellationPending = false;

            if (IsErrorHappend())
            {
                readBuffer[0] = 0;
                result = 0;
                currentBufferLength = 0;
            }

            ObjEventArgs evArgs = new ObjEventArgs(currentBufferLength, readBuffer);
            InvokeOnDataRecieved(evArgs);

            if (BufferTransformer != null)
            {
                BufferTransformer.ReadTransformation(readBuffer, ref currentBufferLength, out buffer);
            }
            else
            {
                buffer = readBuffer;
            }

            return currentBufferLength;
        }

        /// <summary>Write data to meter</summary>
        /// <param name="buffer">Buffer to write</param>
        /// <param name="length">Lenght of buffer for writing</param>
        public void Write(byte[] buffer, int length)
        {
            // Stop receiving data
            if (comportSetup != null)
            {
                lock (lockReadObj)
                {
                    comportSetup.DataReceived -= comportSetup_DataReceived;
                }
            }

            Stream dataStream = null;
            bool receiveAttached = false;
            inWritting = true;

            try
            {
                //Write
                if (!writeErrorHappens)
                {
                    if (comportSetup.BaseStream != null)
                    {
                        dataStream = comportSetup.BaseStream;
                    }
                }

                if (dataStream != null)
                {
                    if (comportSetup.BytesToRead > 0)
                    {
                        byte[] dataBuff = new byte[comportSetup.BytesToRead];
                        dataStream.Read(dataBuff, 0, dataBuff.Length);
                    }

                    if (BufferTransformer != null)
                    {
                        BufferTransformer.WriteTransformation(ref buffer, ref length, WriteByte);
                    }

                    ObjEventArgs evArgs = new ObjEventArgs(length, buffer);
                    InvokeOnDataSend(evArgs);

                    InitReadData();

                    //Start receiving data
                    if (comportSetup != null)
                    {
                        comportSetup.DataReceived += comportSetup_DataReceived;
                        receiveAttached = true;
                    }

                    //Write whole buffer
                    dataStream.Write(buffer, 0, length);
                    dataStream = null;
                }
            }
            catch (Exception ex)
            {
                writeErrorHappens = true;
                throw;
            }
            finally
            {
                if (!receiveAttached && comportSetup != null)
                {
                    comportSetup.DataReceived += comportSetup_DataReceived;
                }
                inWritting = false;
            }
        }

        public int ReadByte()
        {
            throw new NotSupportedException();
        }

        public void WriteByte(byte value)
        {
            comportSetup.BaseStream.WriteByte(value);
        }

        public void BreakAsync()
        {
            cancellationPending = true;
        }

        public void ReadAsyncStart()
        {
            Thread.Sleep(10);
        }

        public bool IsReceivedAtLeast(int bytesCount)
        {
            bool aryRes = false;
            lock (lockObj)
            {
                aryRes = (this.currentBufferLength >= bytesCount);
            }

            return aryRes;
        }


        #endregion

        #region Constructors (DO NOT EDIT)

        public ComportCommunicationBase(ComPort comportSetup, int maxBufferSize) 
            : this(comportSetup, null, maxBufferSize)
        { }

        public ComportCommunicationBase(ComPort comportSetup, IBufferTransformer bufferTrasformer, int maxBufferSize)
        {
            //Create a new SerialPort object
            if (comportSetup != null)
            {
                #region Set up and open port

                BufferTransformer = bufferTrasformer;
                maxReadBufferSize = maxBufferSize;

                readBuffer = new byte[maxReadBufferSize];

                this.comportSetup = comportSetup;

                //Attach a method to be called when there
                //is data waiting in the port's buffer
                this.comportSetup.DataReceived += comportSetup_DataReceived;
                this.comportSetup.ErrorReceived += comportSetup_ErrorReceived;
                #endregion
            }

        }

        #region Destructors (DO NOT EDIT)

        ~ComportCommunicationBase()
        {
            if (comportSetup != null)
            {
                comportSetup.DataReceived -= comportSetup_DataReceived;
                comportSetup.ErrorReceived -= comportSetup_ErrorReceived;
            }
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool blnDisposing)
        {
            if (InDisposed == false)
            {
                if (blnDisposing)
                {
                    Close();
                }//not destructor
                if (comportSetup != null)
                {
                    comportSetup.DataReceived -= comportSetup_DataReceived;
                    comportSetup.ErrorReceived -= comportSetup_ErrorReceived;
                }
                InDisposed = true;
            }
        }
        #endregion

        #endregion

        #region Methods (DO NOT EDIT)

        public virtual bool Init()
        {
            return true;
        }

        public bool Open()
        {
            bool result = false;

            WaitFreeConnection();

            writeErrorHappens = false;

            if (comportSetup != null)
            {
                result = comportSetup.Open();
            }  

            return result;
        }


        void comportSetup_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            dataErrorEvent.Set();
            errorCount++;
        }

        void comportSetup_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (IgnoreReceivedData)
            {
                return;
            }

            if (comportSetup.IsOpened)
            {
                lock (lockReadObj)
                {
                    int bytesToRead = comportSetup.BytesToRead;

                    if (comportSetup.BaseStream != null)
                    {

                        if (bytesToRead > 0)
                        {
                            byte[] buffer = new byte[bytesToRead];
                            int readCount = comportSetup.BaseStream.Read(buffer, 0, bytesToRead);
                            if (readCount != bytesToRead)
                            {
                                dataErrorEvent.Set();
                            }
                            else
                            {
                                receiveStack.Add(buffer);
                            }
                        }
                    }
                    else
                    {
                        dataErrorEvent.Set();
                    }

                    timeTracer.Restart();
                    dataChunkReadyEvent.Set();
                }
            }
        }

        private void InvokeOnDataSend(ObjEventArgs arg)
        {
            if (OnDataSend != null)
            {
                OnDataSend(this, arg);
            }
        }

        private void InvokeOnDataRecieved(ObjEventArgs arg)
        {
            if (OnDataRecieved != null)
            {
                OnDataRecieved(this, arg);
            }
        }

        protected ComPortSettingsBase Settings
        {
            get
            {
                return comportSetup.Settings;
            }
            set
            {
                comportSetup.Settings = value;
            }
        }


        protected int Mode
        {
            get
            {
                return comportSetup.Mode;
            }
            set
            {
                comportSetup.Mode = value;
            }
        }

        public bool IsAnyAnswer
        {
            get 
            {
                bool res = dataChunkReadyEvent.WaitOne(STEP_WAIT_ANSWER, false);
                return res;
            }
        }
        
        public bool DataReady
        {
            get { return dataReady; }
        }

        public bool CanSeek
        {
            get { return false; }
        }

        public bool CanReadAsync
        {
            get
            {
                return true;
            }
        }

        public Stream Stream
        {
            get { return comportSetup.BaseStream; }
        }

        public bool IsBusy
        {
            get { return inWritting; }
        }

        private void WaitFreeConnection()
        {
            for (int i = 0; i < 100; i++)
            {
                if (this.IsBusy == false)
                {
                    return;
                }
                Thread.Sleep(10);
            }
        }

        public void Close()
        {
            WaitFreeConnection();

            if (comportSetup != null)
            {
                comportSetup.Close();
            }
        }

        public long Position
        {
            get { return 0; }
            set { throw new NotSupportedException("Change position in the COM port stream is not allowed"); }
        }

        private IBufferTransformer bufferTransformer = null;
        public IBufferTransformer BufferTransformer
        {
            get { return bufferTransformer; }
            set { bufferTransformer = value; }
        }

        const int DATA_READING_DELAY = 75; 
        #endregion
    }
}

/*
 * Reads and writes device frames over a connected Bluetooth service stream, polling the stream for
 * replies instead of using stream callbacks. A caller sends with Write, which first discards
 * waiting bytes and raises OnDataSend. It then calls ReadAsyncStart, which polls for a reply,
 * joins fragments of an M-Bus frame in one shared buffer, sets an event and raises OnDataRecieved.
 * Read waits on that event and hands out the same buffer. BreakAsync sets a flag that every wait
 * loop checks, and a failed write sets a flag that makes the next ReadAsyncStart skip reading
 * once.
 */
using System;
using System.Collections;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using Communications.Bluetooth;
using Communications.Common;
using CommonTools;
using Franson.BlueTools;

namespace Communications.Bluetooth
{
    public class BluetoothCommunication : ICommunicationAsync
    {

        #region Constats declaration

        /// <summary>
        /// Size of the single buffer that every read fills; the fragment loops stop once 255 bytes
        /// are collected, so a longer joined frame is cut off there.
        /// </summary>
        private const int MAX_READ_BUFFER = 256;
        /// <summary>
        /// All times are milliseconds measured with Environment.TickCount. READ_TIMEOUT bounds the
        /// first wait for a reply and the wait in Read, REPEAT_READ_TIMEOUT bounds each wait for a
        /// further fragment, and MAX_PARTS limits how many such waits are made.
        /// </summary>
        private const int READ_TIMEOUT = 500;
        private const int REPEAT_READ_TIMEOUT = 50;
        private const int MAX_PARTS = 5;
        private const int ShortFrameLength = 5;
        #endregion constants

        #region field declaration
            private readonly BluetoothSetup bluetoothSetup = null;
            private readonly RemoteService remoteService = null;
            private bool dataReady = false;
            volatile private bool cancellationPending = false;
            private volatile bool writeErrorHappens = false;
            /// <summary>
            /// Shared by ReadAsyncStart and Read and handed out without copying, so a caller
            /// holding it sees its contents overwritten by the next read cycle.
            /// </summary>
            private  readonly byte[] readBuffer = new byte[MAX_READ_BUFFER];
            private int readLength = 0;
            private readonly ManualResetEvent dataReadyEvent = new ManualResetEvent(false);
            /// <summary>
            /// While this stack holds entries, ReadAsyncStart pushes one more instead of reading;
            /// Read pops one when it times out.
            /// </summary>
            private Stack readRequest = new Stack();
            private IAsyncResult asyncResult = null;
            private volatile int readDelayTicks = 0;
            private volatile bool wasTimeout = false;
        #endregion field declaration

            /// <summary>
            /// Info: Constructor
            /// </summary>
            public BluetoothCommunication(BluetoothSetup bluetoothSetup)
            {
                // The service is read once here; with no setup, remoteService stays null, reads
                // and writes find no stream, and Read times out with -1.
                this.bluetoothSetup = bluetoothSetup;
                if (bluetoothSetup != null)
                {
                    remoteService = bluetoothSetup.ConnectedService;
                }
            }

        #region OnDataRecieved

        public event CommonHandlers.OnDataRecievedHandler OnDataRecieved;

        private void InvokeOnDataRecieved(ObjEventArgs arg)
        {
            var handler = OnDataRecieved;
            if (handler != null) handler(this, arg);
        }

        #endregion OnDataRecieved

        /// <summary>
        /// Polls every 10 ms until the stream holds bytes, BreakAsync is called or maxWaitTime ms
        /// pass, and returns at once for a null or unreadable stream. Only with setTimeoutFlag does
        /// running out of time set wasTimeout, which makes Read give up immediately. The tick
        /// difference stays correct across the TickCount wrap because int subtraction is unchecked
        /// by default.
        /// </summary>
        private void WaitDataReady(ServiceStream currentStream, int maxWaitTime, bool setTimeoutFlag)
        {
            wasTimeout = false;
            if(currentStream != null && currentStream.CanRead)
            {
                int startTicks = Environment.TickCount;
                int currentTicks = startTicks;
                while(true)
                {
                    if(cancellationPending)
                        break;
                    currentTicks = Environment.TickCount;
                    if(currentTicks - startTicks > maxWaitTime)
                    {
                        if(setTimeoutFlag)
                        {
                            wasTimeout = true;
                        }
                        break;
                    }

                    if(currentStream.Length > 0)
                        break;
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Runs one read cycle on the calling thread. It clears the ready event and the cancel
        /// flag, waits up to READ_TIMEOUT ms for the first bytes, joins further fragments, then
        /// sets the event and raises OnDataRecieved. If nothing arrives, the event stays reset, so
        /// Read times out.
        /// </summary>
        public void ReadAsyncStart()
        {
            dataReadyEvent.Reset();
            cancellationPending = false;
            readLength = 0;
            if(readRequest.Count == 0)
            {
                if(!writeErrorHappens)
                {
                    if(remoteService != null)
                    {
                        ServiceStream currentStream = remoteService.Stream;
                        if(currentStream != null)
                        {
                            WaitDataReady(currentStream, READ_TIMEOUT, true);

                            if(currentStream.Length > 0)
                            {
                                // The first chunk always lands at offset 0; later fragments are
                                // appended after totalLength.
                                readLength = currentStream.Read(readBuffer, 0, MAX_READ_BUFFER);

                                int totalLength = readLength;
                                byte firstSign = readBuffer[0];
                                // A chunk of at most five bytes that starts with 0x10 or 0x68 is
                                // taken as the start of a longer frame. Up to five more waits of
                                // 50 ms each are made until more than five bytes have been
                                // collected.
                                if(readLength <= ShortFrameLength &&
                                    firstSign != 0xE5 && (firstSign == 0x10 || firstSign == 0x68))
                                {
                                    int maxTimeout = MAX_PARTS;
                                    while(totalLength <= ShortFrameLength)
                                    {
                                        WaitDataReady(currentStream, REPEAT_READ_TIMEOUT, false);

                                        if(currentStream.Length > 0)
                                        {
                                            // Reading at most MAX_READ_BUFFER - totalLength bytes
                                            // keeps each appended fragment inside the buffer.
                                            readLength = currentStream.Read(readBuffer, totalLength, MAX_READ_BUFFER - totalLength);
                                            totalLength += readLength;
                                        }

                                        maxTimeout--;
                                        if(maxTimeout <= 0 || totalLength >= MAX_READ_BUFFER - 1)
                                            break;
                                    }
                                }

                                if(totalLength > ShortFrameLength && totalLength < MAX_READ_BUFFER)
                                {
                                    MbusHeaderStruct mbusHeaderTemp = new MbusHeaderStruct
                                    {
                                        startId1 = firstSign,
                                        dataLength = readBuffer[1],
                                        dataLengthCopy = readBuffer[2],
                                        startId2 = readBuffer[3]
                                    };

                                    // Long frame header check: both start bytes must be 0x68 and
                                    // both length bytes must match. The frame then holds
                                    // dataLength bytes plus six more. For dataLength 31 and a
                                    // first chunk of 20 bytes, 31 > 14 keeps reading; at 37 bytes,
                                    // 31 > 31 fails and the loop ends.
                                    if(mbusHeaderTemp.startId1 == 0x68 && mbusHeaderTemp.startId2 == 0x68 &&
                                        mbusHeaderTemp.dataLength == mbusHeaderTemp.dataLengthCopy)
                                    {
                                        int maxTimeout = MAX_PARTS;
                                        while(mbusHeaderTemp.dataLength > totalLength - 6)
                                        {
                                            WaitDataReady(currentStream, REPEAT_READ_TIMEOUT, false);

                                            if(currentStream.Length > 0)
                                            {
                                                readLength = currentStream.Read(readBuffer, totalLength, MAX_READ_BUFFER - totalLength);
                                                totalLength += readLength;
                                            }


                                            maxTimeout--;
                                            if(maxTimeout <= 0 || totalLength >= MAX_READ_BUFFER - 1)
                                                break;
                                        }
                                    }
                                }
                                readLength = totalLength;

                                // The event is set before the cancel check, so a waiting Read
                                // wakes even after BreakAsync, then sees cancellationPending and
                                // returns 0.
                                dataReadyEvent.Set();
                                if(!cancellationPending)
                                {
                                    InvokeOnDataRecieved(new ObjEventArgs(readLength, readBuffer));
                                }
                                dataReady = true;

                            }
                        }
                    }
                }
                // A write error blocks exactly one read cycle. Clearing the flag here also lets
                // Write use the stream again.
                writeErrorHappens = false;
            }
            else
            {
                readRequest.Push(readRequest.Count + 1);
            }
        }

        #region OnDataSend

        public event CommonHandlers.OnDataSendHandler OnDataSend;

        private void InvokeOnDataSend(ObjEventArgs arg)
        {
            var handler = OnDataSend;
            if (handler != null) handler(this, arg);
        }

        #endregion OnDataSend

        /// <summary>
        /// Info: reads data from the bluetooth stream
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public int Read(out byte[] buffer)
        {
            // Pauses 20 ms, then waits in 20 ms slices for the event set by ReadAsyncStart. It
            // gives up after READ_TIMEOUT ms, or at once if the last first wait timed out. It
            // returns -1 on timeout, dropping one readRequest entry, and 0 with a null buffer when
            // cancelled. Otherwise it returns readLength with buffer pointing at the shared
            // readBuffer. The event stays set until the next ReadAsyncStart, so a second call
            // returns the same data.
            int result = 0;
            bool timeOut = false;
            buffer = null;

            Thread.Sleep(20);
            int startTicks = Environment.TickCount;
            int currentTicks = startTicks;
            while (true)
            {
                if (cancellationPending)
                {
                    break;
                }

                currentTicks = Environment.TickCount;
                if (wasTimeout || currentTicks - startTicks > READ_TIMEOUT)
                {
                    timeOut = true;
                    if (readRequest.Count > 0)
                        readRequest.Pop();
                    break;
                }

                if (CanReadAsync)
                {
                    if (dataReadyEvent.WaitOne(20, false))
                    {
                        Thread.Sleep(0);
                        break;
                    }
                }
                else
                    break;
                Thread.Sleep(0);
            }

            if (!timeOut)
            {
                if (!cancellationPending)
                {
                    if (CanReadAsync)
                    {
                        buffer = readBuffer;
                        result = readLength;
                    }
                    else
                    {
                        ServiceStream currentStream = null;

                        if (remoteService != null)
                        {
                            currentStream = remoteService.Stream;
                        }
                        
                        if (currentStream != null)
                        {
                            result = currentStream.Read(readBuffer, 0, readBuffer.Length);
                            buffer = readBuffer;
                        }
                    }

                    dataReady = true;
                }
            }
            else
            {
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Info: sends data over the bluetooth stream
        /// </summary>
        /// <param name="buffer"></param>
        public void Write(byte[] buffer, int length)
        {
            // While writeErrorHappens is set, no stream is taken and the call does nothing.
            // Otherwise any bytes already waiting are discarded so leftovers are not taken as the
            // reply, OnDataSend is raised, and length bytes are written.
            try
            {
                ServiceStream currentStream = null;
                if (!writeErrorHappens)
                {

                    if (remoteService != null)
                    {
                        currentStream = remoteService.Stream;
                    }
                }

                if (currentStream != null)
                {
                    if (currentStream.Length > 0)
                    {
                        // Length - 1 + 1 equals Length, so every pending byte is read into this
                        // buffer and dropped.
                        byte[] buf = new byte[currentStream.Length - 1 + 1];
                        currentStream.Read(buf, 0, buf.Length);
                    }
                    var arg = new ObjEventArgs(length, buffer);
                    InvokeOnDataSend(arg);
                    currentStream.Write(buffer, 0, length);
                    readDelayTicks = Environment.TickCount;
                    currentStream = null;
                }
            }
            catch (Exception e)
            {
                if (bluetoothSetup != null)
                {
                    // The failure is reported to the setup with the BluetoothReadError code and
                    // Warning severity. The flag is set so the next read cycle is skipped, and the
                    // exception is still rethrown to the caller.
                    bluetoothSetup.InvokeOnError(new ErrorEventArgs(e, (int)BluetoothSetup.Errors.BluetoothReadError, ErrorEventArgs.Severity.Warning));
                }
                writeErrorHappens = true;
                throw;
            }
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <returns></returns>
        public int ReadByte()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="value"></param>
        public void WriteByte(byte value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reports how many bytes are waiting in the connected stream rather than a position; the
        /// setter always throws.
        /// </summary>
        public long Position
        {
            get
            {
               long result = 0;
                if(remoteService!= null && remoteService.Stream != null)
               result = bluetoothSetup.ConnectedService.Stream.Length;
                return result;
            }

            set
            {
                throw new NotSupportedException(MultiLang.ml.ml_string(1, "Die Änderungsposition im Bluetooth Strom wird nicht erlaubt"));
            }
        }

        /// <summary>
        /// Only sets the flag; the polling in WaitDataReady and Read notices it within about 10 to
        /// 20 ms.
        /// </summary>
        public void BreakAsync()
        {
            cancellationPending = true;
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
            get { return true; }
        }

        public System.IO.Stream Stream
        {
            get { return bluetoothSetup.ConnectedService.Stream; }
        }

        /// <summary>
        /// Info: Tha basic device setup
        /// </summary>
        public BluetoothSetup DeviceSetup
        {
            get { return bluetoothSetup; }
        }

        public RemoteService DeviceService
        {
            get { return remoteService; }
        }

        /// <summary>
        /// Open and Close both always throw NotSupportedException.
        /// </summary>
        public bool Open()
        {
            throw new NotSupportedException();
        }

        public void Close()
        {
            throw new NotSupportedException();
        }

        public bool IgnoreReceivedData { get; set; }

        private delegate void AsyncCallerVoidParam();
    }
}

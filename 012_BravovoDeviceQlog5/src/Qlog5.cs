/*
 * Drives a dongle over a stream of SLIP-framed Kerner messages, using worker threads that Start
 * creates. Callers queue requests, and the writer thread sends them one at a time, blocking after
 * each until the reader signals an answer, a timeout or cancellation. The reader decodes each
 * frame, routes it by runtime type to a HandleMessage or HandleParameter overload, updates
 * properties and queues events for the dispatcher thread. A reader or writer failure cancels
 * everything and closes the stream. A joining thread then raises Error and calls the finished
 * callback.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ACT46Lib.Logging;
using Bravovo.Device.Qlog5.Parameters;
using Bravovo.Device.Qlog5.Parameters.Enums;
using Bravovo.Protocol.Kerner;
using Bravovo.Protocol.Kerner.Slip;

namespace Bravovo.Device.Qlog5
{
    public class Qlog5 : IDisposable
    {
        /// <summary>
        /// Milliseconds the writer waits for each command's answer; the value is also shown in the
        /// timeout message.
        /// </summary>
        public const int Timeout = 5000;

        private static readonly ILog Logger = LogManager.Current.GetLogger(typeof (Qlog5));
        private static readonly ILog RawLogger = LogManager.RawData.GetLogger(typeof (Qlog5));
        /// <summary>
        /// The SLIP transcoder reads and writes this stream, and Shutdown closes it to unblock both
        /// threads.
        /// </summary>
        private readonly Stream _stream;
        private readonly Qlog5Parameters _parameters;
        private readonly SlipTranscoder _slipTranscoder;
        private readonly KernerTranscoder _kernerTranscoder;
        /// <summary>
        /// Written by the reader thread just before _answerReceived is set, and read by the writer
        /// thread after its wait returns.
        /// </summary>
        private volatile bool _requestWasSuccessful = default(bool);
        private QWirelessMBusModes _wirelessMBusMode;

        /// <summary>
        /// Requests from any caller thread. The writer takes one, sends it and waits for its answer
        /// before taking the next.
        /// </summary>
        private readonly BlockingCollection<MessageItem> _outputQueue = new BlockingCollection<MessageItem>();
        /// <summary>
        /// Event invocations run in order on the dispatcher thread, so slow subscribers do not hold
        /// up frame reading.
        /// </summary>
        private readonly BlockingCollection<Action> _dispatcherQueue = new BlockingCollection<Action>();
        /// <summary>
        /// An auto-reset event, so a successful WaitAny consumes the signal and each answer
        /// releases the writer only once.
        /// </summary>
        private readonly AutoResetEvent _answerReceived = new AutoResetEvent(false);
        /// <summary>
        /// An internal source linked to the caller's token. Shutdown can therefore cancel all
        /// threads without cancelling the caller's token.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private CancellationTokenRegistration _parentCancellationRegistration;
        /// <summary>
        /// Touched only by the dispatcher thread; used to limit backlog warnings.
        /// </summary>
        private int lastQueueWarningTick = 0;

        /// <summary>
        /// Flags are combined for RequestParameterValue, where each set flag queues one get
        /// request. For example, BatteryStatus | Time = 0x11 queues two requests.
        /// </summary>
        [Flags]
        public enum Parameters
        {
            Invalid = 0,
            None = 0,
            BatteryStatus = 0x01,
            BatteryChargeLevel = 0x02,
            WirelessMBusMode = 0x04,
            VendorRevision = 0x08,
            Time = 0x10,
            BatteryChargeLevelInPercent = 0x20,
            All = BatteryStatus | BatteryChargeLevel | WirelessMBusMode | VendorRevision | Time | BatteryChargeLevelInPercent,
        }

        /// <summary>
        /// Raised on the dispatcher thread.
        /// </summary>
        public event EventHandler<Qlog5ParameterChangedEventArgs> ParameterChanged;

        /// <summary>
        /// Raised on the dispatcher thread for each received M-Bus message.
        /// </summary>
        public event EventHandler<MBusMessageReceivedArgs> MBusMessageReceived;

        /// <summary>
        /// Raised on the joining thread after all three worker threads have ended, with an
        /// AggregateException of what they threw.
        /// </summary>
        public event ErrorEventHandler Error;

        /// <summary>
        /// Raised directly on the reader thread for every frame, before decoding, so a slow handler
        /// delays reading.
        /// </summary>
        public event EventHandler DataReceived;

        /// <summary>
        /// No I/O happens until Start is called.
        /// </summary>
        public Qlog5(Stream stream_, Qlog5Parameters parameters_)
        {
            _stream = stream_;
            _parameters = parameters_;
            _slipTranscoder = new SlipTranscoder(stream_);
            _kernerTranscoder = new KernerTranscoder(parameters_.ParameterTranscoder);
        }

        /// <summary>
        /// Collects the exception of each worker thread so none escapes a thread unhandled. A
        /// ConcurrentBag is used because several threads may add at the same time.
        /// </summary>
        class ExceptionCatcher
        {
            public void Run(Action action_)
            {
                try
                {
                    action_.Invoke();
                }
                catch (Exception ex)
                {
                    _catchedExceptions.Add(ex);
                }
            }

            public AggregateException AsAggregateException()
            {
                return new AggregateException(_catchedExceptions);
            }

            public bool HasExceptions
            {
                get { return !_catchedExceptions.IsEmpty; }
            }

            private readonly ConcurrentBag<Exception> _catchedExceptions = new ConcurrentBag<Exception>();
        }

        /// <summary>
        /// Cancelling the caller's token cancels the internal source. listeningFinished_ runs on
        /// the joining thread only after the reader, writer and dispatcher have all ended, and
        /// after Error if anything was thrown.
        /// </summary>
        public void Start(CancellationToken cancellationToken_, Action listeningFinished_)
        {
            _cancellationTokenSource = new CancellationTokenSource();
            _parentCancellationRegistration = cancellationToken_.Register(_cancellationTokenSource.Cancel);
            var cancellationToken = _cancellationTokenSource.Token;
            var exceptionCatcher = new ExceptionCatcher();
            // The reader runs at the highest thread priority. Each worker body goes through the
            // catcher, so its exception is stored for the joining thread.
            var readerThread = new Thread(() => exceptionCatcher.Run(() => ReaderTask(cancellationToken))) { Priority = ThreadPriority.Highest };
            var writerThread = new Thread(() => exceptionCatcher.Run(() => WriterTask(cancellationToken)));
            var dispatcherThread = new Thread(() => exceptionCatcher.Run(() => DispatcherTask(cancellationToken)));
            var listeningFinishedThread = new Thread(() =>
            {
                readerThread.Join();
                writerThread.Join();
                dispatcherThread.Join();

                if (exceptionCatcher.HasExceptions)
                {
                    OnError(exceptionCatcher.AsAggregateException());
                }

                listeningFinished_.Invoke();
            });

            readerThread.Start();
            writerThread.Start();
            listeningFinishedThread.Start();
            dispatcherThread.Start();
        }

        /// <summary>
        /// Runs queued actions in order. Take throws OperationCanceledException on cancellation,
        /// which ends the loop. A handler exception ends this thread and is stored by the catcher.
        /// </summary>
        private void DispatcherTask(CancellationToken cancellationToken_)
        {
            try
            {
                while (!cancellationToken_.IsCancellationRequested)
                {
                    var action = _dispatcherQueue.Take(cancellationToken_);
                    action.Invoke();

                    var now = Environment.TickCount;
                    var queueCount = _dispatcherQueue.Count;
                    // Warns at most once per 3000 ms of TickCount while more than 50 actions are
                    // waiting. For example, a backlog of 60 at tick 10000, with the last warning
                    // at 6000, logs and sets the mark to 10000.
                    if (queueCount > 50 && now - lastQueueWarningTick > 3000)
                    {
                        lastQueueWarningTick = now;
                        Logger.Warning("Packet processing queue contains {0} items.", queueCount);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is ok
            }

        }

        /// <summary>
        /// Set to false when the writer starts and to true in the writer's finally block.
        /// </summary>
        private volatile bool _canCloseConnection;
        /// <summary>
        /// Stop does not cancel anything itself. Unless the token was cancelled or the writer
        /// failed first, it waits the full 3 seconds before closing.
        /// </summary>
        public void Stop(Action closeConnection_)
        {
            // Spin until the dongle is ready to close the connection or 3 seconds have passed
            SpinWait.SpinUntil(() => _canCloseConnection, TimeSpan.FromSeconds(3));

            // Always close the stream in any case, just in case
            closeConnection_.Invoke();
        }

        /// <summary>
        /// Queues one get request per set flag, in this fixed order. Replies arrive later and are
        /// reported through ParameterChanged; for example, All queues six requests.
        /// </summary>
        public void RequestParameterValue(Parameters parameters_)
        {
            if (parameters_.HasFlag(Parameters.BatteryStatus))
            {
                Write(_parameters.GetBatteryStatus);
            }
            if (parameters_.HasFlag(Parameters.BatteryChargeLevel))
            {
                Write(_parameters.GetBatteryChargeLevel);
            }
            if (parameters_.HasFlag(Parameters.WirelessMBusMode))
            {
                Write(_parameters.GetWirelessMBusMode);
            }
            if (parameters_.HasFlag(Parameters.VendorRevision))
            {
                Write(_parameters.GetVersion);
            }
            if (parameters_.HasFlag(Parameters.Time))
            {
                Write(_parameters.GetTime);
            }
            if (parameters_.HasFlag(Parameters.BatteryChargeLevelInPercent))
            {
                Write(_parameters.GetBatteryChargeLevelInPercent);
            }
        }

        private void Write(KernerMessage message_)
        {
            _outputQueue.Add(new MessageItem(message_, null));
        }

        /// <summary>
        /// onSuccess_ runs on the writer thread only after the dongle answers this request
        /// positively.
        /// </summary>
        private void Write(WirelessMBusModeParameter message_, Action onSuccess_)
        {
            _outputQueue.Add(new MessageItem(message_, onSuccess_));
        }

        private struct MessageItem
        {
            public MessageItem(KernerMessage message_, Action onSuccess_)
            {
                _message = message_;
                _onSuccess = onSuccess_;
            }

            private readonly KernerMessage _message;
            private readonly Action _onSuccess;

            public KernerMessage Message
            {
                get { return _message; }
            }

            public Action OnSuccess
            {
                get { return _onSuccess; }
            }
        }

        private void WriterTask(CancellationToken cancellationToken_)
        {
            Logger.Debug("WriterTask started");
            _canCloseConnection = false;
            var sw = new Stopwatch();
            try
            {
                // One buffer is reused for every message, and SetLength(0) clears the previous
                // one.
                var memoryStream = new MemoryStream();
                var waitHandles = new WaitHandle[]
                {
                    _answerReceived,
                    cancellationToken_.WaitHandle
                };

                while (!cancellationToken_.IsCancellationRequested)
                {
                    var item = _outputQueue.Take(cancellationToken_);
                    if (Logger.IsDebugEnabled)
                        Logger.Debug("Sending " + item.Message);

                    memoryStream.SetLength(0);
                    _kernerTranscoder.Write(memoryStream, item.Message);
                    memoryStream.Position = 0;

                    if (RawLogger.IsDebugEnabled)
                    {
                        // GetBuffer can be longer than the data, so only Length bytes are logged.
                        var buffer = memoryStream.GetBuffer();
                        RawLogger.Debug("Send " + BitConverter.ToString(buffer, 0, (int)memoryStream.Length));
                    }

                    // Reset event but don't read out signal in case it is already signaled
                    _answerReceived.Reset();

                    var stopWatch = new Stopwatch();
                    try
                    {
                        if (Logger.IsDebugEnabled) stopWatch.Restart();
                        _slipTranscoder.Write(memoryStream);
                        if (Logger.IsDebugEnabled)
                        {
                            stopWatch.Stop();
                            Logger.Debug("Sent " + stopWatch.Elapsed);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A disposed or ended stream during cancellation ends the loop quietly.
                        // Any other failure, or one without cancellation, is rethrown.
                        if (ex is ObjectDisposedException || ex is EndOfStreamException)
                        {
                            // This can happen if we are shutting down
                            if (cancellationToken_.IsCancellationRequested)
                            {
                                break;
                            }
                        }

                        throw;
                    }

                    if (Logger.IsDebugEnabled) sw.Restart();

                    // Index 0 means an answer arrived, 1 means cancellation, and WaitTimeout means
                    // the Timeout elapsed.
                    var result = WaitHandle.WaitAny(waitHandles, Timeout);

                    if (Logger.IsDebugEnabled) sw.Stop();

                    switch (result)
                    {
                        case 0:
                            if (Logger.IsDebugEnabled)
                                Logger.Debug("Answer received within {0} ms", sw.ElapsedMilliseconds);

                            if (!_requestWasSuccessful)
                            {
                                // A negative answer ends the writer through the general catch,
                                // which shuts down all threads.
                                throw new KernerCommandFailedException(MultiLang.ml.ml_string(4, "Ein Befehl konnte vom Dongle nicht verarbeitet werden."));
                            }

                            if (item.OnSuccess != null)
                            {
                                item.OnSuccess();
                            }
                            break;
                        case 1:
                            // After this pause, the loop condition sees the cancellation and
                            // exits.
                            Thread.Sleep(1000);
                            break;
                        case WaitHandle.WaitTimeout:
                            // With IgnoreCommandTimeout set, the unanswered request is dropped and
                            // the next queued one is sent.
                            if (!IgnoreCommandTimeout)
                            {
                                throw new TimeoutException(String.Format(MultiLang.ml.ml_string(3, "Zeitüberschreitung: Der Dongle hat innerhalb von {0} ms nicht geantwortet."), Timeout));
                            }
                            else
                            {
                                Logger.Warning("No response from Qlog after {0} ms!", Timeout);
                            }
                            break;
                        default:
                            throw new InvalidOperationException("Unknown WaitHandle result");
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is ok
            }
            catch (Exception ex)
            {
                Logger.Exception("Task stopped because of unhandled exception", ex, LogLevels.Error);
                // Cancels the other threads and closes the stream before rethrowing to the
                // catcher.
                Shutdown();
                // We don't handle exceptions here but rethrow them and let the joining Thread handle it
                throw;
            }
            finally
            {
                // Lets a waiting Stop proceed, whether the writer ended normally or not.
                _canCloseConnection = true;
                Logger.Debug("WriterTask ended");
            }
        }

        public string Version { get; private set; }

        public QWirelessMBusModes WirelessMBusMode
        {
            get { return _wirelessMBusMode; }
            // The stored value does not change here. It changes, and the event is raised, only
            // after the dongle confirms the write; until then the getter returns the last
            // confirmed or reported mode.
            set
            {
                Write(new WirelessMBusModeParameter() { Mode = value }, () =>
                {
                    _wirelessMBusMode = value;
                    RaiseParameterChanged(Parameters.WirelessMBusMode);
                });
            }
        }

        /// <summary>
        /// Setting this changes only the local copy; nothing is sent to the dongle.
        /// </summary>
        public DateTime DeviceTime { get; set; }

        public bool IsDeviceTimeValid { get; private set; }

        public Qlog5BatteryStatus BatteryStatus { get; private set; }

        public float BatteryVoltage { get; private set; }

        public int BatteryChargeLevelInPercent { get; private set; }

        /// <summary>
        /// Read by the writer each time a request times out.
        /// </summary>
        public bool IgnoreCommandTimeout { get; set; }

        private void ReaderTask(CancellationToken cancellationToken_)
        {
            Logger.Debug("ReaderTask started");
            try
            {
                var sw = new Stopwatch();
                while (!cancellationToken_.IsCancellationRequested)
                {
                    Logger.Debug("ReadNextFrame()");
                    sw.Restart();
                    // Blocks until a full frame arrives, which the transcoder then exposes as
                    // Frame for logging and decoding.
                    _slipTranscoder.ReadNextFrame(cancellationToken_, true);
                    Logger.Debug("ReadNextFrame() returned " + sw.Elapsed);

                    var dataReceived = DataReceived;
                    if (dataReceived != null)
                        dataReceived.Invoke(this, EventArgs.Empty);

                    if (RawLogger.IsDebugEnabled)
                    {
                        var buffer = _slipTranscoder.Frame.GetBuffer();
                        RawLogger.Debug("Recv " + BitConverter.ToString(buffer, 0, (int)_slipTranscoder.Frame.Length));
                    }

                    Logger.Debug("HandleFrame()");
                    sw.Restart();
                    HandleFrame(_slipTranscoder.Frame);
                    Logger.Debug("HandleFrame() returned " + sw.Elapsed);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is ok
            }
            catch (Exception ex)
            {
                Logger.Exception("Task stopped because of unhandled exception", ex, LogLevels.Error);
                Shutdown();
                // We don't handle exceptions here but rethrow them and let the joining Thread handle it
                throw;
            }
            finally
            {
                Logger.Debug("ReaderTask ended");
            }
        }

        /// <summary>
        /// Called by the reader or the writer, possibly both. Closing the stream unblocks pending
        /// reads and writes, and an error on close is ignored.
        /// </summary>
        private void Shutdown()
        {
            _cancellationTokenSource.Cancel();
            try
            {
                _stream.Close();
            }
            catch (Exception)
            {
            }
        }

        private void OnError(Exception ex_)
        {
            var handler = Error;
            if (handler != null) handler.Invoke(this, new ErrorEventArgs(ex_));
        }

        private void HandleFrame(Stream frame_)
        {
            if (Logger.IsTraceEnabled)
                Logger.Trace("Received frame of {0} bytes", frame_.Length);

            // A null result is dropped. Otherwise dynamic dispatch picks the HandleMessage
            // overload for the runtime type, with the KernerMessage overload catching unmatched
            // types.
            var kernerMessage = _kernerTranscoder.Read(frame_);
            if (kernerMessage != null)
                HandleMessage((dynamic)kernerMessage);
        }

        private void HandleMessage(KernerMessage message_)
        {
            Logger.Error("Got unknown KernerMessage: " + message_.GetType());
        }

        private void HandleMessage(MBusMessage message_)
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug("Received MBus message: C: 0x{0:X2}; CI: 0x{1:X2}; Payload length: {2}", message_.Control, message_.ControlInformation, message_.Payload == null ? 0 : message_.Payload.Length);

            // Invoke on user thread
            var handler = MBusMessageReceived;
            if (handler != null)
                _dispatcherQueue.Add(() => handler.Invoke(this, new MBusMessageReceivedArgs(message_)));
        }

        private void HandleMessage(StatusMessage message_)
        {
            Logger.Debug("Received Status for NetworkId {0} = {1}", message_.NetworkId, message_.Status);

            // Only a status for network 0 completes the pending command; other statuses are only
            // logged.
            if (message_.NetworkId == 0)
            {
                SetAnswerReceived(message_.Status);
            }
        }

        private void HandleMessage(KernerParameter parameter_)
        {
            // Every parameter type the transcoder can return needs a HandleParameter overload
            // here, otherwise the runtime binder throws and the reader stops. A parameter reply
            // always counts as a successful answer.
            HandleParameter((dynamic)parameter_);
            SetAnswerReceived(true);
        }

        private void SetAnswerReceived(bool successful_)
        {
            // The result is stored before the event is set, so the released writer reads the value
            // that belongs to this answer.
            _requestWasSuccessful = successful_;
            _answerReceived.Set();
        }

        private void HandleParameter(BatteryStatusParameter parameter_)
        {
            BatteryStatus = parameter_.Status;
            RaiseParameterChanged(Parameters.BatteryStatus);
            Logger.Debug("Received BatteryStatus = " + BatteryStatus);
        }
        private void HandleParameter(BatteryChargeLevelParameter parameter_)
        {
            BatteryVoltage = parameter_.BatteryVoltage;
            RaiseParameterChanged(Parameters.BatteryChargeLevel);
            Logger.Debug("Received BatteryVoltage = " + BatteryVoltage);
        }
        private void HandleParameter(BatteryChargeLevelInPercentParameter parameter_)
        {
            BatteryChargeLevelInPercent = parameter_.BatteryChargeLevelInPercent;
            RaiseParameterChanged(Parameters.BatteryChargeLevelInPercent);
            Logger.Debug("Received BatteryChargeLevelInPercent = " + BatteryChargeLevelInPercent);
        }

        private void HandleParameter(VersionParameter parameter_)
        {
            Version = parameter_.Version;
            RaiseParameterChanged(Parameters.VendorRevision);
            Logger.Debug("Received Version = " + Version);
        }

        private void HandleParameter(WirelessMBusModeParameter parameter_)
        {
            // Unsolicited or requested, a mode reply updates the mode directly without going
            // through the setter's queue.
            _wirelessMBusMode = parameter_.Mode;
            RaiseParameterChanged(Parameters.WirelessMBusMode);
            Logger.Debug("Received WirelessMBusMode = " + _wirelessMBusMode);
        }

        private void HandleParameter(TimeParameter parameter_)
        {
            DeviceTime = parameter_.Time;
            IsDeviceTimeValid = parameter_.IsValid;
            RaiseParameterChanged(Parameters.Time);
            Logger.Debug("Received Time = " + DeviceTime + "; IsValid = " + IsDeviceTimeValid);
        }

        private void RaiseParameterChanged(Parameters parameter_)
        {
            EventHandler<Qlog5ParameterChangedEventArgs> handler = ParameterChanged;
            // Queued to the dispatcher so subscribers run off the reader thread.
            if (handler != null) _dispatcherQueue.Add(() => handler.Invoke(this, new Qlog5ParameterChangedEventArgs(parameter_)));
        }

        /// <summary>
        /// Does not stop the threads or close the stream. The source is null when Start was never
        /// called.
        /// </summary>
        public void Dispose()
        {
            _answerReceived.Dispose();
            _parentCancellationRegistration.Dispose();
            if (_cancellationTokenSource != null)
                _cancellationTokenSource.Dispose();
        }
    }
}

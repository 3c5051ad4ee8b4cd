/*
 * Runs one readout session against a data collector. StartReadout checks the parameters on the
 * caller's thread, then on a background task connects through ConnectionHelper (up to three
 * attempts), creates a session cancellation source and calls the subclass's StartCore. Subclasses
 * pass data up through OnMBusData and OnDongleData, which convert DescriptionItem trees into
 * MBusItem trees for the IReadoutHandler, and end the session with OnReadoutEnded. StopReadout
 * cancels the session token and runs StopCore on another task. The _isReadoutRunning flag makes
 * Shutdown and the error and ending callbacks act once per session. WTZReadoutController drives a
 * DeviceWtzMb over MbusProtocolAsync in mode S1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using ACT46Lib.Connection;
using CommonTools;
using Communications.Common;
using MBusInteractionLib;
using MbusLib;

namespace ACT46Lib.Readout
{
    internal abstract class ReadoutController : ISupportedReadoutDevice
    {
        private readonly IReadoutHandler _readoutHandler;
        private System.Threading.CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Set true as soon as StartReadout passes validation and cleared by Shutdown. IsRunning,
        /// by contrast, becomes true only after StartCore succeeds.
        /// </summary>
        private bool _isReadoutRunning;

        public bool IsRunning { get; private set; }

        public abstract bool CanConnectTo(DataCollectorId dataCollectorId_);

        public abstract DataCollectorConfiguration GetConfiguration(DataCollectorId dataCollectorId_);

        /// <summary>
        /// Null when no parameters have been set or they carry no DataCollectorId.
        /// </summary>
        public string DeviceName { get { return ConnectionParameters == null || ConnectionParameters.DataCollectorId == null ? null : ConnectionParameters.DataCollectorId.Name; } }

        protected ConnectionHelper Connection { get; private set; }
        protected ICommunicationAsync Communication { get; private set; }
        protected System.Threading.CancellationToken CancellationToken { get; private set; }
        protected ConnectionParameters ConnectionParameters { get; private set; }

        protected abstract bool IsBluetoothWorkaroundNecessary();

        protected ReadoutController(IReadoutHandler readoutHandler_)
        {
            _readoutHandler = readoutHandler_;
        }

        public virtual void AdjustConnectionParameters(ConnectionParameters parameters_) { }

        public void StartReadout(ConnectionParameters connectionParameters_, System.Threading.CancellationToken cancellationToken_)
        {
            // Validation throws on the caller's thread, before any task starts or state changes.
            CheckConnectionParameters(connectionParameters_);

            ConnectionParameters = connectionParameters_;
            _isReadoutRunning = true;

            // Do the initiation in a seperate task to avoid cluttering the UI thread
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    try
                    {
                        // Also stored in the Connection property, so Disconnect and Shutdown can
                        // reach it.
                        var connectionHelper = Connection = new ConnectionHelper(connectionParameters_, IsBluetoothWorkaroundNecessary());
                        int numberOfTries = 0;
                        // Connect is tried at most three times. After the third failure,
                        // numberOfTries reaches 3 and the loop stops. Cancellation is checked
                        // before each attempt.
                        while (!cancellationToken_.IsCancellationRequested && !connectionHelper.Connect(true) && ++numberOfTries < 3)
                        {
                        }

                        if (connectionHelper.IsConnected && !cancellationToken_.IsCancellationRequested)
                        {
                            // The session has its own cancellation source, so the caller's token
                            // only affects the connect phase; StopReadout cancels this one.
                            _cancellationTokenSource = new System.Threading.CancellationTokenSource();
                            CancellationToken = _cancellationTokenSource.Token;
                            Communication = Connection.Connector.Communication;
                            if (StartCore())
                            {
                                IsRunning = true;
                                // Returning here skips OnReadoutStartingFailed, and the finally
                                // block sees IsRunning true, so the connection stays open.
                                return;
                            }
                        }
                        else if (connectionHelper.IsConnected)
                        {
                            // Connected, but cancellation was requested, so the link is closed and
                            // the start is reported as failed.
                            connectionHelper.Disconnect();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are reported only while the session is still marked active. After
                        // Shutdown has run they are dropped.
                        if (_isReadoutRunning)
                        {
                            _readoutHandler.OnReadoutError(ex);
                        }
                    }

                    if (_isReadoutRunning)
                    {
                        // Reached when connecting failed, cancellation was requested, StartCore
                        // returned false or an exception was thrown.
                        _readoutHandler.OnReadoutStartingFailed();
                    }
                }
                finally
                {
                    if (!IsRunning)
                    {
                        Shutdown();
                    }
                }
            });
        }

        /// <summary>
        /// Requires parameters with a DataCollectorId, a USB or Bluetooth connection type, and for
        /// Bluetooth a non-empty device name and MAC address.
        /// </summary>
        protected virtual void CheckConnectionParameters(ConnectionParameters connectionParameters_)
        {
            if (connectionParameters_ == null || connectionParameters_.DataCollectorId == null)
            {
                throw new ArgumentNullException();
            }
            if (connectionParameters_.ConnectionType != ConnectionTypes.USB && connectionParameters_.ConnectionType != ConnectionTypes.Bluetooth)
            {
                throw new System.ComponentModel.InvalidEnumArgumentException("ConnectionType");
            }
            if (connectionParameters_.ConnectionType == ConnectionTypes.Bluetooth)
            {
                if (string.IsNullOrEmpty(connectionParameters_.DeviceName) || string.IsNullOrEmpty(connectionParameters_.DeviceMacAddress))
                {
                    throw new ArgumentException("Bluetooth connection: DeviceName and DeviceMacAddress must be valid.");
                }
            }
        }

        /// <summary>
        /// Allows the ReadoutController to inform the UI if the device is initialized and ready for communication.
        /// Can trigger UI changes.
        /// </summary>
        protected void OnInitializationFinished()
        {
            _readoutHandler.OnReadoutStarted();
        }

        protected abstract bool StartCore();

        public void StopReadout()
        {
            // Reads the field once, because Shutdown may clear it concurrently. If Shutdown has
            // already disposed the source, the ObjectDisposedException from Cancel is ignored.
            var cts = _cancellationTokenSource;
            if (cts != null)
            {
                try
                {
                    cts.Cancel();
                }
                catch (ObjectDisposedException)
                {
                }
            }
            
            // StopCore runs on a pool thread and StopReadout returns without waiting. Its
            // exceptions go to the handler through OnError.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    StopCore();
                }
                catch (Exception ex)
                {
                    OnError(ex);
                }
            });
        }

        protected abstract void StopCore();

        /// <summary>
        /// Has no effect once the session is inactive. The order is Shutdown, then clearing
        /// IsRunning, then notifying the handler, so a second call does nothing.
        /// </summary>
        protected void OnReadoutEnded(ReadoutStoppingReason reason_)
        {
            if (_isReadoutRunning)
            {
                Shutdown();
                IsRunning = false;

                _readoutHandler.OnReadoutEnded(reason_);
            }
        }

        /// <summary>
        /// Disconnects, disposes the session cancellation source and clears the running flag. The
        /// flag makes repeated calls no-ops.
        /// </summary>
        private void Shutdown()
        {
            if (_isReadoutRunning)
            {
                Disconnect();

                if(_cancellationTokenSource!=null)
                {
                    _cancellationTokenSource.Dispose();
                    _cancellationTokenSource = null;
                }
                _isReadoutRunning = false;
            }
        }

        protected void Disconnect()
        {
            var connection = Connection;
            if (connection != null)
            {
                connection.Disconnect();
                // Clearing the property makes a second Disconnect call skip the helper.
                Connection = null;
            }
        }

        public void OnMBusData(MbusRWItemBase userData_)
        {
            _readoutHandler.OnMbusData(CreateMBusValueList(userData_.GetList()));
        }

        protected void OnDongleData(MbusRWItemBase userData_)
        {
            _readoutHandler.OnDongleData(CreateMBusValueList(userData_.GetList()));
        }

        protected void OnWirelessMBusModeChanged(WirelessMBusModes newMode_)
        {
            _readoutHandler.OnWirelessMBusModeChanged(newMode_);   
        }

        /// <summary>
        /// Converts recursively. A null or empty list gives null, so leaf items carry null
        /// children. Every element must be a DescriptionItem or the cast throws. Only the three RWM
        /// counter ids also pass the item name.
        /// </summary>
        private static IEnumerable<MBusItem> CreateMBusValueList(IList srcItems_)
        {
            if(srcItems_==null || srcItems_.Count == 0)
            {
                return null;
            }

            var values = new MBusItem[srcItems_.Count];
            for(var i=0; i<values.Length; ++i)
            {
                var item = (DescriptionItem)srcItems_[i];
                if(IsItemIdRWMCounter(item.Id))
                {
                    values[i] = new MBusItem(item.Id, item.Valid, item.Value, item.MeasureUnit, item.Name, CreateMBusValueList(item.Children));
                }
                else
                {
                    values[i] = new MBusItem(item.Id, item.Valid, item.Value, item.MeasureUnit, CreateMBusValueList(item.Children));
                }
            }

            return values;
        }

        private static bool IsItemIdRWMCounter(int Id)
        {
            switch (Id)
            {
                case 0x000108FC: //RWM-Counter1
                case 0x0001097C: //RWM-Counter2
                case 0x00010A7C: //RWM-Counter3
                    return true;
            }
            return false;
        }

        protected void OnError(Exception ex_)
        {
            _readoutHandler.OnReadoutError(ex_);
        }
    }

    internal class WTZReadoutController : ReadoutController
    {
        private MbusProtocolAsync _protocol;
        private readonly Devices.DeviceWtzMb _deviceWtzMb = new Devices.DeviceWtzMb();

        private static readonly Logging.ILog RawLogger = Logging.LogManager.RawData.GetLogger(typeof(WTZReadoutController));

        public WTZReadoutController(IReadoutHandler readoutHandler_) : base(readoutHandler_) { }

        /// <summary>
        /// Accepts only an exact AlbatrosId match.
        /// </summary>
        public override bool CanConnectTo(DataCollectorId dataCollectorId_)
        {
            return dataCollectorId_.AlbatrosId == "0811.0001.0010";
        }

        public override DataCollectorConfiguration GetConfiguration(DataCollectorId dataCollectorId_)
        {
            if(CanConnectTo(dataCollectorId_))
            {
                // Offers only mode S1, with the serial number as decimal text as the
                // identification. Other collectors get null.
                return new DataCollectorConfiguration(new []{WirelessMBusModes.S1}, dataCollectorId_.SerialNumber.ToString());
            }
            return null;
        }

        /// <summary>
        /// Replaces the base checks entirely. The only rule left is that a USB connection needs a
        /// non-empty ComPort.
        /// </summary>
        protected override void CheckConnectionParameters(ConnectionParameters connectionParameters_)
        {
            if((connectionParameters_.ConnectionType == ConnectionTypes.USB) && string.IsNullOrEmpty(connectionParameters_.ComPort))
            {
                throw new ArgumentNullException();
            }
        }

        protected override bool IsBluetoothWorkaroundNecessary()
        {
            return false;
        }

        protected override bool StartCore()
        {
            Communication.IgnoreReceivedData = false;

            // Removing before adding keeps at most one subscription if StartCore runs again on
            // this instance. Raw byte logging is attached only when debug logging is on.
            Communication.OnDataRecieved -= Communication_OnDataRecieved;
            Communication.OnDataSend -= Communication_OnDataSend;
            if(RawLogger.IsDebugEnabled)
            {
                Communication.OnDataRecieved += Communication_OnDataRecieved;
                Communication.OnDataSend += Communication_OnDataSend;
            }

            Communication.IgnoreReceivedData = false;
            // A new protocol object is built on the current Communication for each start.
            _protocol = new MbusProtocolAsync(Communication);
            _deviceWtzMb.Protocol = _protocol;
            
            _deviceWtzMb.OnReadMobCompleted -= DeviceWtzOnReadMobCompleted;
            _deviceWtzMb.OnReadMobCompleted += DeviceWtzOnReadMobCompleted;
            _deviceWtzMb.OnReadDevCompleted -= DeviceWtzOnReadDevCompleted;
            _deviceWtzMb.OnReadDevCompleted += DeviceWtzOnReadDevCompleted;
            _deviceWtzMb.OnReadFinished -= DeviceWtzOnReadFinished;
            _deviceWtzMb.OnReadFinished += DeviceWtzOnReadFinished;
            _deviceWtzMb.OnReadAnswerCompleted -= DeviceWtzMbOnReadAnswerCompleted;
            _deviceWtzMb.OnReadAnswerCompleted += DeviceWtzMbOnReadAnswerCompleted;
            // Reading starts before mode S1 is reported to the handler. StartCore always reports
            // success.
            _deviceWtzMb.StartReading();
            OnWirelessMBusModeChanged(WirelessMBusModes.S1);
            
            return true;
        }

        protected override void StopCore()
        {
            // Only requests cancellation. The session end is reported later through
            // DeviceWtzOnReadFinished.
            _deviceWtzMb.CancelReadAsync();
        }

        private void Communication_OnDataSend(object sender_, ObjEventArgs arg_)
        {
            // Logs the first IntData bytes as hex, so bytes 0x10 and 0x5B give "Send 10-5B".
            RawLogger.Debug("Send " + BitConverter.ToString((byte[])arg_.Data, 0, arg_.IntData));
        }

        private void Communication_OnDataRecieved(object sender_, ObjEventArgs arg_)
        {
            RawLogger.Debug("Recv " + BitConverter.ToString((byte[])arg_.Data, 0, arg_.IntData));
        }
        
        private void DeviceWtzMbOnReadAnswerCompleted(object sender_, ObjEventArgs arg_)
        {
        }

        private void DeviceWtzOnReadFinished(object sender_, IntEventArgs arg_)
        {
            // Finish code 0x09 ends the session with reason Request, and every other code ends it
            // with Error.
            if(arg_.IntData != 0x09) /* != cancelled by user aka success. */
            {
                OnReadoutEnded(ReadoutStoppingReason.Error);
            }
            else
            {
                OnReadoutEnded(ReadoutStoppingReason.Request);
            }

            // After the session ends, all handlers attached in StartCore are detached.
            Communication.OnDataRecieved -= Communication_OnDataRecieved;
            Communication.OnDataSend -= Communication_OnDataSend;
            _deviceWtzMb.OnReadMobCompleted -= DeviceWtzOnReadMobCompleted;
            _deviceWtzMb.OnReadDevCompleted -= DeviceWtzOnReadDevCompleted;
            _deviceWtzMb.OnReadFinished -= DeviceWtzOnReadFinished;
            _deviceWtzMb.OnReadAnswerCompleted -= DeviceWtzMbOnReadAnswerCompleted;
        }

        private void DeviceWtzOnReadDevCompleted(object sender_, ObjEventArgs arg_)
        {
            // Data that is not an MbusTelegramUserData is ignored.
            var dtg = arg_.Data as MbusTelegramUserData;
            if(dtg!=null)
            {
                OnMBusData(dtg);
            }
        }

        private void DeviceWtzOnReadMobCompleted(object sender_, ObjEventArgs arg_)
        {
            var dtg = arg_.Data as MbusTelegramUserData;
            if(dtg!=null)
            {
                // Each Mob telegram first signals the handler that the readout has started and
                // then passes on the dongle data.
                OnInitializationFinished();
                OnDongleData(dtg);
            }
        }
    }
}

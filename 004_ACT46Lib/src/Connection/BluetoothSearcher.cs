/*
 * Finds nearby Bluetooth devices through a BluetoothSetup from the BlueTools library and reports
 * each one as ConnectionData. Apply then turns a chosen entry into Bluetooth ConnectionParameters.
 * SearchCore opens the setup, starts asynchronous discovery and blocks on a ManualResetEventSlim
 * until the completion or error handler sets it. Cancelling the token asks the setup to cancel
 * discovery. The setup is disposed in a finally block whether or not Open succeeded.
 */
using CommonTools;
using Communications.Bluetooth;
using Franson.BlueTools;

namespace ACT46Lib.Connection
{
    internal class BluetoothSearcher : DeviceSearcher
    {
        private BluetoothSetup _setup;
        private System.Threading.ManualResetEventSlim _searchFinished;


        /// <summary>
        /// Copies only Name and MacAddress into the parameters, so ComPort and the other settings
        /// keep their defaults.
        /// </summary>
        public override ConnectionParameters Apply(ConnectionData connectionData_)
        {
            var info = connectionData_;
            return new ConnectionParameters 
            {
                ConnectionType = ConnectionTypes.Bluetooth,
                DeviceName = info.Name,
                DeviceMacAddress = info.MacAddress
            };        
        }

        protected override void SearchCore(System.Threading.CancellationToken cancellationToken_)
        {
            // The setup is kept both in a local and in the field: the local is what the finally
            // block disposes, and the field is what the handlers and the cancellation callback
            // use.
            var setup = _setup = new BluetoothSetup();
            try
            {
                _setup.OnError += setup_OnError;
                _setup.OnDeviceDiscovered += setup_OnDeviceDiscovered;
                _setup.OnDeviceDiscoveryStarted += setup_OnDeviceDiscoveryStarted;
                _setup.OnDeviceDiscoveryCompleted += setup_OnDeviceDiscoveryCompleted;

                // If Open returns false, no discovery runs and the method returns at once, after
                // disposing the setup.
                if (_setup.Open())
                {
                    // The event is created before discovery starts, so a completion or error
                    // raised right away has something to set.
                    _searchFinished = new System.Threading.ManualResetEventSlim(false);
                    _setup.DiscoverDevicesAsync();
                    // Once the token is cancelled, this asks the setup to stop discovery. The wait
                    // below still ends only when the completion or error handler sets the event.
                    cancellationToken_.Register(() => _setup.CancelDeviceDiscoveryAsync());

                    if (cancellationToken_.IsCancellationRequested)
                    {
                        _setup.CancelDeviceDiscoveryAsync();
                    }

                    // Blocks the calling thread with no timeout until
                    // setup_OnDeviceDiscoveryCompleted or setup_OnError calls Set.
                    _searchFinished.Wait();
                    _searchFinished.Dispose();
                    // Clearing the field makes a later error event skip the disposed wait handle.
                    _searchFinished = null;
                }
            }
            finally
            {
                if (setup != null)
                {
                    setup.Dispose();
                }
            }
        }

        private void setup_OnError(object sender, ErrorEventArgs arg)
        {
            // Reads the field once, so a concurrent clear between the null check and Set cannot
            // cause a NullReferenceException.
            var searchFinished = _searchFinished;
            if (searchFinished != null)
            {
                searchFinished.Set();
            }
        }

        /// <summary>
        /// Called when device discovery has started.
        /// </summary>
        /// <param name="sender">The BlueTools instance.</param>
        /// <param name="eventArgs">Empty arguments.</param>
        public void setup_OnDeviceDiscoveryStarted(object sender, BlueToolsEventArgs eventArgs)
        {
        }

        /// <summary>
        /// Called whenever a device has been discovered.
        /// </summary>
        /// <param name="sender">The BlueTools instance.</param>
        /// <param name="eventArgs">Event arguments containing the discovered device.</param>
        public void setup_OnDeviceDiscovered(object sender, BlueToolsEventArgs eventArgs)
        {
            var deviceEvtArgs = eventArgs as DiscoveryEventArgs;
            if (deviceEvtArgs != null)
            {
                // Assumes every discovery is a Device. Trimming removes surrounding parentheses
                // from the address text, so "(X)" becomes "X".
                var device = (Device)deviceEvtArgs.Discovery;
                var ci = new ConnectionData(this) { Name = device.Name, MacAddress = device.Address.ToString().Trim('(', ')') };
                OnNewDeviceFound(ci);
            }
        }

        /// <summary>
        /// Called when device discovery is completed.
        /// </summary>
        /// <param name="sender">The BlueTools instance.</param>
        /// <param name="eventArgs">Empty arguments.</param>
        public void setup_OnDeviceDiscoveryCompleted(object sender, BlueToolsEventArgs eventArgs)
        {
            // Releases the Wait in SearchCore.
            _searchFinished.Set();
        }
    }
}

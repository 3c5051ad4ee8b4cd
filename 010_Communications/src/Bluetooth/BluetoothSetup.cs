using Franson.BlueTools;

namespace Communications.Bluetooth
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows.Forms;

    using CommonTools;

    /// <summary>
    /// Klasse für die Bluetooth Funktionalität.
    /// </summary>
    public class BluetoothSetup : IDisposable, IErrorEvent
    {
        /// <summary>
        /// Name des Dienstes, über den die Kommunikation läuft.
        /// </summary>
        private const String DEF_SERVICE_NAME = "COM1";

        /// <summary>
        /// Error Ausgabe falls BlueTools.dll nicht gefunden wird.
        /// </summary>
        private static string StrBlueToolsDllNotFound = MultiLang.ml.ml_string(17, "Die Datei \"BlueTools.dll\" wurde nicht gefunden. Bitte installieren Sie das Programm neu oder nehmen Sie Kontakt mit BRAVOVO GmbH auf, um das Problem zu beheben. ");

        /// <summary>
        /// Event of occured errors.
        /// </summary>
        public event CommonHandlers.OnErrorHandler OnError;

        /// <summary>
        /// Error codes for this <see cref="BluetoothSetup"/> class.
        /// </summary>
        public enum Errors
        {
            /// <summary>
            /// Kein Fehler.
            /// </summary>
            None,

            /// <summary>
            /// Keine Details.
            /// </summary>
            NoDetails,

            /// <summary>
            /// The bluetooth DLL not found
            /// </summary>
            BluetoothDllNotFound,

            /// <summary>
            /// The bluetooth wrong lic file
            /// </summary>
            WrongLicense,

            /// <summary>
            /// The bluetooth initialising
            /// </summary>
            BluetoothInitialising,

            /// <summary>
            /// The bluetooth device connection
            /// </summary>
            BluetoothDeviceConnection,

            /// <summary>
            /// Zu viele Bluetooth Radios.
            /// </summary>
            TooManyBluetoothRadio,

            /// <summary>
            /// Nur Widcomm und Microsoft Stacks sind unterstützt
            /// </summary>
            WidcommOrMicrosoftStackIsSupported,

            /// <summary>
            /// Fehle beim Schleißen der Bluetooth Verbindung.
            /// </summary>
            ErrorOnClose,

            /// <summary>
            /// Device Discovered nur im Geöffneten Netz möglich.
            /// </summary>
            DeviceDiscoveredPossibleOnOpenedNetwork,

            /// <summary>
            /// Um die Gerätsuche durchführen zu können, muss das Event <see cref="OnDeviceDiscovered"/> definiert sein.
            /// </summary>
            YouMustDefineEventOnDeviceDiscovered,

            /// <summary>
            /// Geräte vervindung nur im Geöffneten Netz möglich.
            /// </summary>
            ConnectDevicePossibleOnOpenedNetwork,

            /// <summary>
            /// Invalid license exception.
            /// </summary>
            FbInvalidLicense,

            /// <summary>
            /// Stack overflow error.
            /// </summary>
            FbStackException,

            /// <summary>
            /// Device not discovered error
            /// </summary>
            FbNotDiscovered,

            /// <summary>
            /// Device lookup is already running exception
            /// </summary>
            FbLookupPending,

            /// <summary>
            /// Device SDP lookup timed out
            /// </summary>
            FbLookupTimedOut,

            /// <summary>
            /// Generic SetLink timeout error
            /// </summary>
            FbConnectionFailed,

            /// <summary>
            /// Generic SetLink peer rejected error
            /// </summary>
            FbConnectionRejected,

            /// <summary>
            /// Authentication denied by the device
            /// </summary>
            FbNotAuthorized,

            /// <summary>
            /// Already opened port number
            /// </summary>
            FbAlreadyOpened,

            /// <summary>
            /// Cannot close Not opened port number
            /// </summary>
            FbNotOpened,

            /// <summary>
            /// PortOpen request timeout
            /// </summary>
            FbPeerTimeout,

            /// <summary>
            /// Cannot create new port for port number
            /// </summary>
            FbAlreadyAcquired,

            /// <summary>
            /// Cannot send/receive data, link is down
            /// </summary>
            FbLineError,

            /// <summary>
            /// Service is not advertised
            /// </summary>
            FbServiceNotAdvertised,

            /// <summary>
            /// Device Firmware error
            /// </summary>
            FbDeviceError,

            /// <summary>
            /// Can't format address
            /// </summary>
            FbAddressFormatException,

            /// <summary>
            /// Sdp record locked
            /// </summary>
            FbSdpRecordLocked,

            /// <summary>
            /// Failed to refreeze sdp node
            /// </summary>
            FbInvalidSdpType,

            /// <summary>
            /// Fehler beim Lesen oder Schreiben des Bluetooth Datenstroms.
            /// </summary>
            BluetoothReadError
        }

        /// <summary>
        /// Returns the string representation as readable <see langword="error"/>.
        /// </summary>
        /// <param name="errorId">
        /// The <see langword="int"/> errorId that leads to an <see langword="reason"/>.
        /// </param>
        /// <returns>
        /// A readable <see langword="error"/> message.
        /// </returns>
        public string ErrorCodeToString(int errorId)
        {
            string retval = MultiLang.ml.ml_string(2, "unbekannt");
            switch ((Errors)errorId)
            {
                case Errors.None:
                    retval = MultiLang.ml.ml_string(3, "Kein Fehler");
                    break;
                case Errors.BluetoothDllNotFound:
                    retval = StrBlueToolsDllNotFound;
                    break;
                case Errors.NoDetails:
                    retval = MultiLang.ml.ml_string(4, "Keine Details ");
                    break;
                case Errors.WrongLicense:
                    retval = MultiLang.ml.ml_string(5, "Falsche Bluetooth Bibliothekslizenz");
                    break;
                case Errors.BluetoothInitialising:
                    retval = MultiLang.ml.ml_string(6, "Bluetooth-Initialisierung");
                    break;
                case Errors.BluetoothDeviceConnection:
                    retval = MultiLang.ml.ml_string(7, "Bluetooth-Gerät-Verbindung");
                    break;
                case Errors.TooManyBluetoothRadio:
                    retval = MultiLang.ml.ml_string(8, "Zu viele Bluetooth Geräte");
                    break;
                case Errors.WidcommOrMicrosoftStackIsSupported:
                    retval = MultiLang.ml.ml_string(9, "Unterstützte Bluetoothstacks: Widcomm und Microsoft");
                    break;
                case Errors.ErrorOnClose:
                    retval = MultiLang.ml.ml_string(10, "Fehler beim Schließen der Bluetooth-Verbindung");
                    break;
                case Errors.DeviceDiscoveredPossibleOnOpenedNetwork:
                    retval = MultiLang.ml.ml_string(11, "Die Gerätesuche ist nur bei offenem Netzwerk möglich.");
                    break;
                case Errors.YouMustDefineEventOnDeviceDiscovered:
                    retval = MultiLang.ml.ml_string(12, "Um die Gerätsuche durchführen zu können, muss das Event OnDeviceDiscovered definiert sein.");
                    break;
                case Errors.ConnectDevicePossibleOnOpenedNetwork:
                    retval = MultiLang.ml.ml_string(39, "Geräte vervindung nur im Geöffneten Netz möglich.");
                    break;
                case Errors.FbInvalidLicense:
                    retval = MultiLang.ml.ml_string(21, "Ungültige Bluetooth-Lizenz");
                    break;
                case Errors.FbStackException:
                    retval = MultiLang.ml.ml_string(22, "Stacküberlauf");
                    break;
                case Errors.FbNotDiscovered:
                    retval = MultiLang.ml.ml_string(23, "Bluetooth: Geräte befindet sich nicht in Reichweite.");
                    break;
                case Errors.FbLookupPending:
                    retval = MultiLang.ml.ml_string(24, "Bluetooth: Die Gerätesuche ist noch aktiv.");
                    break;
                case Errors.FbLookupTimedOut:
                    retval = MultiLang.ml.ml_string(25, "Bluetooth: Die Gerätesuche ist fehlgeschlagen - Timeout.");
                    break;
                case Errors.FbConnectionFailed:
                    retval = MultiLang.ml.ml_string(26, "Bluetooth: Die Verbindung zum  WTZ.MB konnte nicht aufgebaut werden");
                    break;
                case Errors.FbConnectionRejected:
                    retval = MultiLang.ml.ml_string(27, "Bluetooth: Die Verbindung zum Gerät wurde zurückgewiesen.");
                    break;
                case Errors.FbNotAuthorized:
                    retval = MultiLang.ml.ml_string(28, "Bluetooth: Die Verbindung ist nicht autorisiert.");
                    break;
                case Errors.FbAlreadyOpened:
                    retval = MultiLang.ml.ml_string(29, " Bluetooth: Die Verbindung ist bereits geöffnet.");
                    break;
                case Errors.FbNotOpened:
                    retval = MultiLang.ml.ml_string(30, "Bluetooth: Die Verbindung ist nicht geöffnet.");
                    break;
                case Errors.FbPeerTimeout:
                    retval = MultiLang.ml.ml_string(31, "Bluetooth: Timeout");
                    break;
                case Errors.FbAlreadyAcquired:
                    retval = MultiLang.ml.ml_string(32, "Bluetooth: Bereits erworben");
                    break;
                case Errors.FbLineError:
                    retval = MultiLang.ml.ml_string(33, "Bluetooth: Fehler in der Verbindung");
                    break;
                case Errors.FbServiceNotAdvertised:
                    retval = MultiLang.ml.ml_string(34, "Bluetooth: Der angeforderte Dienst wird nicht unterstützt.");
                    break;
                case Errors.FbDeviceError:
                    retval = MultiLang.ml.ml_string(35, "Bluetooth: Gerätefehler.");
                    break;
                case Errors.FbAddressFormatException:
                    retval = MultiLang.ml.ml_string(36, "Bluetooth: Fehler bei der Addressierung.");
                    break;
                case Errors.FbSdpRecordLocked:
                    retval = MultiLang.ml.ml_string(37, "Bluetooth: Sdp record Locked");
                    break;
                case Errors.FbInvalidSdpType:
                    retval = MultiLang.ml.ml_string(38, "Bluetooth: Invalid Sdp Type");
                    break;
                case Errors.BluetoothReadError:
                    retval = MultiLang.ml.ml_string(40, "Bluetooth: Fehler bei der Datenübertragung");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return retval;
        }

        /// <summary>
        /// Triggert das <see cref="OnDeviceDiscoveryStarted"/> Event.
        /// </summary>
        /// <value>
        /// The <see cref="OnDeviceDiscoveryStarted"/> Event triggered.
        /// </value>
        public event BlueToolsEventHandler OnDeviceDiscoveryStarted;

        /// <summary>
        /// Triggert das <see cref="OnDeviceDiscovered"/> Event.
        /// </summary>
        /// <value>
        /// The <see cref="OnDeviceDiscovered"/> Event triggered.
        /// </value>
        public event BlueToolsEventHandler OnDeviceDiscovered;

        /// <summary>
        /// Triggert das <see cref="OnDeviceDiscoveryCompleted"/> Event.
        /// </summary>
        /// <value>
        /// The <see cref="OnDeviceDiscoveryCompleted"/> Event triggered.
        /// </value>
        public event BlueToolsEventHandler OnDeviceDiscoveryCompleted;

        /// <summary>
        /// Triggert das <see cref="OnDeviceLost"/> Event.
        /// </summary>
        /// <value>
        /// The <see cref="OnDeviceLost"/> Event triggered.
        /// </value>
        public event BlueToolsEventHandler OnDeviceLost;

        /// <summary>
        /// Der Name des Gerätes.
        /// </summary>
        private string deviceName = string.Empty;

        /// <summary>
        /// Die Mac-Addresse des Gerätes.
        /// </summary>
        private string deviceMacAddress = string.Empty;

        /// <summary>
        /// Gibt an ob die Verbindung zum übergebenen Gerät hergestellt wurde oder nicht;
        /// </summary>
        private bool deviceConnected = false;

        /// <summary>
        /// Die Verbindung zum Bluetooth Netzwerk.
        /// </summary>
        private Network network = null;

        /// <summary>
        /// Der Dienst auf dem die Kommunikation läuft.
        /// </summary>
        private RemoteService remoteService = null;

        /// <summary>
        /// Der <see langword="int"/> Wert der des Signalstärke
        /// </summary>
        private int signalStrength = -999;

        /// <summary>
        /// Offene Verbindung?
        /// </summary>
        private static bool opened = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="BluetoothSetup"/> class.
        /// </summary>
        public BluetoothSetup()
        {
            // Verbindung ist noch nicht ofen.
            Opened = false;
        }

        /// <summary>
        /// Öffnet die Verbindung zum Bluetooth Gerät.
        /// </summary>
        /// <returns>
        /// Gibt an, ob die Verbindung zum Gerät mit dem angegebenen Namen offen ist oder nicht.
        /// </returns>
        public bool Open()
        {
            return this.Open(null);
        }

        /// <summary>
        /// Öffnet die Verbindung zum Bluetooth Gerät.
        /// </summary>
        /// <param name="parentWindow">
        /// The parent window.
        /// </param>
        /// <returns>
        /// Gibt an, ob die Verbindung zum Gerät mit dem angegebenen Namen offen ist oder nicht.
        /// </returns>
        public bool Open(Control parentWindow)
        {
            bool opened = false;

            // Die Verbindung wurde nicht geöffnet bzw. das <see cref="Network"/> Objekt ist null.
            if (!Opened || this.network == null)
            {
                try
                {
                    // Falls bereits ein Netzwerk existiert.
                    if (this.network != null)
                    {
                        this.Close();

                        // Das alte <see cref="Network"/> Objekt wird entsorgt.
                        this.network = null;
                    }

                    // Cursor als Warte-Zeiger anzeigen
                    Application.UseWaitCursor = true;
                    Application.DoEvents();

                    // Überprüfen ob der verwendete Bluetoothstack unterstützt wird.
                    if (!CommonTools.Singleton<BluetoothManager>.Object.IsSupportedStack())
                    {
                        this.InvokeOnError(new ErrorEventArgs((int)Errors.WidcommOrMicrosoftStackIsSupported, ErrorEventArgs.Severity.Critical));
                    }

                    // Die erforderliche Lizenz setzen.
                    try
                    {
                        CommonTools.Singleton<BluetoothManager>.Object.SetLicense();
                    }
                    catch (Exception ex)
                    {
                        this.InvokeOnError(new ErrorEventArgs(ex, (int)Errors.WrongLicense, ErrorEventArgs.Severity.Notice));
                    }

                    // Überprüfen ob die Anzahl der Netzwerke nicht überschritten wurde.
                    if (!CommonTools.Singleton<BluetoothManager>.Object.IsNetworkCountValid())
                    {
                        this.InvokeOnError(new ErrorEventArgs((int)Errors.TooManyBluetoothRadio, ErrorEventArgs.Severity.Fatal));
                    }
                    else
                    {
                        // Netzwerk, mit dem das Programm mit einem Gerät verbunden werden soll (Alle Geräte in der Reichweite).
                        this.network = CommonTools.Singleton<BluetoothManager>.Object.GetNetwork();

                        if (this.network != null)
                        {
                            // Die Events mit den Handlern verbinden.
                            this.network.DeviceDiscoveryStarted += this.network_OnDeviceDiscoveryStarted;
                            this.network.DeviceDiscovered += this.network_OnDeviceDiscovered;
                            this.network.DeviceDiscoveryCompleted += this.network_OnDeviceDiscoveryCompleted;
                            this.network.DeviceLost += this.network_OnDeviceLost;

                            if (this.network.IsHardwareAvailable)
                            {
                                opened = true;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("BlueTools.dll"))
                    {
                        this.InvokeOnError(new ErrorEventArgs((int)Errors.BluetoothDllNotFound, ErrorEventArgs.Severity.Notice));
                    }
                    else
                    {
                        this.InvokeOnError(new ErrorEventArgs(e, (int)Errors.BluetoothInitialising, ErrorEventArgs.Severity.Exception));
                    }
                }
                finally
                {
                    // Mouspointer wieder zurücksetzen.
                    Application.UseWaitCursor = false;
                    Application.DoEvents();
                }

                Opened = opened;
            }
            else
            {
                opened = Opened;
            }

            return opened;
        }

        /// <summary>
        /// Offt eine Verbindung zum Bluetooth Gerät mit der angegebenen <see cref="deviceMacAddress"/>.
        /// </summary>
        /// <param name="deviceName">
        /// Der Anzeigename des <see cref="RemoteDevice"/>s.
        /// </param>
        /// <param name="deviceMacAddress">
        /// Die Mac-Addresse des <see cref="RemoteDevice"/>s.
        /// </param>
        /// <returns>
        /// Gibt an, ob die Verbindung zum Gerät hergestellt wurde.
        /// </returns>
        public bool OpenConnection(string deviceName, string deviceMacAddress)
        {
            var retVal = false;

            // Die zu öffnenden Einstellungen merken.
            this.deviceName = deviceName;
            this.deviceMacAddress = deviceMacAddress;

            try
            {
                // Cursor als Warte-Zeiger anzeigen
                Application.UseWaitCursor = true;

                RemoteDevice device = null;

                // ggf. logische Verbindung aufbauen
                if (Opened && this.network != null)
                {
                    // die Adressen der Eingabe aufbereiten
                    var address = new Address(string.Format("({0})", this.deviceMacAddress));

                    // existiert bereits eine Verbindung zum Gerät?
                    foreach (var remoteDevice in this.network.Devices)
                    {
                        if (remoteDevice.Name == deviceName && Equals(remoteDevice.Address, address))
                        {
                            device = remoteDevice;
                            break;
                        }
                    }

                    // wenn noch keine Verbindung zum Gerät besteht, dann mit dem Gerät verbinden
                    if (device == null)
                    {
                        device = this.network.ConnectDevice(address, this.deviceName);
                    }

                    // wenn das Gerät erfolgreich erreichbar ist
                    if (device != null)
                    {
                        // Signalstärke des Gerätes merken.
                        this.signalStrength = device.SignalStrength;

                        // Kommunikationskanal des Gerätes anlegen
                        var channel = new Address(address, 1);
                        this.remoteService = device.ConnectService(channel.ServiceChannelNumber, DEF_SERVICE_NAME);

                        // wenn der Kommunikationskanal erfolgreich angelegt wurde, dann warten bis der Datenstrom verfügbar ist
                        if (this.remoteService != null)
                        {
                            var timer = Stopwatch.StartNew();

                            while (true)
                            {
                                try
                                {
                                    if (this.remoteService.Stream != null)
                                    {
                                        retVal = true;
                                        break;
                                    }
                                }
                                catch (Exception)
                                {
                                }

                                if (timer.ElapsedMilliseconds < 3000)
                                {
                                    Thread.Sleep(250);
                                    continue;
                                }

                                break;
                            }
                        }
                    }
                }
                else
                {
                    this.InvokeOnError(new ErrorEventArgs((int)Errors.ConnectDevicePossibleOnOpenedNetwork, ErrorEventArgs.Severity.Exception));
                }
            }
            catch (BlueToolsException ex)
            {
                Errors error = Errors.BluetoothDeviceConnection;
                switch (ex.ErrorCode)
                {
                    case ErrorCode.FbInvalidLicense:
                        error = Errors.FbInvalidLicense;
                        break;
                    case ErrorCode.FbStackException:
                        error = Errors.FbStackException;
                        break;
                    case ErrorCode.FbNotDiscovered:
                        error = Errors.FbNotDiscovered;
                        break;
                    case ErrorCode.FbLookupPending:
                        error = Errors.FbLookupPending;
                        break;
                    case ErrorCode.FbLookupTimedOut:
                        error = Errors.FbLookupTimedOut;
                        break;
                    case ErrorCode.FbConnectionFailed:
                        error = Errors.FbConnectionFailed;
                        break;
                    case ErrorCode.FbConnectionRejected:
                        error = Errors.FbConnectionRejected;
                        break;
                    case ErrorCode.FbNotAuthorized:
                        error = Errors.FbNotAuthorized;
                        break;
                    case ErrorCode.FbAlreadyOpened:
                        error = Errors.FbAlreadyOpened;
                        break;
                    case ErrorCode.FbNotOpened:
                        error = Errors.FbNotOpened;
                        break;
                    case ErrorCode.FbPeerTimeout:
                        error = Errors.FbPeerTimeout;
                        break;
                    case ErrorCode.FbAlreadyAcquired:
                        error = Errors.FbAlreadyAcquired;
                        break;
                    case ErrorCode.FbLineError:
                        error = Errors.FbLineError;
                        break;
                    case ErrorCode.FbServiceNotAdvertised:
                        error = Errors.FbServiceNotAdvertised;
                        break;
                    case ErrorCode.FbDeviceError:
                        error = Errors.FbDeviceError;
                        break;
                    case ErrorCode.FbAddressFormatException:
                        error = Errors.FbAddressFormatException;
                        break;
                    case ErrorCode.FbSdpRecordLocked:
                        error = Errors.FbSdpRecordLocked;
                        break;
                    case ErrorCode.FbInvalidSdpType:
                        error = Errors.FbInvalidSdpType;
                        break;
                    default:
                        error = Errors.BluetoothDeviceConnection;
                        break;
                }
                this.InvokeOnError(new ErrorEventArgs((int)error, ErrorEventArgs.Severity.Exception));
            }
            catch (Exception ex)
            {
                this.InvokeOnError(new ErrorEventArgs(ex, (int)Errors.BluetoothDeviceConnection, ErrorEventArgs.Severity.Exception));
            }
            finally
            {
                Application.UseWaitCursor = false;
            }

            this.deviceConnected = retVal;

            return retVal;
        }

        /// <summary>
        /// Liefert den aktuell verbundenen Kommunikationsdienst.
        /// </summary>
        /// <value>
        /// Der aktuell verbundenen Kommunikationsdienst.
        /// </value>
        public RemoteService ConnectedService { get { return this.remoteService; } }

        /// <summary>
        /// Gibt an ob die Verbindung noch geöffnet oder geschllossen ist.
        /// </summary>
        /// <value>
        /// <c>true</c> if opened; otherwise, <c>false</c>.
        /// </value>
        public static bool Opened
        {
            get
            {
                return opened;
            }

            private set
            {
                opened = value;
            }
        }

        /// <summary>
        /// Schließt die Verbindung zum Bluetooth Gerät.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }

        /// <summary>
        /// Schließt die Verbindung zum Bluetooth Gerät.
        /// </summary>
        public void Close()
        {
            try
            {
                Opened = false;

                if (this.network != null)
                {
                    this.network.DeviceDiscoveryStarted -= this.network_OnDeviceDiscoveryStarted;
                    this.network.DeviceDiscovered -= this.network_OnDeviceDiscovered;
                    this.network.DeviceDiscoveryCompleted -= this.network_OnDeviceDiscoveryCompleted;
                    this.network.DeviceLost -= this.network_OnDeviceLost;
                }
            }
            catch (Exception e)
            {
                this.InvokeOnError(new ErrorEventArgs(e, (int)Errors.ErrorOnClose, ErrorEventArgs.Severity.Fatal));
            }
        }

        /// <summary>
        /// Schließt die Bluetooth verbindung.
        /// </summary>
        public void Shutdown()
        {
            // Shut down the bluetooth network.
            CommonTools.Singleton<BluetoothManager>.Object.Shutdown();
        }

        /// <summary>
        /// Wird die Hardware gefunden oder nicht.
        /// </summary>
        /// <returns>
        /// Gibt falls gefunden <see langword="true"/> zurück falls gefunden, sonst <see langword="false"/>.
        /// </returns>
        public bool IsHardwareAvailable()
        {
            bool hwisAvailable = false;

            try
            {
                // Wennn gewünschter Bluetoothstack nicht unterstützt wird.
                if (!CommonTools.Singleton<BluetoothManager>.Object.IsSupportedStack())
                {
                    this.InvokeOnError(new ErrorEventArgs((int)Errors.WidcommOrMicrosoftStackIsSupported, ErrorEventArgs.Severity.Critical));
                }

                // Lizenz setzen.
                try
                {
                    CommonTools.Singleton<BluetoothManager>.Object.SetLicense();
                }
                catch (Exception ex)
                {
                    this.InvokeOnError(new ErrorEventArgs(ex, (int)Errors.WrongLicense, ErrorEventArgs.Severity.Notice));
                }

                // Das Netzwerk zum verarbeiten.
                Network network = CommonTools.Singleton<BluetoothManager>.Object.GetNetwork();

                // Wird ein Gerät mit dem Netzwerk gefunden ?
                if (network != null)
                {
                    hwisAvailable = network.IsHardwareAvailable;
                }
            }
            catch (Exception e)
            {
                if (e.Message.Contains("BlueTools.dll"))
                {
                    throw new DllNotFoundException(StrBlueToolsDllNotFound);
                }
                else
                    throw;
            }

            return hwisAvailable;
        }

        /// <summary>
        /// Wir die Hardware gefunden und ist sie verbunden.
        /// </summary>
        /// <returns>
        /// Gibt falls gefunden und verbunden <see langword="true"/> sonst <see langword="false"/> zurück.
        /// </returns>
        public bool IsHardwareConnectedAndAvailable()
        {
            bool retVal = false;
            if (Opened && this.network != null)
            {
                retVal = this.network.IsHardwareAvailable;
            }

            return retVal;
        }

        /// <summary>
        /// Startet das Finden von in der Umgebung vorhandenen Bluetooth Geräte.
        /// </summary>
        public void DiscoverDevicesAsync()
        {
            if (Opened && this.network != null)
            {
                if (this.OnDeviceDiscovered == null)
                {
                    this.InvokeOnError(new ErrorEventArgs((int)Errors.YouMustDefineEventOnDeviceDiscovered, ErrorEventArgs.Severity.Exception));
                }
                else
                {
                    this.network.DiscoverAll = true;
                    this.network.DiscoverDevicesAsync();
                }
            }
            else
            {
                this.InvokeOnError(new ErrorEventArgs((int)Errors.DeviceDiscoveredPossibleOnOpenedNetwork, ErrorEventArgs.Severity.Exception));
            }
        }

        /// <summary>
        /// Stoppt das Finden von in der Umgebung vorhandenen Bluetooth Geräte.
        /// </summary>
        public void CancelDeviceDiscoveryAsync()
        {
            if (Opened && this.network != null)
            {
                this.network.CancelDeviceDiscovery();
            }
        }

        /// <summary>
        /// Information an alle Subscriber des Events schicken wenn ein Fehler aufgetreten ist.
        /// </summary>
        /// <param name="arg">Information die gesendet werden soll.</param>
        internal void InvokeOnError(ErrorEventArgs arg)
        {
            if (this.OnError != null)
            {
                this.OnError(this, arg);
            }
        }

        /// <summary>
        /// Sendet eine Benachrichtigung an alle Verbraucher des Ereignisses.
        /// </summary>
        /// <param name="eventArgs">
        /// Das auszugebende Ereignis.
        /// </param>
        private void InvokeDeviceLost(BlueToolsEventArgs eventArgs)
        {
            if (this.OnDeviceLost != null)
            {
                this.OnDeviceLost(this, eventArgs);
            }
        }

        /// <summary>
        /// Sendet eine Benachrichtigung an alle Verbraucher des Ereignisses.
        /// </summary>
        /// <param name="eventArgs">
        /// Das auszugebende Ereignis.
        /// </param>
        private void InvokeDeviceDiscoveryStarted(BlueToolsEventArgs eventArgs)
        {
            if (this.OnDeviceDiscoveryStarted != null)
            {
                this.OnDeviceDiscoveryStarted(this, eventArgs);
            }
        }

        /// <summary>
        /// Sendet eine Benachrichtigung an alle Verbraucher des Ereignisses.
        /// </summary>
        /// <param name="eventArgs">
        /// Das auszugebende Ereignis.
        /// </param>
        private void InvokeDeviceDiscovered(BlueToolsEventArgs eventArgs)
        {
            if (this.OnDeviceDiscovered != null)
            {
                this.OnDeviceDiscovered(this, eventArgs);
            }
         }

        /// <summary>
        /// Sendet eine Benachrichtigung an alle Verbraucher des Ereignisses.
        /// </summary>
        /// <param name="eventArgs">
        /// Das auszugebende Ereignis.
        /// </param>
        private void InvokeDeviceDiscoveryCompleted(BlueToolsEventArgs eventArgs)
        {
            if (this.OnDeviceDiscoveryCompleted != null)
            {
                this.OnDeviceDiscoveryCompleted(this, eventArgs);
            }
        }

        /// <summary>
        /// Network on device discovery started.
        /// </summary>
        /// <param name="sender">
        /// The <see langword="object"/> that invokes the event, i.e. the sender <see langword="object"/>
        /// </param>
        /// <param name="eventArgs">
        /// The arguments of the event.
        /// </param>
        private void network_OnDeviceDiscoveryStarted(object sender, BlueToolsEventArgs eventArgs)
        {
            this.InvokeDeviceDiscoveryStarted(eventArgs);
        }

        /// <summary>
        /// Network on device discovered.
        /// </summary>
        /// <param name="sender">
        /// The <see langword="object"/> that invokes the event, i.e. the sender <see langword="object"/>
        /// </param>
        /// <param name="eventArgs">
        /// The arguments of the event.
        /// </param>
        private void network_OnDeviceDiscovered(object sender, BlueToolsEventArgs eventArgs)
        {
            this.InvokeDeviceDiscovered(eventArgs);
        }

        /// <summary>
        /// Network on device lost.
        /// </summary>
        /// <param name="sender">
        /// The <see langword="object"/> that invokes the event, i.e. the sender <see langword="object"/>
        /// </param>
        /// <param name="eventArgs">
        /// The arguments of the event.
        /// </param>
        private void network_OnDeviceLost(object sender, BlueToolsEventArgs eventArgs)
        {
            this.InvokeDeviceLost(eventArgs);
        }

        /// <summary>
        /// Network on device discovery completed.
        /// </summary>
        /// <param name="sender">
        /// The <see langword="object"/> that invokes the event, i.e. the sender <see langword="object"/>
        /// </param>
        /// <param name="eventArgs">
        /// The arguments of the event.
        /// </param>
        private void network_OnDeviceDiscoveryCompleted(object sender, BlueToolsEventArgs eventArgs)
        {
            this.InvokeDeviceDiscoveryCompleted(eventArgs);
        }
        
        /// <summary>
        /// Helper for error initialization
        /// </summary>
        /// <param name="arg">The error arguments.</param>
        /// <param name="title">The title of the error message.</param>
        /// <returns>The error message.</returns>
        public string OnErrorHelper(ErrorEventArgs arg, out string title)
        {
            string retVal = MultiLang.ml.ml_string(2, "unbekannt");
            title = MultiLang.ml.ml_string(14, "Fehler");
            if (arg != null)
            {
                int id = arg.IntData;
                ErrorEventArgs.Severity severity = arg.ErrorLevel;
                string id_str = string.Format("{0} - ({1}: {2})", severity, id, this.ErrorCodeToString(id));

                if (arg.ExceptionReason != null && arg.ExceptionReason.Message != null)
                {
                    retVal = arg.ExceptionReason.Message;
                }
                else if (arg.Description.Length > 0)
                {
                    retVal = arg.Description;
                }
                else
                {
                    retVal = this.ErrorCodeToString(id);
                }
                title = id_str;
            }

            return retVal;
        }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public void InitInstance()
        {
            // No need to implement.
        }
    }
}

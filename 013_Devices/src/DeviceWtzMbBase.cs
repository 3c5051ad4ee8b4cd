/*
 * Base class for the WTZ.Mb device: it holds the M-Bus protocol, a cancellation flag and a shared
 * master/slave data object, and turns error codes into localized texts. The Protocol setter moves
 * its send and receive subscriptions from the old protocol to the new one. It routes both events
 * into the virtual ProtocolOnDataSend and ProtocolOnDataRecieved hooks, and an exception thrown by
 * a hook is reported through OnError with code MbusCommunication. StartReading clears the
 * cancellation flag and CancelReadAsync sets it. Derived classes read it through
 * CancellationPending, and DeviceWtzMb calls both base methods before doing its own work.
 */
using System;
using CommonTools;
using MBusInteractionLib;
using Communications.Common;

namespace Devices
{
    public class DeviceWtzMbBase : CollectorDeviceBase
    {

        #region Fields

        /// <summary>
        /// Stays null until Protocol is assigned; DeviceWtzMb.StartReading throws
        /// ConstraintException while it is null.
        /// </summary>
        protected MbusProtocolAsync protocol = null;

        /// <summary>
        /// Only StartReading (false) and CancelReadAsync (true) write this field; derived classes
        /// read it through CancellationPending.
        /// </summary>
        private Boolean cancellationPending = false;

        /// <summary>
        /// Standard device data.
        /// </summary>
        protected readonly MbusDataMasterSlave sharedData = 
            new MbusDataMasterSlave(254, false);

        #endregion

        #region Constructor
        public DeviceWtzMbBase()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// StartReading() called for synchronous or asynchronous reading
        /// In asynchronous case return immediately from this function after starting the reading process
        /// Result is received via the OnResultReady event
        /// In the synchronous case record the start time and wait for OnResultReady event to notify reading result
        /// 
        /// The StartReading() may return false if the port has not yet intitialized
        /// The application will than wait until the OnConnectionReady-Event arrives
        /// Then it will retry calling StartReading()
        /// </summary>
        /// <returns></returns>
        public override void StartReading()
        {
            // Cleared on every start, so a cancel from an earlier read does not stop the new one.
            cancellationPending = false;
        }

        /// <summary>
        /// Cancels asynchronous read process if running. 
        /// </summary>
        public override void CancelReadAsync()
        {
            // Sets only the flag; derived classes stop their own workers and states after calling
            // this.
            cancellationPending = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Device description.
        /// </summary>
        public override string Name
        {
            get
            {
                return "WTZ.Mb";
            }
        }

        /// <summary>
        /// Device ID.
        /// </summary>
        public override int Id
        {
            get
            {
                // DEVICE_WTZ_MB is the constant 1 from CollectorDeviceBase.
                return DEVICE_WTZ_MB;
            }
        }

        #region ICollectorDevice Members
        public override string ErrorCodeToString(int errorId)
        {
            string retError = "unknown";
            // The int is cast without a range check, so any id outside 0 to 5 falls to default and
            // throws ArgumentOutOfRangeException.
            switch ((Errors)errorId)
            {
                case Errors.Unknown:
                    // Each resource ID is the error code plus one; for example, MbusCantReadData
                    // (4) is looked up as resource "_5".
                    retError = MultiLang.ml.ml_string(1, "Unbekannt");
                    break;
                case Errors.AssignCommunicationProtocol:
                    retError = MultiLang.ml.ml_string(2, "Stellen Sie zuerst eine Verbindung zu einem Bluetooth-Gerät her.");
                    break;
                case Errors.MbusCommunication:
                    retError = MultiLang.ml.ml_string(3, "M-Bus-Kommunikation ");
                    break;
		        case Errors.MbusCantInitializeDevice:
		            retError = MultiLang.ml.ml_string(4, "Der WTZ.MB kann nicht initialisiert werden.");
		            break;
                case Errors.MbusCantReadData:
                    retError = MultiLang.ml.ml_string(5, "Daten können nicht gelesen werden.");
		            break;
                case Errors.MbusUnexpectedReadFinish:
                    retError = MultiLang.ml.ml_string(6, "M-Bus: Unerwartetes Event bei Beendigung des Lesens erhalten. Möglicherweise liegt ein Programm- oder Kommunikationsfehler vor. Schließen Sie bitte das Programm und Wiederholen Sie die Aktion.");
		            break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return retError;
        }

        #endregion

        /// <summary>
        /// Hilfsmethode, um den Fehler (Exception oder errorCode) und die Fehlerbeschreibun herauszufinden.
        /// </summary>
        /// <param name="arg"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public string OnErrorHelper(ErrorEventArgs arg, out string title)
        {
            // These defaults (resources 7 and 8) are returned unchanged when arg is null.
            var p = MultiLang.ml.ml_string(7, "unbekannt");
            title = MultiLang.ml.ml_string(8, "Fehler");
            if (arg != null)
            {
                var errorId = arg.IntData;
                var sev = arg.ErrorLevel;
                var des = ErrorCodeToString(errorId);
                // For example, severity Error with code 4 gives "Error - (4: <text of resource
                // _5>)".
                title = String.Format("{0} - ({1}: {2})", sev, errorId, des);
                // The body text is chosen in this order: the exception's full ToString, then a
                // non-empty Description, then the code text.
                if (arg.ExceptionReason != null && arg.ExceptionReason.Message != null)
                {
                    p = arg.ExceptionReason.ToString();
                }
                else if (arg.Description.Length > 0)
                {
                    p = arg.Description;
                }
                else
                {
                    p = des;
                }
            }
            return p;
        }

        /// <summary>
        /// Handle M-Bus communication.
        /// </summary>
        public MbusProtocolAsync Protocol
        {
            get
            {
                return protocol;
            }
            set
            {
                // Assigning the same instance again does nothing, so the handlers are never
                // attached twice.
                if (value != protocol)
                {

                    // disconnect
                    if (protocol != null)
                    {
                        // The old protocol is detached first so that it no longer calls into this
                        // device after the switch.
                        protocol.OnDataRecieved -= this.protocol_OnDataRecieved;
                        protocol.OnDataSend -= protocol_OnDataSend;
                    }

                    protocol = value;

                    // connect
                    if (protocol != null)
                    {
                        protocol.OnDataRecieved += this.protocol_OnDataRecieved;
                        protocol.OnDataSend += protocol_OnDataSend;
                    }
                }
            }
        }

        void protocol_OnDataSend(object sender, ObjEventArgs arg)
        {
            try
            {
                // An exception from a derived hook becomes an OnError with code MbusCommunication
                // (2) instead of escaping into the protocol's event call; in DeviceWtzMb that
                // OnError also clears readProcessRunning.
                ProtocolOnDataSend(sender, arg);
            }
            catch (Exception ex)
            {
                InvokeOnError(new ErrorEventArgs(ex, (int)Errors.MbusCommunication, ErrorEventArgs.Severity.Error));
            }
        }

        void protocol_OnDataRecieved(object sender, ObjEventArgs arg)
        {
            try
            {
                ProtocolOnDataRecieved(sender, arg);
            }
            catch (Exception ex)
            {
                InvokeOnError(new ErrorEventArgs(ex, (int)Errors.MbusCommunication, ErrorEventArgs.Severity.Error));
            }
        }

        /// <summary>
        /// Cancellation pending.
        /// </summary>
        public bool CancellationPending
        {
            get
            {
                return cancellationPending;
            }
            // The setter is private, so code outside this class cannot change the flag except
            // through StartReading or CancelReadAsync.
            private set
            {
                cancellationPending = value;
            }
        }
        #endregion

        /// <summary>
        /// These values are the error ids carried in ErrorEventArgs.IntData and passed to
        /// ErrorCodeToString.
        /// </summary>
        public enum Errors
        {
            Unknown = 0,
            AssignCommunicationProtocol = 1,
            MbusCommunication = 2,
            MbusCantInitializeDevice = 3,
            MbusCantReadData = 4,
            MbusUnexpectedReadFinish= 5
        }
    }
}

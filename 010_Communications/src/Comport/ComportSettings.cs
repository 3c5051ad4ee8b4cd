/*
 * Serial port settings stored in the typed dictionary under fixed key names, with typed properties
 * that convert between the stored text and enums or integers. Setters go through the one-argument
 * indexer, which only updates registered keys, so the constructor registers each key before giving
 * it a default. Enum values are kept as integer text and read back with Convert.ToInt32 and a
 * cast, while timeouts fall back to 500 when empty. Static TranslateComEnums overloads and
 * GetTranslatedName give display text, and IsComportAvailable checks the stored port against the
 * ports the system reports.
 */
using System;
using System.IO.Ports;
using Communications.Common;

namespace Communications.Comport
{
    [Serializable]
    public class ComportSettings : ComPortSettingsBase
    {
        #region Nested type: EBaudRate

        /// <summary>
        /// Member values equal the line speed, so a cast to int gives the rate directly, e.g. S9600
        /// gives 9600.
        /// </summary>
        public enum EBaudRate
        {
            S2400 = 2400,
            S4800 = 4800,
            S9600 = 9600,
            S14400 = 14400,
            S19200 = 19200,
            S28800 = 28800,
            S38400 = 38400,
            S57600 = 57600,
            S115200 = 115200
        }
        #endregion

        
        #region Nested type: EDataBits

        /// <summary>
        /// Member values equal the number of data bits, so a cast to int gives 5 to 8.
        /// </summary>
        public enum EDataBits
        {
            D5 = 5,
            D6 = 6,
            D7 = 7,
            D8 = 8
        }
        #endregion

        #region Nested type: EHandshake

        /// <summary>
        /// Ordinals 0 to 3 are cast straight to System.IO.Ports.Handshake when settings are
        /// applied, so the member order must stay as it is.
        /// </summary>
        public enum EHandshake
        {
            None,
            XOnXOff,
            RequestToSend,
            RequestToSendXOnXOff
        }
        #endregion

        #region Nested type: EParity

        /// <summary>
        /// Ordinals 0 to 4 are cast straight to System.IO.Ports.Parity when settings are applied,
        /// so the order must not change.
        /// </summary>
        public enum EParity
        {
            None,
            Odd,
            Even,
            Mark,
            Space
        }
        #endregion

        #region Nested type: EStopBits

        /// <summary>
        /// Ordinals 0 to 3 are cast straight to System.IO.Ports.StopBits when settings are applied,
        /// so the order must not change.
        /// </summary>
        public enum EStopBits
        {
            None,
            One,
            Two,
            OnePointFive
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ComportSettings()
        {
            // Each Add must come before its property setter, since the setter ignores unregistered
            // keys; PortName and both timeouts keep the empty string from Add, which the timeout
            // getters read as 500.
            Add(PORT_NAME);
            Add(BAUD_RATE);
            BaudRate = EBaudRate.S9600;
            Add(DATA_BITS);
            DataBits = EDataBits.D8;
            Add(STOP_BITS);
            StopBits = EStopBits.One;
            Add(PARITY);
            Parity = EParity.None;
            Add(HANDSHAKE);
            Handshake = EHandshake.None;
            Add(READ_TIMEOUT);
            Add(WRITE_TIMEOUT);
        }

        #region Settings Members

        public const string PORT_NAME = "PortName";
        public const string BAUD_RATE = "Baudrate";
        public const string DATA_BITS = "DataBits";
        public const string STOP_BITS = "StopBits";
        public const string PARITY = "Parity";
        public const string HANDSHAKE = "Handshake";
        public const string READ_TIMEOUT = "ReadTimeout";
        public const string WRITE_TIMEOUT = "WriteTimeout";

        /// <summary>
        /// A value outside the listed members, such as a cast from 1200, throws
        /// ArgumentOutOfRangeException; the other overloads behave the same way.
        /// </summary>
        public static string TranslateComEnums(EBaudRate enumValue)
        {
            string ret = string.Empty;
            switch (enumValue)
            {
                case EBaudRate.S2400:
                    ret = "2400";
                    break;
                case EBaudRate.S4800:
                    ret = "4800";
                    break;
                case EBaudRate.S9600:
                    ret = "9600";
                    break;
                case EBaudRate.S14400:
                    ret = "14400";
                    break;
                case EBaudRate.S19200:
                    ret = "19200";
                    break;
                case EBaudRate.S28800:
                    ret = "28800";
                    break;
                case EBaudRate.S38400:
                    ret = "38400";
                    break;
                case EBaudRate.S57600:
                    ret = "57600";
                    break;
                case EBaudRate.S115200:
                    ret = "115200";
                    break;

                default:
                    throw new ArgumentOutOfRangeException("enumValue");
            }

            return ret;
        }
        public static string TranslateComEnums(EParity enumValue)
        {
            string ret = string.Empty;
            switch (enumValue)
            {
                case EParity.None:
                    ret = "None";
                    break;

                case EParity.Odd:
                    ret = "Odd";
                    break;

                case EParity.Even:
                    ret = "Even";
                    break;

                case EParity.Mark:
                    ret = "Mark";
                    break;

                case EParity.Space:
                    ret = "Space";
                    break;

                default:
                    throw new ArgumentOutOfRangeException("enumValue");
            }

            return ret;
        }
        public static string TranslateComEnums(EDataBits enumValue)
        {
            string ret = string.Empty;
            switch (enumValue)
            {
                case EDataBits.D5:
                    ret = "5";
                    break;

                case EDataBits.D6:
                    ret = "6";
                    break;

                case EDataBits.D7:
                    ret = "7";
                    break;

                case EDataBits.D8:
                    ret = "8";
                    break;

                default:
                    throw new ArgumentOutOfRangeException("enumValue");
            }

            return ret;
        }

        public static string TranslateComEnums(EStopBits enumValue)
        {
            string ret = string.Empty;
            switch (enumValue)
            {
                // None maps to "0" and OnePointFive to "1.5" rather than to the member names.
                case EStopBits.None:
                    ret = "0";
                    break;

                case EStopBits.One:
                    ret = "1";
                    break;

                case EStopBits.Two:
                    ret = "2";
                    break;

                case EStopBits.OnePointFive:
                    ret = "1.5";
                    break;

                default:
                    throw new ArgumentOutOfRangeException("enumValue");
            }


            return ret;
        }

        public static string TranslateComEnums(EHandshake enunmValue)
        {
            string ret = string.Empty;
            switch (enunmValue)
            {
                case EHandshake.None:
                    ret = "None";
                    break;

                case EHandshake.XOnXOff:
                    ret = "XOn-XOff";
                    break;

                case EHandshake.RequestToSend:
                    ret = "Request To Send";
                    break;

                case EHandshake.RequestToSendXOnXOff:
                    ret = "Request To Send XOn - XOff";
                    break;

                default:
                    throw new ArgumentOutOfRangeException("enunmValue");
            }

            return ret;
        }

        /// <summary>
        /// Unlike the base version, an unknown name yields an empty string rather than the name
        /// itself; three keys map to their own key text.
        /// </summary>
        public override string GetTranslatedName(string name)
        {
            string retval = string.Empty;
            switch (name)
            {
                case PORT_NAME:
                    retval = "Port Name";
                    break;

                case BAUD_RATE:
                    retval = BAUD_RATE;
                    break;

                case PARITY:
                    retval = PARITY;
                    break;

                case STOP_BITS:
                    retval = "Stop Bits";
                    break;

                case DATA_BITS:
                    retval = "Data Bits";
                    break;

                case HANDSHAKE:
                    retval = HANDSHAKE;
                    break;

                case READ_TIMEOUT:
                    retval = "Read Timeout";
                    break;

                case WRITE_TIMEOUT:
                    retval = "Write Timeout";
                    break;
            }

            return retval;
        }

        /// <summary>
        /// The stored port name must match an entry from SerialPort.GetPortNames exactly, with case
        /// counted.
        /// </summary>
        public bool IsComportAvailable()
        {
            bool ret = false;
            string[] cPortList = SerialPort.GetPortNames();
            string thePort = Get(ComportSettings.PORT_NAME);
            foreach (string com in cPortList)
            {
                if (com == thePort)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        public override Communications.Common.CommunicationType.EType CommunicationType
        {
            get { return Common.CommunicationType.EType.Com; }
        }

        public override string PortName
        {
            get
            {
                string val;
                // Returns the stored text directly and discards the type name; an unset port reads
                // as an empty string.
                return Get(PORT_NAME, out val);
            }

            set { this[PORT_NAME] = value; }
        }

        public EParity Parity
        {
            get
            {
                string val;
                // Parses the stored integer text, e.g. "2" becomes EParity.Even; empty text, as
                // left by ClearValues, makes Convert.ToInt32 throw FormatException.
                return (EParity)Convert.ToInt32(Get(PARITY, out val));
            }

            set { this[PARITY] = value; }
        }

        public EBaudRate BaudRate
        {
            get
            {
                string val;
                // Stored "9600" reads back as EBaudRate.S9600.
                return (EBaudRate)Convert.ToInt32(Get(BAUD_RATE, out val));
            }

            set { this[BAUD_RATE] = value; }
        }

        public EDataBits DataBits
        {
            get
            {
                string val;
                return (EDataBits)Convert.ToInt32(Get(DATA_BITS, out val));
            }

            set { this[DATA_BITS] = value; }
        }

        public EStopBits StopBits
        {
            get
            {
                string val;
                return (EStopBits)Convert.ToInt32(Get(STOP_BITS, out val));
            }

            set { this[STOP_BITS] = value; }
        }

        public EHandshake Handshake
        {
            get
            {
                string val;
                return (EHandshake)Convert.ToInt32(Get(HANDSHAKE, out val));
            }

            set { this[HANDSHAKE] = value; }
        }

        public override int ReadTimeout
        {
            get
            {
                // 500 is returned while the key holds no text, e.g. right after construction;
                // otherwise the stored text is parsed as an int.
                int retval = 500;
                string objType;
                string stringValue = Get(READ_TIMEOUT, out objType);
                if (!String.IsNullOrEmpty(stringValue))
                {
                    retval = Convert.ToInt32(stringValue);
                }
                return retval;
            }

            // Stored as the int's decimal text, which the getter parses back.
            set { this[READ_TIMEOUT] = value; }
        }

        public int WriteTimeout
        {
            get
            {
                // Uses the same 500 fallback as ReadTimeout.
                int retval = 500;
                string objType;
                string stringValue = Get(WRITE_TIMEOUT, out objType);
                if (!String.IsNullOrEmpty(stringValue))
                {
                    retval = Convert.ToInt32(stringValue);
                }
                return retval;
            }

            set { this[WRITE_TIMEOUT] = value; }

        }
        #endregion
    }
}

/*
 * Lists serial ports from the WMI Win32_PnPEntity class and keeps entries whose Name ends in
 * "(COMn)". Each kept entry becomes a ConnectionData with a description, a MAC address taken from
 * Bluetooth device ids, and a flag for ports whose manufacturer is DELPHIN, BRAVOVO or FTDI and
 * whose device id carries VID_0403 with PID_DAF4 or PID_6001. For flagged ports, a serial number
 * cut from the device id is added to the description. SearchCore reports every list entry through
 * OnNewDeviceFound, and Apply maps a chosen entry to USB parameters. A failure on one WMI object
 * is logged, and only that object is dropped.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text.RegularExpressions;
using ACT46Lib.Logging;

namespace ACT46Lib.Connection
{
    /// <summary>
    /// Searches ComPorts with a name string containing "VID_0403" and "PID_DAF4" or "VID_0403" and "PID_6001" .
    /// </summary>
    internal class ComPortSearcher : DeviceSearcher
    {
        /// <summary>
        /// Used to log exceptions thrown while one WMI object is being turned into ConnectionData.
        /// </summary>
        private readonly static ILog Logger = LogManager.Current.GetLogger(typeof (ComPortSearcher));

        public override ConnectionParameters Apply(ConnectionData connectionData_)
        {
            var info = connectionData_;
            // The entry's Name is the port name, for example "COM3", and becomes the ComPort of a
            // USB connection.
            return new ConnectionParameters { ConnectionType = ConnectionTypes.USB, ComPort = info.Name };
        }

        protected override void SearchCore(System.Threading.CancellationToken cancellationToken_)
        {
            // The whole list is built before the first device is reported, and the token is not
            // consulted.
            foreach (ConnectionData info in GetComPortList())
            {
                OnNewDeviceFound(info);                
            }
        }


        public List<ConnectionData> GetComPortList()
        {
            var results = new List<ConnectionData>();

            using (var mos = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PnPEntity"))
            {
                foreach (ManagementBaseObject mbo in mos.Get())
                {
                    try
                    {
                        // PnP entities without a Name are skipped.
                        var name = (string) mbo["Name"];
                        if(name == null)
                        {
                            continue;
                        }
                        
                        // For "USB Serial Port (COM4)", group 1 is "USB Serial Port" and group 2
                        // is "COM4". Names that do not end in a parenthesised COM port are
                        // skipped.
                        var match = RegExWmiComPortNames.Match(name);
                        if (match == null || !match.Success)
                        {
                            continue;
                        }

                        var desc = match.Groups[1].Value.Trim();
                        var comPortName = match.Groups[2].Value.Trim();

                        // DeviceID: returns something like: BTHENUM\{00001101-0000-1000-8000-00805F9B34FB}_LOCALMFG&0001\9&XXXXXXXX&0&XXXXXXXXXXXX_C00000000 = Bluetooth
                        //.                        USB\VID_0403&PID_DAF4&MI_02\MOB Dongle Datalogger_XXXXXXXX
                        //                        FTDIBUS\VID_0403+PID_6001+XXXXXXXX\0000
                        string macAddress = null;
                        string deviceId = mbo["DeviceId"] as string;
                        if (deviceId != null)
                        {
                            // A MAC address is only derived for BTHENUM ids with at least five
                            // '&'-separated parts. The last part must split on '_' into exactly
                            // two pieces.
                            var split = deviceId.Split('&');
                            if (split.Length >= 5 && split[0].StartsWith("BTHENUM"))
                            {
                                split = split[split.Length - 1].Split('_');
                                if (split.Length == 2)
                                {
                                    // Puts a colon after every two characters except at the end,
                                    // so "001122AABBCC" becomes "00:11:22:AA:BB:CC".
                                    macAddress = Regex.Replace(split[0], ".{2}(?!$)", "$0:");
                                }
                            }
                        }

                        var service = mbo["Service"] as string;
                        if (service != null)
                        {
                            service = ConvertServiceName(service);
                        }
                       

                        var isMobPort = false;
                        var manufacturer = mbo["Manufacturer"] as string;
                        // The manufacturer comparison ignores case, but the device id must also
                        // pass IsCorrectDeviceId for the port to be flagged.
                        if (manufacturer != null && (manufacturer.Equals("DELPHIN", StringComparison.OrdinalIgnoreCase) || manufacturer.Equals("BRAVOVO", StringComparison.OrdinalIgnoreCase) || manufacturer.Equals("FTDI", StringComparison.OrdinalIgnoreCase)))
                        {
                            if (IsCorrectDeviceId(deviceId))
                            {
                                isMobPort = true;
                            }
                        }

                        if(isMobPort)
                        {
                            var serialNumber = GetSerialNumber(deviceId);
                            // Drops the last character of the serial number: "A1B2C3D4E" becomes
                            // "A1B2C3D4". An empty serial makes Substring throw, and the catch
                            // below logs it and drops the entry.
                            serialNumber = serialNumber.Substring(0, serialNumber.Length-1);
                            // If the converted service is empty, the serial is appended to the PnP
                            // description ("USB Serial Port S/N A1B2C3D4"). Otherwise the service
                            // replaces it ("Bluetooth driver, S/N A1B2C3D4").
                            desc = string.IsNullOrEmpty(service) ? desc + string.Format(" S/N {0}", serialNumber) : string.Format("{0}, S/N {1}", service, serialNumber);
                        }
                        var info = new ConnectionData(this)
                        {
                            Description = desc,
                            MacAddress = macAddress,
                            IsMobPort = isMobPort
                        };

                        var comSplit = comPortName.Split(new []{"<->"}, StringSplitOptions.RemoveEmptyEntries);
                        if (comSplit.Length == 2)
                        {
                            info.Name = comSplit[0].Trim();
                            results.Add(info);

                            info = new ConnectionData(info);
                            info.Name = comSplit[1].Trim();
                        }
                        else
                        {
                            info.Name = comPortName;
                        }
                        results.Add(info);                        
                    }
                    catch (Exception ex)
                    {
                        // Logs the exception and continues with the next WMI object, so one bad
                        // entry does not end the listing.
                        Logger.Exception("Error in ManagementObjectSearcher iterator", ex);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Maps BTDriver to "Bluetooth driver" and FTSER2K to an empty string. Any other name is
        /// returned trimmed. The comparisons use the untrimmed input, so " BTDriver " is not mapped
        /// and comes back as "BTDriver".
        /// </summary>
        private string ConvertServiceName(string serviceName_)
        {
            if (string.IsNullOrEmpty(serviceName_))
            {
                return serviceName_;
            }
            var result = serviceName_.Trim();
            if (serviceName_.Equals("BTDriver", StringComparison.OrdinalIgnoreCase))
            {
                result = "Bluetooth driver";
            }
            else if ((serviceName_.Equals("FTSER2K", System.StringComparison.OrdinalIgnoreCase)))
            {
                // An empty result makes GetComPortList keep the PnP description instead of the
                // service name.
                result = string.Empty;
            }
            return result;
        }
        
        /// <summary>
        /// Checks the second and third segments from SplitDeviceId.
        /// "USB\VID_0403&amp;PID_DAF4&amp;MI_02\X" splits into USB, VID_0403, PID_DAF4, MI_02, X,
        /// so it passes. Null or empty ids give false.
        /// </summary>
        private bool IsCorrectDeviceId(string devId_)
        {
            if (string.IsNullOrEmpty(devId_))
            {
                return false;
            }
            var isValid = false;
            var split = SplitDeviceId(devId_);
            if (split.Length > 2 && split[1].Equals("VID_0403", StringComparison.OrdinalIgnoreCase))
            {
                if (split[2].Equals("PID_DAF4", StringComparison.OrdinalIgnoreCase) || split[2].Equals("PID_6001", StringComparison.OrdinalIgnoreCase))
                {
                    isValid = true;
                }
            }
            
            return isValid;
        }

        /// <summary>
        /// Parses a deviceId for the serial number. Device ids look like; // USB\VID_0403&PID_DAF4\XXXXXXXX OR FTDIBUS\VID_0403+PID_6001+XXXXXXXXX\0000. The ending '\' is already cut of. Just split by '\' and pick the last char-array.
        /// </summary>
        /// <param name="devId_"></param>
        /// <returns></returns>
        private string GetSerialNumber(string devId_)
        {
            if (string.IsNullOrEmpty(devId_))
            {
                return string.Empty;
            }
            var serialNumber = string.Empty;
            // Returns the fourth segment, trimmed. For "FTDIBUS\VID_0403+PID_6001+A1B2C3D4E\0000"
            // that is "A1B2C3D4E". Ids with fewer than four segments give an empty string.
            var split = SplitDeviceId(devId_);
            if (split.Length > 3)
            {
                serialNumber = split[3].Trim();
            }
            return serialNumber;
        }

        private string GetMobSerialNumber()
        {
            var serialNumber = string.Empty;
            using (var mos = new ManagementObjectSearcher(@"root\\CIMV2", "SELECT * FROM Win32_USBHub WHERE Name = 'USB Serial Device'"))
            {
                foreach (ManagementBaseObject mbo in mos.Get())
                {
                    if (mbo != null)
                    {
                        var item = mbo as ManagementObject;
                        if (item != null)
                        {
                            var devIdObj = item["DeviceId"];
                            if (devIdObj != null)
                            {
                                var devId = devIdObj.ToString();
                                if (!string.IsNullOrEmpty(devId))
                                {
                                    var split = SplitDeviceId(devId);
                                    if (split.Length >= 4)
                                    {
                                           serialNumber = split[3];
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return serialNumber;
        }

        /// <summary>
        /// Splits a deviceId. '+', '\' and '&' are used as separators.
        /// </summary>
        /// <param name="devId_"></param>
        /// <returns></returns>
        private string[] SplitDeviceId(string devId_)
        {
            if (string.IsNullOrEmpty(devId_))
            {
                return new string[0];
            }
            devId_ = devId_.Trim();

            // No empty entries are removed, so two adjacent separators produce an empty segment
            // and shift the later indices that callers read.
            return devId_.Split('+', '\\', '&');
        }

        /// <summary>
        /// Matches a name string usually obtained from Win32_PnPEntity via WMI.
        /// </summary>
        private readonly static Regex RegExWmiComPortNames = new Regex(@"^\s*(.*)\s+\((COM[0-9]+)\)\s*$", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
    }
}

/*
 * Runs as an asynchronous action that lists serial ports found among the WMI Plug and Play
 * entities, filling a list of port descriptions that is then sorted and handed to the notification
 * receiver. Each device whose Name ends in a COM port in parentheses becomes an entry, and devices
 * from three listed manufacturers with matching device id segments are flagged and get a serial
 * number in their description. Progress is reported as Started, then DataReady or Error, then
 * Finished. The list is a field, so entries from an earlier run on the same instance stay and are
 * updated in place.
 */
using System;
using System.IO;
using System.Management;
using System.Text.RegularExpressions;
using CommonTools.Threading;

namespace Communications.Comport
{
    /// <summary>
    /// Searcher for available com ports present on the PC
    /// </summary>
    public class ComportsSearcher : ExecutionAsync
    {
        private readonly ComportList _comportList = new ComportList();

        /// <summary>
        /// Captures the text before the parenthesis and the COM name, e.g. "USB Serial Port (COM3)"
        /// gives "USB Serial Port" and "COM3"; names without that suffix are skipped.
        /// </summary>
        private static readonly Regex RegExWmiComPortNames = new Regex(@"^\s*(.*)\s+\((COM[0-9]+)\)\s*$",
                                                                    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="actionId_">Frame id for this action. It will be returned in the CommonTools.IExecutionNotification events
        /// methods... use the fram id to identify the action that fired the event</param>
        /// <param name="actionNotification_">reference to events receiver</param>
        public ComportsSearcher(int actionId_, IActionNotification actionNotification_)
            : base(actionId_, actionNotification_)
        {
        }

        /// <summary>
        /// Búsqueda de puerto
        /// </summary>
        public override void DoWork(object sender_, System.ComponentModel.DoWorkEventArgs evArgs_)
        {
            if (ActionNotification != null)
                ActionNotification.Started(this, new CommonTools.ActionEventArgs(ActionId));
            
            // Every Plug and Play entity is read, and only the Name pattern below narrows the
            // results to serial ports.
            string wmiSelect = "SELECT * FROM Win32_PnPEntity";

            try
            {
                using (var wmiSearcher = new ManagementObjectSearcher(@"root\CIMV2", wmiSelect))
                {
                    foreach (ManagementBaseObject mgBaseObj in wmiSearcher.Get())
                    {
                        var name = string.Empty;
                        string caption;

                        string service = string.Empty;
                        var deviceId = string.Empty;

                        string manufacturer;

                        var isManagedMob = false;
                        if (mgBaseObj == null)
                        {
                            continue;
                        }

                        var managedObj = mgBaseObj as ManagementObject;
                        if (managedObj == null)
                        {
                            continue;
                        }

                        // --- Get Name ---
                        object val = managedObj["Name"];
                        if (val != null)
                        {
                            name = val.ToString();
                        }

                        // --- Find (COM#) ---
                        Match match = RegExWmiComPortNames.Match(name);
                        if (match == null || !match.Success)
                        {
                            continue;
                        }

                        // --- Get Description ---
                        string description = match.Groups[1].Value ?? name;
                        description = description.Trim();

                        // --- Get Caption
                        caption = match.Groups[2].Value ?? string.Empty;
                        caption = caption.Trim();

                        val = managedObj["DeviceId"];
                        if (val != null)
                        {
                            deviceId = val.ToString();
                        }

                        // --- Get Service and properties
                        val = managedObj["Service"];
                        if (val != null)
                        {
                            service = val.ToString();
                        }

                        val = managedObj["Manufacturer"];
                        if (val != null)
                        {
                            manufacturer = val.ToString();
                            // A device is flagged only when its manufacturer is one of these
                            // names, compared ignoring case, and its device id also passes
                            // IsCorrectDeviceId.
                            if ((manufacturer.Equals("DELPHIN", StringComparison.OrdinalIgnoreCase) ||
                                 manufacturer.Equals("BRAVOVO", StringComparison.OrdinalIgnoreCase) ||
                                 manufacturer.Equals("FTDI", StringComparison.OrdinalIgnoreCase)) &&
                                IsCorrectDeviceId(deviceId))
                            {
                                isManagedMob = true;
                            }
                        }

                        // Maps the driver service name to display text; an empty result keeps the
                        // WMI description as the base text.
                        string srvDescription = ConvertServiceName(service);

                        // --- Get Serial number 
                        if (isManagedMob == true)
                        {
                            string serialNumber = GetSerialNumber(deviceId);
                            // Drops the last character of the serial segment, e.g. "ABC123A"
                            // becomes "ABC123".
                            serialNumber = serialNumber.Substring(0, serialNumber.Length - 1);
                            // With no service text the description becomes e.g. "USB Serial Port
                            // S/N ABC123"; otherwise it is replaced by the service text followed
                            // by ", S/N ABC123".
                            if (string.IsNullOrEmpty(srvDescription))
                            {
                                description += string.Format(" S/N {0}", serialNumber);
                            }
                            else
                            {
                                description = string.Format("{0}, S/N {1}", srvDescription, serialNumber);
                            }
                        }
                        // A caption split into exactly two parts by "<->" records both ports as
                        // virtual, non-USB entries sharing one description; otherwise the caption
                        // is one port marked as USB.
                        var pair = caption.Split(new[] {"<->"}, StringSplitOptions.RemoveEmptyEntries);
                        if (pair.Length == 2)
                        {
                            // --- Multiple COM bridge
                            // uses both values...
                            // simply add the bridge
                            UpdatePortInfo(pair[0].Trim(), description, false, true, isManagedMob);
                            UpdatePortInfo(pair[1].Trim(), description, false, true, isManagedMob);
                        }
                        else
                        {
                            //single valid com port
                            UpdatePortInfo(caption, description, true, false, isManagedMob);
                        }
                    }
                }
                
                // Sorting happens once after all devices are read, and the sorted list itself is
                // passed with DataReady along with its count.
                _comportList.Sort();
                
                if (ActionNotification != null)
                {
                    var args = new CommonTools.DataReadyEventArgs(ActionId, 1, _comportList.Count, _comportList);
                    ActionNotification.DataReady(this, args);
                }
            }
            catch (Exception exc)
            {
                // With a receiver the exception is reported as Fatal and not rethrown; without one
                // it propagates to the caller.
                if (ActionNotification != null)
                {
                    var args = new CommonTools.ErrorEventArgs(exc, ActionId, CommonTools.ErrorEventArgs.Severity.Fatal);
                    ActionNotification.Error(this, args);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Finished is sent in every case, including after an error, with the Success exit
                // code.
                if (ActionNotification != null)
                {
                    var args = new CommonTools.ExecutionCompletedEventArgs(ActionId,
                                                                           DefaultExitCondition.EExitCode.Success);
                    ActionNotification.Finished(this, args);
                }
            }
        }

        /// <summary>
        /// Null or empty input passes through unchanged; one service name maps to "Bluetooth
        /// driver", another to empty so the WMI description is kept, and any other is returned
        /// trimmed.
        /// </summary>
        private string ConvertServiceName(string serviceName_)
        {
            if (string.IsNullOrEmpty(serviceName_))
            {
                return serviceName_;
            }

            string retVal = serviceName_.Trim();
            if (serviceName_.Equals("BTDriver", StringComparison.OrdinalIgnoreCase))
            {
                retVal = "Bluetooth driver";
            }
            else if (serviceName_.Equals("FTSER2K", StringComparison.OrdinalIgnoreCase))
            {
                retVal = string.Empty;
            }
            return retVal;
        }

        /// <summary>
        /// Splits on '+', '\' and '&amp;', so "XBUS\VID_0403+PID_6001+ABC123A\0000" gives XBUS,
        /// VID_0403, PID_6001, ABC123A and 0000.
        /// </summary>
        private string[] SplitDeviceId(string devId_)
        {
            if (string.IsNullOrEmpty(devId_))
            {
                return new string[0];
            }

            devId_ = devId_.Trim();

            var spliter = new[] { '+', '\\', '&' };
            return devId_.Split(spliter);
        }

        /// <summary>
        /// Needs at least three segments, with segment 1 equal to VID_0403 and segment 2 to one of
        /// two PID values, ignoring case; the example id above returns true.
        /// </summary>
        private bool IsCorrectDeviceId(string devId_)
        {
            if (string.IsNullOrEmpty(devId_))
            {
                return false;
            }

            bool retVal = false;
            string[] strArr = SplitDeviceId(devId_);
            if (strArr.Length > 2)
            {
                if (strArr[1].Equals("VID_0403", StringComparison.OrdinalIgnoreCase) &&
                    (strArr[2].Equals("PID_DAF4", StringComparison.OrdinalIgnoreCase) ||
                     strArr[2].Equals("PID_6001", StringComparison.OrdinalIgnoreCase)))
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns segment 3 trimmed, or empty when the id has fewer than four segments.
        /// </summary>
        private string GetSerialNumber(string devId_)
        {
            if (string.IsNullOrEmpty(devId_))
            {
                return string.Empty;
            }

            string retVal = string.Empty;
            string[] strArr = SplitDeviceId(devId_);
            if (strArr.Length > 3)
            {
                retVal = strArr[3].Trim();
            }

            return retVal;
        }

        /// <summary>
        /// Queries hubs named 'USB Serial Device' and returns segment 3 of the last matching device
        /// id with at least four segments, or empty if there is none.
        /// </summary>
        private string GetMobSerialNumber()
        {
            string retVal = string.Empty;
            using (
                var hubSearch = new ManagementObjectSearcher(@"root\\CIMV2",
                                                             "SELECT * FROM Win32_USBHub WHERE Name = 'USB Serial Device'")
                )
            {
                foreach (ManagementBaseObject obj in hubSearch.Get())
                {
                    if (obj == null)
                    {
                        continue;
                    }

                    var hubObj = obj as ManagementObject;
                    if (hubObj == null)
                    {
                        continue;
                    }

                    object val = hubObj["DeviceId"];
                    if (val != null)
                    {
                        string id = val.ToString();
                        if (!string.IsNullOrEmpty(id))
                        {
                            string[] vendorProductId = SplitDeviceId(id);
                            if (vendorProductId.Length >= 4)
                            {
                                retVal = vendorProductId[3];
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Port names match ignoring case, so a port seen twice keeps one entry whose flags and
        /// description come from the last call; empty names are ignored.
        /// </summary>
        private void UpdatePortInfo(string portName_, string descr_, bool isUsbPort_, bool isCom0ComPort_, bool isMobPort_)
        {
            if (string.IsNullOrEmpty(portName_))
            {
                return;
            }

            portName_ = portName_.Trim();
            ComportDescription portDesc = _comportList.Find(
                port => portName_.Equals(port.Name, StringComparison.OrdinalIgnoreCase)
                );
            if (portDesc == null)
            {
                portDesc = new ComportDescription(portName_);
                _comportList.Add(portDesc);
            }
            portDesc.IsUsbPort = isUsbPort_;
            portDesc.IsVirtualPort = isCom0ComPort_;
            portDesc.IsFtdiPort = isMobPort_;
            portDesc.Description = descr_;
        }
    }
}

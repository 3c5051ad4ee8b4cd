/*
 * Holds one device found by a search: its name, description, MAC address and port flag. It also
 * keeps the DeviceSearcher that produced it in Source.
 */
namespace ACT46Lib.Connection
{
    /// <summary>
    /// This is a basic "view" on a device which was found after search.
    /// </summary>
    public class ConnectionData
    {
        internal ConnectionData(DeviceSearcher source_)
        {
            Source = source_;
        }

        /// <summary>
        /// Copies all five properties, including Source, so the new entry reports the same
        /// searcher.
        /// </summary>
        internal ConnectionData(ConnectionData info_)
        {
            Source = info_.Source;
            Name = info_.Name;
            Description = info_.Description;
            IsMobPort = info_.IsMobPort;
            MacAddress = info_.MacAddress;
        }

        public string Name { get; internal set; }

        public string Description { get; internal set; }

        public bool IsMobPort { get; internal set; }

        public string MacAddress { get; internal set; }

        internal DeviceSearcher Source { get; set; }
    }
}

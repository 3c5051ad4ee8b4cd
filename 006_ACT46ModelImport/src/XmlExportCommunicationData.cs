/*
 * Holds a communication device's name, type, version and serial number. They are set once in the
 * constructor and exposed through read-only properties, so an instance never changes.
 */
namespace ACT46ModelImport
{
    class XmlExportCommunicationData
    {
        private string name;
        private string type;
        private string version;
        private string serialNr;

        /// <summary>
        /// Arguments are stored as given, with no null or format checks.
        /// </summary>
        public XmlExportCommunicationData(string name, string type, string version, string serialNr)
        {
            this.name = name;
            this.type = type;
            this.version = version;
            this.serialNr = serialNr;
        }

        public string Name
        {
            get { return name; }
        }

        public string Type
        {
            get { return type; }
        }

        public string Version
        {
            get { return version; }
        }

        public string SerialNr
        {
            get { return serialNr; }
        }
    }
}

using System.Xml.Serialization;

namespace ACT46Lib.Connection
{
    /// <summary>
    /// Wraps name, serialNumber and albatrosId attributes. This is used as a shortcut for the target device which should be used.
    /// </summary>
    [System.Serializable]
    public class DataCollectorId
    {
        private DataCollectorId()
        {
        }

        public DataCollectorId(string name_, int serialNumber_, string albatrosId_)
        {
            Name = name_;
            SerialNumber = serialNumber_;
            AlbatrosId = albatrosId_;
        }

        public override string ToString()
        {
            return typeof (DataCollectorId).Name + string.Format("(Name: {0}, SerialNumber: {1})", Name, SerialNumber);
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int SerialNumber { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AlbatrosId { get; set; }
    }
}

namespace Communications.Common
{
    /// <summary>
    /// Base class for the settings of a communication channel
    /// </summary>
    [System.Serializable]
    public abstract class CommunicationSettings : DataValueTypeDictionary
    {
        protected CommunicationSettings()
        {
        }

        /// <summary>
        /// Type of communication these settings apply to
        /// </summary>
        public abstract CommunicationType.EType CommunicationType { get; }
    }
}

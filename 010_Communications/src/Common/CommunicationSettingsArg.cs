namespace Communications.Common
{
    /// <summary>
    /// Communication settings to change dynamically 
    /// </summary>
    public class CommunicationSettingsArg
    {
        private readonly CommunicationSettings communicationSettings;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="communicationSettings"></param>
        public CommunicationSettingsArg(CommunicationSettings communicationSettings)
        {
            this.communicationSettings = communicationSettings;
        }

        /// <summary>
        /// Communication settings to change dynamically 
        /// </summary>
        public CommunicationSettings CommunicationSettings
        {
            get { return communicationSettings; }
        }
    }
}

namespace Communications.Common
{
    /// <summary>
    /// Communication error message
    /// </summary>
    public class CommunicationErrorArg
    {
        private readonly string text;
        private readonly string title;
        private readonly ComminicationDefinitions.EMessageType messageType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">error message text to display</param>
        /// <param name="title">title of the message</param>
        /// <param name="messageType">Message type. <see cref="ComminicationDefinitions.EMessageType"/></param>
        public CommunicationErrorArg(string text, string title, ComminicationDefinitions.EMessageType messageType)
        {
            this.text = text;
            this.title = title;
            this.messageType = messageType;
        }

        /// <summary>
        /// Error message text to display
        /// </summary>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// Title of the message
        /// </summary>
        public string Title
        {
            get { return title; }
        }

        /// <summary>
        /// Message type. <see cref="ComminicationDefinitions.EMessageType"/>
        /// </summary>
        public ComminicationDefinitions.EMessageType MessageType
        {
            get { return messageType; }
        }
    }
}

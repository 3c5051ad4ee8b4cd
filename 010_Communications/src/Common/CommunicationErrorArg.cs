namespace Communications.Common
{
    /// <summary>
    /// Communication error message, passed with the ShowError event (which nothing in the program handles)
    /// </summary>
    public class CommunicationErrorArg
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">error message text to display</param>
        /// <param name="title">title of the message</param>
        /// <param name="messageType">Message type. <see cref="ComminicationDefinitions.EMessageType"/></param>
        public CommunicationErrorArg(string text, string title, ComminicationDefinitions.EMessageType messageType)
        {
        }
    }
}

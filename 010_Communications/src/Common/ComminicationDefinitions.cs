namespace Communications.Common
{
    /// <summary>
    /// Basic definitions used for communications
    /// </summary>
    public class ComminicationDefinitions
    {
        /// <summary>
        /// Message type.
        /// </summary>
        public enum EMessageType
        {
            None,
            Warning,
            Error,
            FatalError
        }

        /// <summary>
        /// State type
        /// </summary>
        public enum EStateType
        {
            None,
            Set,
            Connected
        }

        /// <summary>
        /// Delegate for show error messages
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="arg">The message text.
        /// Error message type.</param>
        public delegate void ShowError(object sender, CommunicationErrorArg arg);

        /// <summary>
        /// Delegate to show states information
        /// </summary>
        /// <param name="sender">Sender obj</param>
        /// <param name="arg">State message.
        /// Clase <see cref="EMessageType"/></param>
        public delegate void ShowState(object sender, CommunicationStateArg arg);

        /// <summary>Delegate to update the communication settings with the communication form</summary>
        /// <param name="sender">Sender object</param>
        /// <param name="arg">Communication_StatedArgs that includes the new communication settings</param>
        public delegate void UpdateCommunicationSettings(object sender, CommunicationSettingsArg arg);
    }
}

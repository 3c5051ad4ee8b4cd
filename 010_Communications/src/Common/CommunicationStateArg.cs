using Communications.Common;

namespace Communications.Common
{
    /// <summary>
    /// Communication state message
    /// </summary>
    public class CommunicationStateArg
    {
        private readonly string text;
        private readonly ComminicationDefinitions.EStateType stateType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">error message text to display</param>
        /// <param name="stateType">State message type. <see cref="ComminicationDefinitions.EStateType"/></param>
        public CommunicationStateArg(string text, ComminicationDefinitions.EStateType stateType)
        {
            this.text = text;
            this.stateType = stateType;
        }

        /// <summary>
        /// Error message text to display
        /// </summary>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// State message type. <see cref="ComminicationDefinitions.EStateType"/>
        /// </summary>
        public ComminicationDefinitions.EStateType StateType
        {
            get { return stateType; }
        }
    }
}

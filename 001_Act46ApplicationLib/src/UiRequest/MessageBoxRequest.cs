using System.Windows;

namespace Act46ApplicationLib.UiRequest {
    public class MessageBoxRequest {
        public string           Message { get; set; }
        public string           Title { get; set; }
        public MessageBoxImage  Icon { get; set; }
        public int              DefaultButtonIndex { get; set; }
        public string[]         Buttons { get; set; }
        /// <summary>
        /// Set by the receiver; -1 while no button was clicked.
        /// </summary>
        public int              ClickedButtonIndex { get; set; } = -1;
    }
}

/*
 * Shows a MessageBoxRequest as a modal WPF window and records the clicked button back into that
 * request. The nested Registration connects the window to the UI request manager: its handler runs
 * on the application dispatcher, picks an owner window, builds the dialog from the request and
 * blocks in ShowDialog. The constructor fills in title, text and icon, then adds one button per
 * label, and each button's click handler writes its own index into the request and closes the
 * window.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Act46ApplicationLib.UiRequest;
using Act46WpfApplication.Managers.WindowManagement;
using Act46WpfApplication.Utility;

namespace Act46WpfApplication.Dialogs
{
    /// <summary>
    /// The message box behind UiRequestHelpers.ShowMessageBox: title, text, icon and one button per
    /// label; the index of the clicked button goes back into the request (-1 if closed without one).
    /// </summary>
    public partial class MessageBoxWindow : Window
    {
        private readonly MessageBoxRequest _request;

        public MessageBoxWindow(MessageBoxRequest request_)
        {
            InitializeComponent();
            _request = request_;
            Title = request_.Title;
            MessageText.Text = request_.Message;

            var icon = GetSystemIcon(request_.Icon);
            if (icon != null)
            {
                // Converts the GDI+ system icon into a WPF image source through its native handle;
                // Int32Rect.Empty takes the whole icon.
                IconImage.Source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            else
            {
                // A request without a known icon hides the image, so it takes no room in the
                // layout.
                IconImage.Visibility = Visibility.Collapsed;
            }

            var buttons = request_.Buttons;
            for (int i = 0; i < buttons.Length; i++)
            {
                // A for-loop variable is shared by all iterations, so without this copy every
                // click handler would see the final value, buttons.Length, instead of its own
                // index.
                var index = i;
                // Only the button whose index equals DefaultButtonIndex answers the Enter key; an
                // index outside the range leaves no default button.
                var button = new Button { Content = buttons[i], MinWidth = 80, Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(8, 2, 8, 2), IsDefault = i == request_.DefaultButtonIndex };
                button.Click += (sender_, args_) =>
                {
                    _request.ClickedButtonIndex = index;
                    Close();
                };
                ButtonPanel.Children.Add(button);
            }
        }

        /// <summary>
        /// Maps the four icon types to the matching system icons; any other value gives null.
        /// </summary>
        private static Icon GetSystemIcon(MessageBoxImage image_)
        {
            switch (image_)
            {
                case MessageBoxImage.Error:
                    return SystemIcons.Error;
                case MessageBoxImage.Question:
                    return SystemIcons.Question;
                case MessageBoxImage.Warning:
                    return SystemIcons.Warning;
                case MessageBoxImage.Information:
                    return SystemIcons.Information;
                default:
                    return null;
            }
        }

        [UiRequestReceiverRegistration]
        public class Registration : IUiRequestReceiverRegistration
        {
            public void Register(IUiRequestReceiverManager manager_)
            {
                manager_.Register<MessageBoxRequest>((window_, request_) =>
                {
                    Application.Current.Dispatcher.InvokeIfNecessary(() =>
                    {
                        // A request of a window that was closed since is shown over the main window.
                        var owner = window_.IsVisible ? window_ : Application.Current.MainWindow;
                        var dialog = new MessageBoxWindow(request_);
                        // The owner is set only on a visible window, because WPF rejects an owner
                        // window that has not been shown.
                        if (owner != null && owner.IsVisible)
                        {
                            dialog.Owner = owner;
                        }
                        // ShowDialog blocks until the window closes, so the clicked index is in
                        // the request by the time it returns.
                        dialog.ShowDialog();
                    });
                });
            }
        }
    }
}

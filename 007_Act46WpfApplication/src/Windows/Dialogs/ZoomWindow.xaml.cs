using System.Windows;

namespace Act46WpfApplication.Windows.Dialogs
{
    /// <summary>
    /// Sets the application and toolbar zoom of GuiManager.Instance, which the settings dialog stores on confirm.
    /// </summary>
    public partial class ZoomWindow : Window
    {
        public ZoomWindow()
        {
            InitializeComponent();
        }
    }
}

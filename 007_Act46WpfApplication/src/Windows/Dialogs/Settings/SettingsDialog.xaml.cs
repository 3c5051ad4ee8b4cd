using System.Windows.Controls;

namespace Act46WpfApplication.Windows.Dialogs.Settings
{
    /// <summary>
    /// Content of the settings window; its DataContext is the SettingsManager.
    /// </summary>
    public partial class SettingsDialog : UserControl
    {
        public SettingsDialog()
        {
            InitializeComponent();
        }
    }
}

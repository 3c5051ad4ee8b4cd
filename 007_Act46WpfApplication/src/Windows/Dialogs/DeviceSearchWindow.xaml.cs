using System.Windows;
using Act46WpfApplication.Managers.WindowManagement;
using Act46WpfApplication.ViewModels;

namespace Act46WpfApplication.Windows.Dialogs
{
    /// <summary>
    /// Lists the data collectors found on the chosen connection type and identifies the selected one.
    /// Modal: DeviceSearchViewModel.Open reads the result right after the window closes.
    /// </summary>
    [AssignViewModel(typeof(DeviceSearchViewModel), true)]
    public partial class DeviceSearchWindow : Window
    {
        public DeviceSearchWindow()
        {
            InitializeComponent();
        }
    }
}

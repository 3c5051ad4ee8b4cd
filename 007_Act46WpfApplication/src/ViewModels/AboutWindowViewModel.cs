using System.Diagnostics;
using System.Reflection;
using System.Windows.Input;
using Act46ApplicationLib.UiRequest;
using Act46WpfApplication.Utility.WPF;

namespace Act46WpfApplication.ViewModels
{
    /// <summary>
    /// View model of the About window: the program's version and a command that closes the window.
    /// </summary>
    public class AboutWindowViewModel : ViewModelBase
    {
        public AboutWindowViewModel()
        {
            Version = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion;
            CloseCommand = new RelayCommand(() => UiRequestHelpers.CloseWindow(UiRequest));
        }

        public string Version { get; private set; }

        public ICommand CloseCommand { get; private set; }
    }
}

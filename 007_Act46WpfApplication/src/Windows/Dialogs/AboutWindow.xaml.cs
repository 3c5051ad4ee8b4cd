/*
 * Builds the About dialog and, after InitializeComponent, merges the entry assembly's
 * Images/Logo.xaml resource dictionary into the window's resources so its entries are available to
 * the window.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using Act46WpfApplication.Managers;
using Act46ApplicationLib;
using Act46WpfApplication.Managers.WindowManagement;
using Act46ApplicationLib.UiRequest;
using System.Windows.Threading;
using Act46WpfApplication.Utility;
using Act46WpfApplication.ViewModels;

namespace Act46WpfApplication.Windows.Dialogs
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    [AssignViewModel(typeof(AboutWindowViewModel), true)]
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();

            string assemblyName = Assembly.GetEntryAssembly().GetName().Name;

            // A relative URI of the form /Name;component/path addresses XAML compiled into
            // assembly Name, so entry assembly App gives /App;component/Images/Logo.xaml.
            var uriComponents = new Uri("/" + assemblyName + ";component/Images/Logo.xaml", UriKind.Relative);

            var resources = new ResourceDictionary { Source = uriComponents };
            Resources.MergedDictionaries.Add(resources);
        }
    }
}

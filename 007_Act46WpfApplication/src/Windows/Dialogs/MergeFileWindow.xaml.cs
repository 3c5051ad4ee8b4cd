using System.Windows;
using Act46WpfApplication.Managers.WindowManagement;
using Act46WpfApplication.ViewModels;

namespace Act46WpfApplication.Windows.Dialogs
{
    /// <summary>
    /// Merges two .ahw, .rep or .xml files into a third.
    /// </summary>
    [AssignViewModel(typeof(MergeFileWindowViewModel), false)]
    public partial class MergeFileWindow : Window
    {
        public MergeFileWindow()
        {
            InitializeComponent();
        }
    }
}

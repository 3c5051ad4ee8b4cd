using System.Windows;

namespace Act46WpfApplication.Windows.Dialogs
{
    /// <summary>
    /// Export of each imported file separately after a multi-import; its DataContext is the DatabaseManager.
    /// </summary>
    public partial class SaveMultiImportFileWindow : Window
    {
        public SaveMultiImportFileWindow()
        {
            InitializeComponent();
        }
    }
}

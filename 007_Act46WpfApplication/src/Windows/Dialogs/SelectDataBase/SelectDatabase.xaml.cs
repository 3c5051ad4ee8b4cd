using System.Windows.Controls;

namespace Act46WpfApplication.Windows.Dialogs.SelectDataBase
{
    /// <summary>
    /// Content of the select-database window; its DataContext is a SelectDatabaseViewModel.
    /// </summary>
    public partial class SelectDatabase : UserControl
    {
        public SelectDatabase()
        {
            InitializeComponent();
        }
    }
}

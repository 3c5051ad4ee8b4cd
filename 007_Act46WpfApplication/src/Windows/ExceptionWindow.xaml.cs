using System;
using System.Windows;

namespace Act46WpfApplication.Windows
{
    /// <summary>
    /// Shows an exception that reached the dispatcher; the user chooses to continue or to end the program.
    /// </summary>
    public partial class ExceptionWindow : Window
    {
        public ExceptionWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the exception modally; true (handled) if the user continues, false if the program is to end.
        /// </summary>
        public static bool Show(Exception exception_)
        {
            var window = new ExceptionWindow();
            window.DetailsTextBox.Text = exception_.ToString();
            var mainWindow = Application.Current.MainWindow;
            if (mainWindow != null && mainWindow != window && mainWindow.IsVisible)
            {
                window.Owner = mainWindow;
            }
            return window.ShowDialog() == true;
        }

        private void OnContinueClick(object sender_, RoutedEventArgs e_)
        {
            DialogResult = true;
        }

        private void OnExitClick(object sender_, RoutedEventArgs e_)
        {
            DialogResult = false;
        }
    }
}

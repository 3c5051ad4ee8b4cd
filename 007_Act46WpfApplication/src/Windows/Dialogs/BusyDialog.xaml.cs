/*
 * Shows a modeless busy dialog that disables its owner window while open and closes only after a
 * close request. A user's attempt to close it runs the view model's cancel command instead. The
 * nested Registration handles OpenBusyDialogRequest on the application dispatcher. It builds the
 * view model from the request's title, cancel flag and button text, and hands that model back as
 * the request's controller. It then creates, registers and shows the dialog, owned by the
 * requesting window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using Act46WpfApplication.Managers.WindowManagement;
using Act46WpfApplication.ViewModels;
using Act46ApplicationLib;
using Act46ApplicationLib.UiRequest;
using Act46WpfApplication.Utility;
using System.Windows.Threading;

namespace Act46WpfApplication.Windows.Dialogs
{
    /// <summary>
    /// Interaction logic for BusyDialog.xaml
    /// </summary>
    public partial class BusyDialog : Window, ICloseWindowRequest
    {
        /// <summary>
        /// Stays false until OnCloseWindowRequested sets it, so OnClosing treats every other close
        /// as a cancel attempt.
        /// </summary>
        bool _canClose;

        public BusyDialog()
        {
            Closing += OnClosing;
            Loaded += OnLoaded;
            InitializeComponent();
        }

        void ICloseWindowRequest.OnCloseWindowRequested()
        {
            _canClose = true;
            Close();
        }

        void OnLoaded(object sender_, RoutedEventArgs routedEventArgs_)
        {
            if (Owner == null)
            {
                return;
            }
            // Because the dialog is opened with Show rather than ShowDialog, the owner is disabled
            // through Win32 to block its input; OnClosing re-enables it.
            Win32Functions.EnableWindow(new WindowInteropHelper(Owner).Handle, false);

        }

        void OnClosing(object sender_, CancelEventArgs args_)
        {
            args_.Cancel = !_canClose;

            if (_canClose == false)
            {
                args_.Cancel = true;
                this.InvokeCommandOnDataContext<BusyDialogViewModel>(vm_ => vm_.CancelCommand);
                return;
            }
            else
            {
                if (Owner == null)
                {
                    return;
                }
                Win32Functions.EnableWindow(new WindowInteropHelper(Owner).Handle, true);
            }

        }

        [UiRequestReceiverRegistration]
        public class Registration : IUiRequestReceiverRegistration
        {
            public void Register(IUiRequestReceiverManager manager_)
            {
                manager_.Register<OpenBusyDialogRequest>((window_, request_) =>
                                                         {
                    var dispatcher = Application.Current.Dispatcher;
                    dispatcher.InvokeIfNecessary(() =>
                        {

                            var vm = new BusyDialogViewModel(dispatcher) { CancelCommand = { IsEnabled = request_.CanCancel }, Title = request_.Title, CancelButtonText = request_.CancelButtonText ?? MultiLang.ml.ml_string(52, "Abbrechen")};
                            // The view model becomes the request's controller, which gives the
                            // requester a handle on the dialog it opened.
                            request_.Controller = vm;


                            var dialog = new BusyDialog() { Owner = window_, DataContext = vm };
                            WindowManager.Default.RegisterWindow(dialog);

                            dialog.Show();
                        });
                });
            }
        }
    } 
}

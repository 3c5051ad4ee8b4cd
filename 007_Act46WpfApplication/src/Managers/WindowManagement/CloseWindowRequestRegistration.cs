/*
 * Registers the CloseWindowRequest handler with the window manager, which finds this class by its
 * attribute, creates it and calls Register once while it is being constructed.
 */
using System.Windows;
using Act46ApplicationLib.UiRequest;
using Act46WpfApplication.Utility;

namespace Act46WpfApplication.Managers.WindowManagement
{
    [UiRequestReceiverRegistrationAttribute]
    public class CloseWindowRequestRegistration : IUiRequestReceiverRegistration
    {
        #region IUiRequestReceiverRegistration Implementation

        public void Register(IUiRequestReceiverManager manager_)
        {
            manager_.Register<CloseWindowRequest>((window_, request_) =>
                {
                    // Runs the close on the window's own dispatcher thread, directly if already
                    // there, so a request raised from any thread reaches the window correctly.
                    window_.Dispatcher.InvokeIfNecessary(() =>
                        {
                            // A window implementing ICloseWindowRequest decides for itself how to
                            // close; any other window is simply closed.
                            var closeRequestReceiver = window_ as ICloseWindowRequest;
                            if (closeRequestReceiver != null)
                            {
                                closeRequestReceiver.OnCloseWindowRequested();
                            }
                            else
                            {
                                window_.Close();
                            }
                        });
                });
        }

        #endregion
    }
}

/*
 * Runs an action and turns any exception into a log entry and, when UiRequest is set, an error
 * message box showing the description and exception message.
 */
using System;
using System.Windows;
using Act46ApplicationLib.UiRequest;
using Bravovo.Logger;

namespace Act46WpfApplication.Utility
{
    public class ExceptionCatcher
    {
        private static readonly ILog Logger = LogManager.Current.GetLogger(typeof(ExceptionCatcher));

        public IUiRequest UiRequest { get; set; }

        public void Execute(Action toExecute_, string description_, string messageTitle_)
        {
            try
            {
                toExecute_.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Exception("Catched exception", ex);
                // Read once into a local, so a concurrent reset between check and use cannot pass
                // null.
                var localUiRequest = UiRequest;
                if (null != localUiRequest)
                {
                    // The exception is not rethrown, so the caller continues as if the action had
                    // returned normally.
                    Act46ApplicationLib.UiRequest.UiRequestHelpers.ShowMessageBox(localUiRequest, description_ + "\n\n" + ex.Message, messageTitle_, MessageBoxImage.Error, MessageBoxButton.OK);
                }
            }
        }
    }
}

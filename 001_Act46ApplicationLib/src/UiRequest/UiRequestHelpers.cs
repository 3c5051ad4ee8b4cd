/*
 * Turns message box, close and busy-dialog calls into request objects passed to
 * IUiRequest.Request, then reads the results the handler wrote back into the same object. The
 * MessageBoxButton overloads map a WPF button choice onto translated labels plus a parallel result
 * array. They then call the string-button overload and convert the clicked index back to a
 * MessageBoxResult.
 */
using MultiLang;
using System.Windows;

namespace Act46ApplicationLib.UiRequest {
    public static class UiRequestHelpers {
        /// <summary>
        /// Labels are built once when the class is first used; each label array matches the result
        /// array below it index for index.
        /// </summary>
        private static readonly string[] OKButton = new[] { ml.ml_string(29, "OK") };
        private static readonly MessageBoxResult[] OKButtonResult = new[] { MessageBoxResult.OK };

        private static readonly string[] OKCancelButtons = new[] { ml.ml_string(29, "OK"), ml.ml_string(30,"Abbrechen") };
        private static readonly MessageBoxResult[] OKCancelResult = new[] { MessageBoxResult.OK, MessageBoxResult.Cancel };

        private static readonly string[] YesNoCancelButtons = new[] { ml.ml_string(31,"Ja"), ml.ml_string(32,"Nein"), ml.ml_string(30,"Abbrechen") };
        private static readonly MessageBoxResult[] YesNoCancelResult = new[] { MessageBoxResult.Yes, MessageBoxResult.No, MessageBoxResult.Cancel };

        private static readonly string[] YesNoButtons = new[] { ml.ml_string(31,"Ja"), ml.ml_string(32,"Nein") };
        private static readonly MessageBoxResult[] YesNoResult = new[] { MessageBoxResult.Yes, MessageBoxResult.No };

        public static int ShowMessageBox(this IUiRequest uiRequest_, string message_, string title_, MessageBoxImage icon_,  params string[] buttons_) {
            // -1 is passed through unchanged as "no default button".
            return ShowMessageBox(uiRequest_, message_, title_, icon_, -1, buttons_);
        }

        public static int ShowMessageBox(this IUiRequest uiRequest_, string message_, string title_, MessageBoxImage icon_, int defaultButtonIndex_, params string[] buttons_) {
            var messageBoxRequest = new MessageBoxRequest {
                Message = message_,
                Title = title_,
                Icon = icon_,
                DefaultButtonIndex = defaultButtonIndex_,
                Buttons = buttons_
            };
            uiRequest_.Request(messageBoxRequest);
            // A negative clicked index counts as the last button, for example Cancel in an
            // OK/Cancel pair; with no buttons at all this returns -1.
            return (messageBoxRequest.ClickedButtonIndex >= 0) ? messageBoxRequest.ClickedButtonIndex : buttons_.Length - 1;
        }

        public static MessageBoxResult ShowMessageBox(
            this IUiRequest uiRequest_, string message_, string title_, MessageBoxImage icon_ = MessageBoxImage.Information, MessageBoxButton button_ = MessageBoxButton.OK) {

            // Unlike the string overload, -1 here ends up as button 0 becoming the default.
            return ShowMessageBox(uiRequest_, message_, title_, icon_, -1, button_);
        }

        public static MessageBoxResult ShowMessageBox(
            this IUiRequest uiRequest_, string message_, string title_, MessageBoxImage icon_,int defaultButtonIndex_, MessageBoxButton button_)
        {
            string[] buttons;
            MessageBoxResult[] results;
            // Any value not listed, including OK, falls back to a single OK button.
            switch (button_) {
                case MessageBoxButton.OKCancel:
                    buttons = OKCancelButtons;
                    results = OKCancelResult;
                    break;
                case MessageBoxButton.YesNo:
                    buttons = YesNoButtons;
                    results = YesNoResult;
                    break;
                case MessageBoxButton.YesNoCancel:
                    buttons = YesNoCancelButtons;
                    results = YesNoCancelResult;
                    break;
                default:
                    buttons = OKButton;
                    results = OKButtonResult;
                    break;
            }

            if( defaultButtonIndex_ < 0 ) {             // -1 = no default button, so default to first button
                defaultButtonIndex_ = 0;
            }
            int clickedButtonIndex = uiRequest_.ShowMessageBox(message_, title_, icon_, defaultButtonIndex_, buttons);
            // Keeps the array lookup below from receiving a negative index.
            if( clickedButtonIndex < 0 ) {
                clickedButtonIndex = buttons.Length - 1;
            }

            // Example: YesNoCancel with clicked index 1 returns MessageBoxResult.No.
            return results[clickedButtonIndex];
        }

        public static MessageBoxResult ShowMessageBox(
            this IUiRequest uiRequest_, string message_, string title_, MessageBoxImage icon_, MessageBoxResult defaultResult_, MessageBoxButton button_)
        {
            MessageBoxResult[] results = button_ == MessageBoxButton.OKCancel ? OKCancelResult
                : button_ == MessageBoxButton.YesNo ? YesNoResult
                : button_ == MessageBoxButton.YesNoCancel ? YesNoCancelResult : OKButtonResult;
            return ShowMessageBox(uiRequest_, message_, title_, icon_, System.Array.IndexOf(results, defaultResult_), button_);
        }

        public static void CloseWindow(this IUiRequest uiRequest_) {
            uiRequest_.Request(new CloseWindowRequest());
        }

        public static IBusyDialogController OpenBusyDialog(this IUiRequest uiRequest_, string title_, bool canCancel_ = true) {
            var request = new OpenBusyDialogRequest {
                Title = title_,
                CanCancel = canCancel_,
            };
            uiRequest_.Request(request);
            // The caller gets null if the handler did not set Controller.
            return request.Controller;
        }

        /// <summary>
        /// Same as the previous overload, which leaves CancelButtonText null.
        /// </summary>
        public static IBusyDialogController OpenBusyDialog(this IUiRequest uiRequest_, string title_, string cancelButtonText_, bool canCancel_ = true) {
            var request = new OpenBusyDialogRequest {
                Title = title_,
                CancelButtonText = cancelButtonText_,
                CanCancel = canCancel_,
            };
            uiRequest_.Request(request);
            return request.Controller;
        }
    }
}

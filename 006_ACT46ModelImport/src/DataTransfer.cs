/*
 * Base of all importers and exporters: the column definition they work with, the rows read, and
 * the error event with the texts for its error codes.
 */
using CommonTools;
using CommonTools.CommonHandlers;
using ErrorEventArgs = CommonTools.ErrorEventArgs;

namespace ACT46ModelImport
{
    public abstract class DataTransfer : IErrorEvent
    {
        protected DataCollection data = null;

        public event OnErrorHandler OnError;

        public abstract ColumnsDefinition GetColumnsDefinition { get; }

        public abstract string ErrorCodeToString(int errorId);

        protected void InvokeOnError(ErrorEventArgs arg)
        {
            OnErrorHandler handler = OnError;
            if (handler != null)
            {
                handler(this, arg);
            }
        }

        /// <summary>
        /// Text and title of the message for an error event
        /// </summary>
        public string OnErrorHelper(ErrorEventArgs arg, out string title)
        {
            string text = MultiLang.ml.ml_string(3, "unbekannt");
            title = MultiLang.ml.ml_string(12, "Fehler");
            if (arg != null)
            {
                int errorId = arg.IntData;
                string description = ErrorCodeToString(errorId);
                title = string.Format("{0} - ({1}: {2})", arg.ErrorLevel, errorId, description);
                if (arg.ExceptionReason != null && arg.ExceptionReason.Message != null)
                {
                    text = arg.ExceptionReason.Message;
                }
                else if (arg.Description.Length > 0)
                {
                    text = arg.Description;
                }
                else
                {
                    text = description;
                }
            }
            return text;
        }
    }
}

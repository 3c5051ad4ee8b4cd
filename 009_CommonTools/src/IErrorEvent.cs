/*
 * Declares a contract for raising error events and converting error codes to text.
 */
namespace CommonTools
{
    public interface IErrorEvent
    {
        event CommonHandlers.OnErrorHandler OnError;
        string ErrorCodeToString(int errorId);
    }
}

/*
 * Declares the callbacks that asynchronous actions report through; ExecutionAsync calls Started
 * before its DoWork and Finished when closing after completion.
 */
namespace CommonTools.Threading
{
    public interface IActionNotification
    {
        void Started(object sender, ActionEventArgs arg);

        void Finished(object sender, ExecutionCompletedEventArgs arg);

        void DataReady(object sender, DataReadyEventArgs arg);

        void Error(object sender, ErrorEventArgs arg);

        void SetListener(IActionNotification listenerIn);
    }
}

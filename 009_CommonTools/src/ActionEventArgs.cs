using System;
using CommonTools.Threading;

namespace CommonTools
{
    /// <summary>
    /// EventArgs of an action (IActionNotification): IntData holds the action id
    /// </summary>
    public class ActionEventArgs : IntEventArgs
    {
        public ActionEventArgs(int actionId)
            : base(actionId)
        {
        }
    }

    /// <summary>
    /// an action has finished
    /// </summary>
    public class ExecutionCompletedEventArgs : ActionEventArgs
    {
        public ExecutionCompletedEventArgs(int actionId, DefaultExitCondition.EExitCode exitCode)
            : base(actionId)
        {
        }

        public ExecutionCompletedEventArgs(int actionId, DefaultExitCondition.EExitCode exitCode, Exception error, bool cancelled)
            : base(actionId)
        {
        }
    }

    /// <summary>
    /// an action has data ready: part n of count
    /// </summary>
    public class DataReadyEventArgs : ActionEventArgs
    {
        public DataReadyEventArgs(int actionId, int n, int count, object data)
            : base(actionId)
        {
        }
    }
}

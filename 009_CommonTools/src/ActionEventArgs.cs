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

        public int ActionId
        {
            get { return IntData; }
        }
    }

    /// <summary>
    /// an action has finished
    /// </summary>
    public class ExecutionCompletedEventArgs : ActionEventArgs
    {
        public ExecutionCompletedEventArgs(int actionId, DefaultExitCondition.EExitCode exitCode)
            : this(actionId, exitCode, null, false)
        {
        }

        public ExecutionCompletedEventArgs(int actionId, DefaultExitCondition.EExitCode exitCode, Exception error, bool cancelled)
            : base(actionId)
        {
            this.exitCode = exitCode;
            this.error = error;
            this.cancelled = cancelled;
        }

        public DefaultExitCondition.EExitCode ExitCode
        {
            get { return exitCode; }
        }

        public Exception Error
        {
            get { return error; }
        }

        public bool Cancelled
        {
            get { return cancelled; }
        }

        readonly DefaultExitCondition.EExitCode exitCode;
        readonly Exception error;
        readonly bool cancelled;
    }

    /// <summary>
    /// an action has data ready: part n of count
    /// </summary>
    public class DataReadyEventArgs : ActionEventArgs
    {
        public DataReadyEventArgs(int actionId, int n, int count, object data)
            : base(actionId)
        {
            this.n = n;
            this.count = count;
            this.data = data;
        }

        public int N
        {
            get { return n; }
        }

        public int Count
        {
            get { return count; }
        }

        public object Data
        {
            get { return data; }
        }

        readonly int n;
        readonly int count;
        readonly object data;
    }
}

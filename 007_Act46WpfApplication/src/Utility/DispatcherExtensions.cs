/*
 * Runs an action on a dispatcher's thread, directly when already on it, otherwise through a
 * blocking Invoke that waits for completion.
 */
using System;
using System.Windows.Threading;

namespace Act46WpfApplication.Utility
{
    public static class DispatcherExtensions
    {
        public static void InvokeIfNecessary(this Dispatcher dispatcher_, Action action_)
        {
            if (dispatcher_.CheckAccess())
            {
                action_.Invoke();
            }
            else
            {
                dispatcher_.Invoke(action_);
            }
        }
    }
}

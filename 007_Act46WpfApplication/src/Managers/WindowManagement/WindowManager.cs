/*
 * Holds the process-wide default IWindowManager, set once by a subclass and read through Default,
 * which is null until then.
 */
using System;

namespace Act46WpfApplication.Managers.WindowManagement
{
    public class WindowManager
    {
        private static IWindowManager _defaultWindowManager;

        protected WindowManager()
        {
        }

        protected static void SetDefaultWindowManager(IWindowManager windowManager_)
        {
            if (null != _defaultWindowManager)
            {
                // A second call throws even when it passes the same instance.
                throw new InvalidOperationException("You can set up WindowManager only once");
            }
            _defaultWindowManager = windowManager_;
        }

        public static IWindowManager Default
        {
            get { return _defaultWindowManager; }
        }
    }
}

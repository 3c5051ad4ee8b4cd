using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace CommonTools.Threading
{
    /// <summary>
    /// hands the culture of the starting (GUI) thread on to a BackgroundWorker thread
    /// </summary>
    public static class LanguageHelper
    {
        /// <summary>
        /// starts the worker, passing the UI culture of the calling thread
        /// </summary>
        public static void StartThread(BackgroundWorker worker)
        {
            worker.RunWorkerAsync(Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// sets the culture passed by StartThread on the worker thread
        /// </summary>
        public static void InitThread(DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)e.Argument;
        }
    }
}

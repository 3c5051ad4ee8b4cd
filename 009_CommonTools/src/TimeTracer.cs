using System;
using System.Threading;

namespace CommonTools
{
    /// <summary>
    /// class to trace certain time messages, e.g. when debugging etc.
    /// </summary>
    public class TimeTracer
    {
        /// <summary>
        /// restart the time measurement
        /// </summary>
        public void Restart()
        {
            startTime = DateTime.Now;
        }

        /// <summary>
        /// return the duration in time between the CTor or last Restart and property access
        /// </summary>
        public TimeSpan Duration
        {
            get { return DateTime.Now - startTime; }
        }

        /// <summary>
        /// method to trace a given text with trace time
        /// </summary>
        /// <param name="text">text that shall be traced to ...</param>
        public void TraceTime(string text)
        {
            DateTime now = DateTime.Now;
            TimeSpan duration = Duration;
            Thread.Sleep(0); // breakpoint possibility
        }

        private DateTime startTime = DateTime.Now; // means initialize upon start
    }
}

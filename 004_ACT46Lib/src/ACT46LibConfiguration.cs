/*
 * Exposes one shared, process-wide instance whose two properties hold no state of their own: each
 * one reads or writes the matching static log provider on LogManager, so a change is visible to
 * all code that uses LogManager.
 */
using ACT46Lib.Logging;

// ReSharper disable once CheckNamespace
namespace ACT46Lib
{
    public class ACT46LibConfiguration
    {
        /// <summary>
        /// Created once by the static initializer; the private constructor stops any other instance
        /// from being made.
        /// </summary>
        private static readonly ACT46LibConfiguration Singleton = new ACT46LibConfiguration();

        private ACT46LibConfiguration()
        {
        }

        public static ACT46LibConfiguration Instance
        {
            get { return Singleton; }
        }

        public LogProvider DefaultLogProvider
        {
            get { return LogManager.DefaultLogProvider; }
            set { LogManager.DefaultLogProvider = value; }
        }

        public LogProvider TrafficLogProvider
        {
            get { return LogManager.TrafficLogProvider; }
            set { LogManager.TrafficLogProvider = value; }
        }
    }
}

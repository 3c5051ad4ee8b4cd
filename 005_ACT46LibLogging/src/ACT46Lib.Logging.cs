/*
 * Hands out ILog instances through two singleton managers, one reading DefaultLogProvider and one
 * reading TrafficLogProvider. Each manager holds a lambda that, on every GetLogger call, marks its
 * provider as frozen and returns it. The provider then builds the logger for the requesting type,
 * or a shared do-nothing logger is returned when no provider is set. Providers must therefore be
 * assigned before the first GetLogger call on the matching manager, because the setter throws
 * afterwards.
 */
using System;
using System.Runtime.CompilerServices;

namespace ACT46Lib.Logging
{
    public class LogManager
    {
        #region private static members

        // ACT46Lib Log Provider
        private static LogProvider _defaultLogProvider;
        /// <summary>
        /// Becomes true on the first GetLogger call on Current and never resets, so
        /// DefaultLogProvider can no longer be assigned.
        /// </summary>
        private static bool _defaultLogProviderFrozen;

        // ACT46Lib Raw Data Log Provider
        private static LogProvider _trafficLogProvider;
        /// <summary>
        /// Guards TrafficLogProvider the same way, but only RawData.GetLogger sets it,
        /// independently of the default provider.
        /// </summary>
        private static bool _rawDataLogProviderFrozen;


        // Factory function returning the LogProvider used by GetLogger
        private readonly Func<LogProvider> _logProvider;

        // Singleton instance for default LogProvider
        private static readonly LogManager CurrentLogManager =
            new LogManager(() =>
                           {
                               // Freezing happens even when the provider is null, so handing out
                               // the null logger also locks the setting.
                               _defaultLogProviderFrozen = true;
                               return DefaultLogProvider;
                           }
            );

        // Singleton instance for TrafficLogProvider
        private static readonly LogManager RawDataLogManager =
            new LogManager(() =>
                           {
                               _rawDataLogProviderFrozen = true;
                               return TrafficLogProvider;
                           }
            );

        // Dummy logger if no logging configured 
        private static readonly InternalNullLogger NullLogger = new InternalNullLogger();

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LogManager"/> class.
        /// </summary>
        /// <param name="logProvider_">The <see cref="LogProvider"/> that is going to be used.</param>
        private LogManager(Func<LogProvider> logProvider_)
        {
            _logProvider = logProvider_;
        }

        #endregion

        #region public methods

        /// <summary>
        /// retrieve a logger (implementing ILog interface) related to given classType_
        /// </summary>
        /// <param name="classType_">class type that want's get instance of logger</param>
        /// <returns>ILog instance</returns>
        public ILog GetLogger(Type classType_)
        {
            // The factory runs on each call, so the provider is read at call time, not captured
            // when the singleton is built.
            LogProvider logProvider = _logProvider();
            // With no provider set, Current.GetLogger(typeof(X)) returns the shared NullLogger,
            // which discards every message and reports trace and debug as disabled.
            return logProvider != null ? logProvider(classType_) : NullLogger;
        }

        #endregion

        #region public static properties

        public static LogProvider DefaultLogProvider
        {
            get { return _defaultLogProvider; }
            set
            {
                // Throws only after Current.GetLogger has run; before that, repeated assignments
                // overwrite one another and the last one wins.
                if (_defaultLogProviderFrozen)
                {
                    throw new InvalidOperationException(
                        "DefaultLogProvider can't be changed. Set LogProvider before calling other ACT46Lib operations.");
                }
                _defaultLogProvider = value;
            }
        }

        public static LogProvider TrafficLogProvider
        {
            get { return _trafficLogProvider; }
            set
            {
                // Checked against the traffic flag only, so this can still be set after Current
                // has handed out loggers.
                if (_rawDataLogProviderFrozen)
                {
                    throw new InvalidOperationException(
                        "RawDataLogProvider can't be changed. Set LogProvider before calling other ACT46Lib operations.");
                }
                _trafficLogProvider = value;
            }
        }


        #region public static singleton properties

        /// <summary>
        /// Manager backed by DefaultLogProvider; calling its GetLogger freezes that provider.
        /// </summary>
        public static LogManager Current
        {
            get { return CurrentLogManager; }
        }


        /// <summary>
        /// Manager backed by TrafficLogProvider, so traffic logging can use a different provider
        /// from Current or be left unset.
        /// </summary>
        public static LogManager RawData
        {
            get { return RawDataLogManager; }
        }

        #endregion

        /// <summary>
        /// Internal Dummy Logger. This logger is called if no logging is defined by the client
        /// </summary>
        private class InternalNullLogger : ILog
        {
            #region ILog Members

            public void Trace(string message_)
            {
            }

            public void Trace(string format_, params object[] args_)
            {
            }

            public void Debug(string message_)
            {
            }

            public void Debug(string format_, params object[] args_)
            {
            }

            public void Info(string message_)
            {
            }

            public void Info(string format_, params object[] args_)
            {
            }

            public void Warning(string message_)
            {
            }

            public void Warning(string format_, params object[] args_)
            {
            }

            public void Error(string message_)
            {
            }

            public void Error(string format_, params object[] args_)
            {
            }

            /// <summary>
            /// The CallerMemberName attribute is absent here, but because this class is private,
            /// calls reach it through ILog and get the interface's default arguments.
            /// </summary>
            public void Exception(string message_, Exception exception_, LogLevels logAs_ = LogLevels.Error,
                                  string methodName_ = null)
            {
            }

            /// <summary>
            /// Both flags return false, so callers that test them skip trace and debug work
            /// entirely.
            /// </summary>
            public bool IsTraceEnabled
            {
                get { return false; }
            }

            public bool IsDebugEnabled
            {
                get { return false; }
            }

            #endregion
        }

        #endregion
    }
}

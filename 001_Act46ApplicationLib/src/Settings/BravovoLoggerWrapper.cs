/*
 * Adapts a Bravovo.Logger log to the ACT46Lib ILog interface, so library log calls land in the
 * application's log managers. Every method forwards unchanged to the wrapped logger except
 * Exception, which first translates the log level between the two enums.
 */
using System;

using ACT46Lib.Logging;
using BravovoLogger = Bravovo.Logger.ILog;
using BravovoLogLevels = Bravovo.Logger.LogLevels;

namespace Act46ApplicationLib.Settings
{
    public class BravovoLoggerWrapper : ILog
    {
        /// <summary>
        /// The wrapped logger is never replaced, and the constructor does not check it for null.
        /// </summary>
        private readonly BravovoLogger _destination;
        public BravovoLoggerWrapper(BravovoLogger destination_)
        {
            _destination = destination_;
        }

        public void Trace(string message_)
        {
            _destination.Trace(message_);
        }

        /// <summary>
        /// Format and args pass through as given; formatting is left to the wrapped logger.
        /// </summary>
        public void Trace(string format_, params object[] args_)
        {
            _destination.Trace(format_, args_);
        }

        public void Debug(string message_)
        {
            _destination.Debug(message_);
        }

        public void Debug(string format_, params object[] args_)
        {
            _destination.Debug(format_, args_);
        }

        public void Info(string message_)
        {
            _destination.Info(message_);
        }

        public void Info(string format_, params object[] args_)
        {
            _destination.Info(format_, args_);
        }

        public void Warning(string message_)
        {
            _destination.Warning(message_);
        }

        public void Warning(string format_, params object[] args_)
        {
            _destination.Warning(format_, args_);
        }

        public void Error(string message_)
        {
            _destination.Error(message_);
        }

        public void Error(string format_, params object[] args_)
        {
            _destination.Error(format_, args_);
        }

        /// <summary>
        /// Defaults to logging at Error with no method name; the level is mapped case by case, e.g.
        /// LogLevels.Warning becomes BravovoLogLevels.Warning, before the call is forwarded.
        /// </summary>
        public void Exception(string message_, Exception exception_, LogLevels logAs_ = LogLevels.Error, string methodName_ = null)
        {
            BravovoLogLevels logAs;
            switch(logAs_)
            {
                case LogLevels.Undefined:
                    logAs = BravovoLogLevels.Undefined;
                    break;
                case LogLevels.Trace:
                    logAs = BravovoLogLevels.Trace;
                    break;
                case LogLevels.Debug:
                    logAs = BravovoLogLevels.Debug;
                    break;
                case LogLevels.Info:
                    logAs = BravovoLogLevels.Info;
                    break;
                case LogLevels.Warning:
                    logAs = BravovoLogLevels.Warning;
                    break;
                case LogLevels.Error:
                    logAs = BravovoLogLevels.Error;
                    break;
                // Any value outside the six named levels maps to Undefined rather than throwing.
                default:
                    logAs = BravovoLogLevels.Undefined;
                    break;
            }

            _destination.Exception(message_, exception_, logAs, methodName_);
        }

        /// <summary>
        /// Lets callers skip building costly trace messages; it is read live from the wrapped
        /// logger on each access.
        /// </summary>
        public bool IsTraceEnabled
        {
            get { return _destination.IsTraceEnabled; }
        }

        /// <summary>
        /// Same pass-through for the debug level.
        /// </summary>
        public bool IsDebugEnabled
        {
            get { return _destination.IsDebugEnabled; }
        }
    }
}

/*
 * Defines the logging contract that ACT46Lib code calls: a plain-message and a
 * format-with-arguments method for each severity, an exception method, and flags telling whether
 * trace or debug output is on.
 */
using System;
using System.Runtime.CompilerServices;

namespace ACT46Lib.Logging
{
    /// <summary>
    /// ACT46Lib internal logging interface (compatible with NLog)
    /// </summary>
    public interface ILog
    {
        #region log methods

        void Trace(string message_);


        void Trace(string format_,
                   params object[] args_);

        void Debug(string message_);


        void Debug(string format_,
                   params object[] args_);

        void Info(string message_);


        void Info(string format_,
                  params object[] args_);

        void Warning(string message_);


        void Warning(string format_,
                     params object[] args_);

        void Error(string message_);


        void Error(string format_,
                   params object[] args_);

        /// <summary>
        /// When methodName_ is omitted, the compiler passes the calling member's name; logAs_
        /// selects the severity for the exception and defaults to Error.
        /// </summary>
        void Exception(string message_, Exception exception_,
                       LogLevels logAs_ = LogLevels.Error, [CallerMemberName] string methodName_ = null);

        #endregion

        #region properties

        /// <summary>
        /// Callers can test this before building costly trace text.
        /// </summary>
        bool IsTraceEnabled { get; }

        bool IsDebugEnabled { get; }

        #endregion
    }
}

using System;
using System.Runtime.CompilerServices;
using log4net;

namespace Bravovo.Logger
{
  /// <summary>
  /// Provides logging via LogManager wrapping log4net
  /// </summary>
  internal class Log4NetWrapper : ILog
  {
    /// <summary>
    /// The wrapped log4net log object
    /// </summary>
    private readonly log4net.ILog _log;

    /// <summary>
    /// The log manager for this instance
    /// </summary>
    private readonly LogManager _logManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="Log4NetWrapper"/> class.
    /// </summary>
    /// <param name="log_">The OEM log object.</param>
    /// <param name="logManager_">The log manager for this log object.</param>
    public Log4NetWrapper(log4net.ILog log_, LogManager logManager_)
    {
      _log = log_;
      _logManager = logManager_;
    }

    /// <summary>
    /// Logs an exception message
    /// </summary>
    /// <param name="message_">The message to log with the exception</param>
    /// <param name="exception_">The exception to log</param>
    /// <param name="logAs_">The log severity to log the message as.  The default is Error.</param>
    /// <param name="methodName_">The calling method name - provided automatically by the compiler if the calling method is named.</param>
    public void Exception(string message_, Exception exception_, LogLevels logAs_ = LogLevels.Error, [CallerMemberName] string methodName_ = null)
    {
      // only log if log level is at or above level we're logging as
      if (_logManager.LogLevel < logAs_)
        return;

      // log message and exception
      Action<string, object[]> action;

      switch (logAs_)
      {
        case LogLevels.Error:
          action = Error;
          break;
        case LogLevels.Warning:
          action = Warning;
          break;
        case LogLevels.Debug:
          action = Debug;
          break;
        case LogLevels.Trace:
          action = Trace;
          break;
        case LogLevels.Fatal:
          action = Fatal;
          break;
        default:
          action = Info;
          break;
      }

      action("{0}() {1}:\n{2}", new object[] { methodName_, message_, exception_ });
    }

    /// <summary>
    /// Logs a message at Trace level
    /// </summary>
    /// <param name="message_">The message_.</param>
    public void Trace(string message_)
    {
      // only log if log level is at or above Trace
      if (_logManager.LogLevel < LogLevels.Trace)
        return;

      _log.Debug(message_);
    }

    /// <summary>
    /// Logs a formatted message at Trace level
    /// </summary>
    /// <param name="format_">The format_.</param>
    /// <param name="args_">The args_.</param>
    public void Trace(string format_, params object[] args_)
    {
      // only log if log level is at or above Trace
      if (_logManager.LogLevel < LogLevels.Trace)
        return;

      _log.Debug(string.Format(System.Globalization.CultureInfo.InvariantCulture, format_, args_));
    }

    /// <summary>
    /// Logs a message at Debug level
    /// </summary>
    /// <param name="message_">The message_.</param>
    public void Debug(string message_)
    {
      // only log if log level is at or above Debug
      if (_logManager.LogLevel < LogLevels.Debug)
        return;

      _log.Debug(message_);
    }

    /// <summary>
    /// Logs a formatted message at Debug level
    /// </summary>
    /// <param name="format_">The format_.</param>
    /// <param name="args_">The args_.</param>
    public void Debug(string format_, params object[] args_)
    {
      // only log if log level is at or above Debug
      if (_logManager.LogLevel < LogLevels.Debug)
        return;

      _log.Debug(string.Format(System.Globalization.CultureInfo.InvariantCulture, format_, args_));
    }

    /// <summary>
    /// Logs a message at Info level
    /// </summary>
    /// <param name="message_">The message_.</param>
    public void Info(string message_)
    {
      // only log if log level is at or above Info
      if (_logManager.LogLevel < LogLevels.Info)
        return;

      _log.Info(message_);
    }

    /// <summary>
    /// Logs a formatted message at Info level
    /// </summary>
    /// <param name="format_">The format_.</param>
    /// <param name="args_">The args_.</param>
    public void Info(string format_, params object[] args_)
    {
      // only log if log level is at or above Info
      if (_logManager.LogLevel < LogLevels.Info)
        return;

      _log.Info(string.Format(System.Globalization.CultureInfo.InvariantCulture, format_, args_));
    }

    /// <summary>
    /// Logs a message at Warning level
    /// </summary>
    /// <param name="message_">The message_.</param>
    public void Warning(string message_)
    {
      // only log if log level is at or above Warning
      if (_logManager.LogLevel < LogLevels.Warning)
        return;

      _log.Warn(message_);
    }

    /// <summary>
    /// Logs a formatted message at Warning level
    /// </summary>
    /// <param name="format_">The format_.</param>
    /// <param name="args_">The args_.</param>
    public void Warning(string format_, params object[] args_)
    {
      // only log if log level is at or above Warning
      if (_logManager.LogLevel < LogLevels.Warning)
        return;

      _log.Warn(string.Format(System.Globalization.CultureInfo.InvariantCulture, format_, args_));
    }

    /// <summary>
    /// Logs a message at Error level
    /// </summary>
    /// <param name="message_">The message_.</param>
    public void Error(string message_)
    {
      // only log if log level is at or above Error
      if (_logManager.LogLevel < LogLevels.Error)
        return;

      _log.Error(message_);
    }

    /// <summary>
    /// Logs a formatted message at Error level
    /// </summary>
    /// <param name="format_">The format_.</param>
    /// <param name="args_">The args_.</param>
    public void Error(string format_, params object[] args_)
    {
      // only log if log level is at or above Error
      if (_logManager.LogLevel < LogLevels.Error)
        return;

      _log.Error(string.Format(System.Globalization.CultureInfo.InvariantCulture, format_, args_));
    }

    /// <summary>
    /// Logs a formatted message at Fatal level, whatever the log level
    /// </summary>
    private void Fatal(string format_, params object[] args_)
    {
      _log.Fatal(string.Format(System.Globalization.CultureInfo.InvariantCulture, format_, args_));
    }

    public bool IsTraceEnabled
    {
      get { return _logManager.LogLevel >= LogLevels.Trace; }
    }

    public bool IsDebugEnabled
    {
      get { return _logManager.LogLevel >= LogLevels.Debug; }
    }
  }
}

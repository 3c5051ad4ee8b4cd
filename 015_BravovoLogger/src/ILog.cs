using System;
using System.Runtime.CompilerServices;

namespace Bravovo.Logger
{
  /// <summary>
  /// Provides interface for object based logging
  /// </summary>
  public interface ILog
  {
    /// <summary>
    /// Writes a message and exception out as Error, Warning, Debug, or Info.
    /// </summary>
    /// <param name="message_">The message to log with the exception</param>
    /// <param name="exception_">The exception to log</param>
    /// <param name="logAs_">The log severity to log the message as.  The default is Error.</param>
    /// <param name="methodName_">Provided by the compiler</param>
    void Exception(string message_, Exception exception_, LogLevels logAs_ = LogLevels.Error, [CallerMemberName] string methodName_ = null);

    /// <summary>
    /// Puts an message in the log at the most detailed level
    /// 
    /// Used for tracing/debugging device implementations
    /// </summary>
    /// <param name="message_">The message_.</param>
    void Trace(string message_);

    /// <summary>
    /// Puts an message in the log at the most detailed level
    /// 
    /// Used for tracing/debugging device implementations
    /// </summary>
    /// <param name="format_">The message_.</param>
    /// <param name="args_">The args_.</param>
    void Trace(string format_, params object[] args_);

    /// <summary>
    /// Puts a message in the log at a moderately detailed level
    /// 
    /// Used for general debugging purposes that connect code statements and activities
    /// </summary>
    /// <param name="message_">The message_.</param>
    void Debug(string message_);

    /// <summary>
    /// Puts a message in the log at a moderately detailed level
    /// 
    /// Used for general debugging purposes that connect code statements and activities
    /// </summary>
    /// <param name="format_">The message_.</param>
    /// <param name="args_">The args_.</param>
    void Debug(string format_, params object[] args_);

    /// <summary>
    /// Puts a message in the log at a low severity level
    /// 
    /// Used for detailed activity reporting
    /// </summary>
    /// <param name="message_">The message_.</param>
    void Info(string message_);

    /// <summary>
    /// Puts a message in the log at a low severity level
    /// 
    /// Used for detailed activity reporting
    /// </summary>
    /// <param name="format_">The message_.</param>
    /// <param name="args_">The args_.</param>
    void Info(string format_, params object[] args_);

    /// <summary>
    /// Puts a message in the log at a moderate severity level
    /// 
    /// Used for out of bounds system conditions such as running out of space or other issues
    /// </summary>
    /// <param name="message_">The message_.</param>
    void Warning(string message_);

    /// <summary>
    /// Puts a message in the log at a moderate severity level
    /// 
    /// Used for out of bounds system conditions such as running out of space or other issues
    /// </summary>
    /// <param name="format_">The message_.</param>
    /// <param name="args_">The args_.</param>
    void Warning(string format_, params object[] args_);

    /// <summary>
    /// Puts a message in the log a high severity level
    /// 
    /// Used for system failures including exceptions
    /// </summary>
    /// <param name="message_">The message_.</param>
    void Error(string message_);

    /// <summary>
    /// Puts a message in the log a high severity level
    /// 
    /// Used for system failures including exceptions
    /// </summary>
    /// <param name="format_">The message_.</param>
    /// <param name="args_">The args_.</param>
    void Error(string format_, params object[] args_);

    /// <summary>
    /// True if Trace is enabled
    /// </summary>
    /// <value><c>true</c> if this instance is trace enabled; otherwise, <c>false</c>.</value>
    bool IsTraceEnabled { get; }

    /// <summary>
    /// True if Debug is enabled
    /// </summary>
    /// <value><c>true</c> if this instance is debug enabled; otherwise, <c>false</c>.</value>
    bool IsDebugEnabled { get; }
  }
}

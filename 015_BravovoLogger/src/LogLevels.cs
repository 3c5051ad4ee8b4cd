namespace Bravovo.Logger
{
  /// <summary>
  /// Defines log levels - from least verbose to most
  /// </summary>
  public enum LogLevels
  {
    /// <summary>
    /// Fatal errors, logged whatever the log level.
    /// </summary>
    Fatal = -1,

    /// <summary>
    /// Does not exist.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// Log only errors.
    /// </summary>
    Error = 1,

    /// <summary>
    /// Warnings and errors.
    /// </summary>
    Warning = 2,

    /// <summary>
    /// Info, warnings and errors.
    /// </summary>
    Info = 3,

    /// <summary>
    /// Debug, info, warnings and errors.
    /// </summary>
    Debug = 4,

    /// <summary>
    /// Trace, debug, info, warnings and errors.
    /// </summary>
    Trace = 5
  }
}

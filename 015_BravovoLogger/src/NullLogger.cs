/*
 * Implements ILog with methods that discard every message; LogManager.GetLogger hands out one
 * shared instance of it while no log file has been set.
 */
using System;

namespace Bravovo.Logger
{
  class NullLogger : ILog
  {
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

    public void Exception(string message_, Exception exception_, LogLevels logAs_ = LogLevels.Error, string methodName_ = null)
    {
    }

    /// <summary>
    /// Reports false, unlike the level checks in Log4NetWrapper, so callers that test this flag
    /// skip building trace text that would be dropped.
    /// </summary>
    public bool IsTraceEnabled
    {
      get { return false; }
    }

    public bool IsDebugEnabled
    {
      get { return false; }
    }
  }
}

using System;
using System.IO;
using System.Text;
using System.Threading;
using log4net.Core;
using log4net.Layout;

namespace Bravovo.Logger
{
  /// <summary>
  /// Provides a log4net layout for positional text logs.
  /// 
  /// <para>timestamp | log severity | thread | log name | message</para>
  /// 
  /// <para>Multi-line messages are aligned.</para>
  /// </summary>
  internal class LogLayout : ILayout
  {
    /// <summary>
    /// Thread based formatting buffer for the text log
    /// </summary>
    [ThreadStatic]
    private static StringBuilder _buffer;

    /// <summary>
    /// Formats the logging event as text
    /// </summary>
    /// <param name="writer_">The TextWriter to write the formatted event to</param>
    /// <param name="loggingEvent_">The logging event.</param>
    public void Format(TextWriter writer_, LoggingEvent loggingEvent_)
    {
      if (_buffer == null)
      {
        _buffer = new StringBuilder();
      }

      _buffer.Clear();

      _buffer.AppendFormat("{0:O} {1,-5} T{2,-3} {3} ", loggingEvent_.TimeStamp, loggingEvent_.Level, Thread.CurrentThread.ManagedThreadId, loggingEvent_.LoggerName);

      int preambleLength = _buffer.Length;
      bool newLine = false;
      string indent = null;

      string message = loggingEvent_.RenderedMessage;

      for (int i = 0; i < message.Length; i++)
      {
        char c = message[i];

        switch (c)
        {
          case '\n':
            newLine = true;
            break;

          case '\r':
            break;

          default:
            if (newLine)
            {
              if (indent == null)
              {
                indent = new string(' ', preambleLength);
              }

              _buffer.AppendLine();
              _buffer.Append(indent);
              newLine = false;
            }

            _buffer.Append(c);
            break;
        }
      }

      _buffer.AppendLine();

      writer_.Write(_buffer.ToString());
    }

    /// <summary>
    /// The suggested content type to return back to a web client for this layout. Generally "text".
    /// </summary>
    /// <value>The type of the content.</value>
    public string ContentType
    {
      get
      {
        return "text";
      }
    }

    /// <summary>
    /// The header to include before logs
    /// </summary>
    /// <value>The header.</value>
    public string Header
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// The footer to include after logs
    /// </summary>
    /// <value>The footer.</value>
    public string Footer
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// Does this layout raise exceptions when constructing output? This value must be <c>true</c> for a PatternLayout to support a FixFlags property other than None.
    /// </summary>
    /// <value><c>true</c> if [ignores exception]; otherwise, <c>false</c>.</value>
    public bool IgnoresException
    {
      get
      {
        return true;
      }
    }
  }
}

/*
 * Trace hooks of the import checks (ImportTools): each writes its text to the trace listeners.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace EventManager
{
    /// <summary>
    /// Carries the text of one trace message; it is set once in the constructor and cannot be
    /// changed from outside afterwards.
    /// </summary>
    public class TracerEventArgs : EventArgs
    {
        public TracerEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    public static class Tracer
    {
        /// <summary>
        /// Each hook does the same thing and passes the message to Write; they differ only in the
        /// name a caller uses to raise them.
        /// </summary>
        public static void OnTypACutInfo(MethodBase method, TracerEventArgs e)
        {
            Write(method, e);
        }

        public static void OnNutzernummerError(MethodBase method, TracerEventArgs e)
        {
            Write(method, e);
        }

        public static void OnNumericError(MethodBase method, TracerEventArgs e)
        {
            Write(method, e);
        }

        public static void OnIntegerError(MethodBase method, TracerEventArgs e)
        {
            Write(method, e);
        }

        public static void OnDateError(MethodBase method, TracerEventArgs e)
        {
            Write(method, e);
        }

        /// <summary>
        /// Writes the message to the trace listeners with the method's name as category, so the
        /// output shows which check produced it; a null method or e throws NullReferenceException.
        /// </summary>
        private static void Write(MethodBase method, TracerEventArgs e)
        {
            Trace.WriteLine(e.Message, method.Name);
        }
    }
}

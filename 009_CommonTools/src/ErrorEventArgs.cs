using System;

namespace CommonTools
{
    /// <summary>
    /// EventArgs object for errors: IntData holds the error id
    /// </summary>
    public class ErrorEventArgs : IntEventArgs
    {
        /// <summary>
        /// how bad the error is
        /// </summary>
        public enum Severity
        {
            Notice,
            Benutzer,
            NONCRITICAL,
            Warning,
            SeverityWarning,
            Error,
            Exception,
            Critical,
            Fatal
        }

        /// <summary>
        /// common error ids
        /// </summary>
        public enum ErrorNumbers
        {
            DataNotAvailable = 1
        }

        public ErrorEventArgs(int errorId, Severity errorLevel)
            : this(null, errorId, String.Empty, errorLevel)
        {
        }

        public ErrorEventArgs(int errorId, string description, Severity errorLevel)
            : this(null, errorId, description, errorLevel)
        {
        }

        public ErrorEventArgs(Exception exceptionReason, int errorId, Severity errorLevel)
            : this(exceptionReason, errorId, String.Empty, errorLevel)
        {
        }

        public ErrorEventArgs(Exception exceptionReason, int errorId, string description, Severity errorLevel)
            : base(errorId)
        {
            this.exceptionReason = exceptionReason;
            this.description = description ?? String.Empty;
            this.errorLevel = errorLevel;
        }

        /// <summary>
        /// severity of the error
        /// </summary>
        public Severity ErrorLevel
        {
            get { return errorLevel; }
        }

        /// <summary>
        /// the exception, that caused the error, or null
        /// </summary>
        public Exception ExceptionReason
        {
            get { return exceptionReason; }
        }

        /// <summary>
        /// additional text to the error, never null
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        readonly Severity errorLevel;
        readonly Exception exceptionReason;
        readonly string description;
    }
}

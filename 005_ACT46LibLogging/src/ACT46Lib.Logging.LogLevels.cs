namespace ACT46Lib.Logging
{
    /// <summary>
    /// ACT46Lib Log Levels
    /// </summary>
    public enum LogLevels
    {
        Undefined = 0,
        Error = 1,
        Warning = 2,
        Info = 3,
        Debug = 4,
        Trace = 5,
    }
}

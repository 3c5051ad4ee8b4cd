using System;
using System.IO;
using System.Text;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Repository;
using log4net.Repository.Hierarchy;

namespace Bravovo.Logger
{
  /// <summary>
  /// Logger provider singleton
  /// </summary>
  public class LogManager
  {
    /// <summary>
    /// The default log manager for this process
    /// </summary>
    private static readonly LogManager CurrentLogManager = new LogManager("Default");

    /// <summary>
    /// The raw data log manager for this process
    /// </summary>
    private static readonly LogManager RawDataLogManager = new LogManager("RawData");

    /// <summary>
    /// A null logger
    /// </summary>
    private static readonly ILog NullLogger = new NullLogger();

    /// <summary>
    /// The name of the OEM repository for this log provider
    /// </summary>
    private readonly string _repositoryName;

    /// <summary>
    /// The file name of the current log file
    /// </summary>
    private string _logFile;

    /// <summary>
    /// The OEM repository for this log provider
    /// </summary>
    private ILoggerRepository _repository;

    /// <summary>
    /// Initializes a new instance of the <see cref="LogManager"/> class.
    /// </summary>
    /// <param name="repositoryName_">Name of the repository name_.</param>
    protected LogManager(string repositoryName_)
    {
      _repositoryName = repositoryName_;
    }

    /// <summary>
    /// The current log manager for the process
    /// </summary>
    public static LogManager Current
    {
      get { return CurrentLogManager; }
    }

    /// <summary>
    /// Gets the raw data log manager.
    /// </summary>
    /// <value>The raw data log manager.</value>
    public static LogManager RawData
    {
      get { return RawDataLogManager; }
    }

    /// <summary>
    /// Gets or sets the log level.
    /// </summary>
    /// <value>The log level.</value>
    public LogLevels LogLevel { get; set; }

    /// <summary>
    /// Gets or sets the full path of the log file.
    /// </summary>
    /// <value>The log file.</value>
    public string LogFile
    {
      get { return _logFile; }

      set
      {
        // bail out if file did not change
        if (_logFile == value)
          return;

        _logFile = value;

        // prepare repository 
        // -- this is a no-op if the log file name is unchanged
        FileAppender appender = new RollingFileAppender
        {
          AppendToFile = true,
          Threshold = Level.Debug,
          File = value,
          StaticLogFileName = false,
          Layout = new LogLayout(),
          RollingStyle = RollingFileAppender.RollingMode.Size,
          MaxSizeRollBackups = 5,
          Encoding = Encoding.UTF8
        };

        appender.ActivateOptions();

        _repository = _repository ?? log4net.LogManager.CreateRepository(_repositoryName);
        _repository.ResetConfiguration();

        Hierarchy hierarchy = (Hierarchy)_repository;
        hierarchy.Root.Additivity = false;
        hierarchy.Root.AddAppender(appender);
        BasicConfigurator.Configure(hierarchy, appender);
      }
    }

    /// <summary>
    /// Gets a logger for the specified type.
    /// </summary>
    /// <param name="classType_">The class type.</param>
    /// <returns>An ILog interface.</returns>
    public ILog GetLogger(Type classType_)
    {
      return _logFile == null ? NullLogger : new Log4NetWrapper(log4net.LogManager.GetLogger(_repositoryName, classType_), this);
    }
  }
}

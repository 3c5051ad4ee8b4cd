// Stand-in for Microsoft SQL Server Compact (System.Data.SqlServerCe), a Windows-only native engine.
// It offers only the members that DataObjects (011) calls and hands the work to SQLite through Mono's
// Mono.Data.Sqlite (Debian package libmono-sqlite4.0-cil). The SQL CE dialect of the code's SQL is
// translated in SqlCeDialect. Database files made here are SQLite files, not SQL CE .sdf files.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
  /// <summary>Connection to one database file; the connection string's Data Source names it.</summary>
  public sealed class SqlCeConnection : DbConnection
  {
    private string _connectionString;
    private string _dataSource = String.Empty;
    internal SqliteConnection Inner;

    public SqlCeConnection() { }

    public SqlCeConnection(string connectionString)
    {
      ConnectionString = connectionString;
    }

    public override string ConnectionString
    {
      get { return _connectionString; }
      set
      {
        _connectionString = value;
        _dataSource = DataSourceOf(value);
        if (Inner != null) Inner.Dispose();
        // SQLite knows no Password (it would ask for an encryption extension) nor Case Sensitive: only the file is kept
        Inner = new SqliteConnection("Data Source=" + _dataSource);
      }
    }

    internal static string DataSourceOf(string connectionString)
    {
      foreach (string part in (connectionString ?? String.Empty).Split(';'))
      {
        int eq = part.IndexOf('=');
        if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
        {
          return part.Substring(eq + 1).Trim();
        }
      }
      return String.Empty;
    }

    /// <summary>As in SQL CE: the path of the database file.</summary>
    public override string Database { get { return _dataSource; } }

    public override string DataSource { get { return _dataSource; } }

    public override string ServerVersion { get { return Inner.ServerVersion; } }

    public override ConnectionState State { get { return Inner == null ? ConnectionState.Closed : Inner.State; } }

    public override void Open()
    {
      if (!File.Exists(_dataSource))
      {
        throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + _dataSource + " ]", null);
      }
      try
      {
        Inner.Open();
      }
      catch (SqliteException e)
      {
        throw new SqlCeException(e.Message, e);
      }
    }

    public override void Close()
    {
      if (Inner != null) Inner.Close();
    }

    public override void ChangeDatabase(string databaseName)
    {
      throw new NotSupportedException();
    }

    public new SqlCeCommand CreateCommand()
    {
      return new SqlCeCommand { Connection = this };
    }

    protected override DbCommand CreateDbCommand()
    {
      return CreateCommand();
    }

    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
    {
      throw new NotSupportedException();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && Inner != null)
      {
        Inner.Dispose();
        Inner = null;
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>Error of the database engine.</summary>
  public class SqlCeException : DbException
  {
    public SqlCeException(string message, Exception inner) : base(message, inner) { }
  }

  /// <summary>Creates and compacts database files.</summary>
  public sealed class SqlCeEngine : IDisposable
  {
    private readonly string _dataSource;

    public SqlCeEngine(string connectionString)
    {
      _dataSource = SqlCeConnection.DataSourceOf(connectionString);
    }

    public void CreateDatabase()
    {
      if (File.Exists(_dataSource))
      {
        throw new SqlCeException("File already exists. Try using a different database name. [ File name = " + _dataSource + " ]", null);
      }
      SqliteConnection.CreateFile(_dataSource);
    }

    /// <summary>Compacts the database; the code compacts it into its own file, so in place.</summary>
    public void Compact(string destConnectionString)
    {
      using (var conn = new SqliteConnection("Data Source=" + _dataSource))
      {
        conn.Open();
        using (var cmd = conn.CreateCommand())
        {
          cmd.CommandText = "VACUUM";
          cmd.ExecuteNonQuery();
        }
      }
    }

    public void Dispose() { }
  }

  /// <summary>The provider factory the code creates its objects through.</summary>
  public sealed class SqlCeProviderFactory : DbProviderFactory
  {
    public override DbConnection CreateConnection() { return new SqlCeConnection(); }

    public override DbCommand CreateCommand() { return new SqlCeCommand(); }

    public override DbDataAdapter CreateDataAdapter() { return new SqlCeDataAdapter(); }
  }

  /// <summary>Fills DataTables and DataSets from a SELECT command.</summary>
  internal sealed class SqlCeDataAdapter : DbDataAdapter
  {
  }
}

/*
 * Wraps one SQL Server Compact database file behind static methods. DbPathName sets the file path
 * and the connection string that the data-access and schema methods read, so it has to be called
 * before any of them. GetConnection keeps one shared connection that Update, Insert and
 * ResetIdentityColumnTo0 run on. GetDataTable, GetDataSet, GetScalar and the table-creation and
 * seeding methods open their own connections instead. The Escape, CheckDate and CheckFloat helpers
 * format values as SQL literal text, while AddParameters binds values by position. The Create
 * methods back up and replace an existing file, then build tables and seed rows, and
 * KeepAndDeleteDb copies the file into a backup folder before deleting it.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.IO;
using MultiLang;
using System.Globalization;

using Encryption;

namespace DataObjects.AdoNet
{
  /// <summary>
  /// Handles all db commands, 
  /// this class is the main access point to the database.
  /// </summary>
  public static class Db
  {
    #region static var
    /// <summary>
    /// Creates the connection, command and adapter objects used by GetConnection, GetDataTable,
    /// GetDataSet, GetScalar, Update and Insert; the schema and seeding methods build
    /// SqlCeConnection objects directly instead.
    /// </summary>
    private static SqlCeProviderFactory factory = new SqlCeProviderFactory();

    /// <summary>
    /// Assigned only in DbPathName, so it stays null until that call and every connection built
    /// earlier has no data source to open.
    /// </summary>
    private static string connectionString;

    /// <summary>
    /// The password for db access
    /// </summary>
    private static string dbpassword = ";Password =DB_PASSWORD_PLACEHOLDER;";

    /// <summary>
    /// Database path (full name)
    /// </summary>
    private static string _pathName;

    // handles a connection to a SQL server database
    private static DbConnection ConnectionCE;


    /// <summary>Gets the path of the database</summary>
    /// <value>The path</value>
    public static string PathName
    {
      // SaveDb and CloseAndDeleteDb replace the backing field with a derived path while they work
      // and put the old value back afterwards, so a read during those calls sees the derived path.
      get { return _pathName; }
    }
    #endregion

    #region DIRECT CALLS TO DATABASE
    /// <summary>
    /// Direct access to database server
    /// </summary>
    /// <returns></returns>
    public static DbConnection GetConnection()
    {
      // The shared connection is dropped when its Database property no longer equals _pathName,
      // which happens after DbPathName moved to another file; the code below then opens a new one
      // with the current connection string.
      if (ConnectionCE != null)
      {
        if (ConnectionCE.Database != _pathName)
        {
          CloseConnection();
        }
      }

      // A null field means this is the first call or CloseConnection ran before; a new connection
      // is created, given the connection string and opened before it is returned.
      if (ConnectionCE == null)
      {
        ConnectionCE = factory.CreateConnection();
        ConnectionCE.ConnectionString = connectionString;
        ConnectionCE.Open();

        return ConnectionCE;
      }
      else
      {
        // An existing connection that reports Closed is replaced by a fresh, opened one rather
        // than reopened; any other state is returned as it is.
        if (ConnectionCE.State == ConnectionState.Closed)
        {
          ConnectionCE = factory.CreateConnection();
          ConnectionCE.ConnectionString = connectionString;
          ConnectionCE.Open();
        }

        // The returned object stays owned by Db: Update and Insert reuse it across calls, and only
        // CloseConnection closes, disposes and clears it.
        return ConnectionCE;
      }
    }

    /// <summary>
    /// holt die Méglichkeit zum Connectionstring des Servers um eine Verbindung auf zu bauen.
    /// </summary>
    /// <param name="dbpathname"></param>
    public static void DbPathName(string dbpathname)
    {
      // Example: DbPathName("D:\\plants\\site.sdf") gives "Data Source = D:\\plants\\site.sdf"
      // followed by the password fragment, which begins with a semicolon and so forms its own
      // keyword. An open shared connection is not touched here; GetConnection notices the changed
      // path on its next call.
      connectionString = "Data Source = " + dbpathname + dbpassword;
      _pathName = dbpathname;
    }

    /// <summary>
    /// Opens a connection to SQL server database
    /// </summary>
    /// <returns></returns>
    public static void OpenConnection()
    {
      // Opens the shared connection, or reuses it if it is already open, and discards the returned
      // object.
      GetConnection();
    }

    /// <summary>
    /// Closes a connection to SQL server database, if opened
    /// </summary>
    public static void CloseConnection()
    {
      // The null check makes a second call harmless, and setting the field to null makes the next
      // GetConnection build a new connection.
      if (ConnectionCE != null)
      {
        ConnectionCE.Close();
        ConnectionCE.Dispose();
        ConnectionCE = null;
      }
      // Runs whether or not a connection existed, so each call forces a full collection.
      GC.Collect();
    }
    /// <summary>
    /// Wait till database status is closed
    /// </summary>
    public static void WaitClosedClosed()
    {
      // After CloseConnection the field is already null, so this loop is skipped; it only waits
      // while a connection object still exists, yielding up to 1000 times with Sleep(0) and no
      // fixed time limit.
      if (ConnectionCE != null)
      {
        for (int i = 0; i < 1000; i++)
        {
          System.Threading.Thread.Sleep(0);
          if (IsClosed())
          {
            break;
          }
        }
      }
    }

    /// <summary>
    /// Check database status
    /// </summary>
    /// <returns></returns>
    public static bool IsClosed()
    {
      // A missing connection counts as not closed, so this returns false when the field is null,
      // while IsOpend also returns false in that case; both can be false at once.
      bool result = false;

      if (ConnectionCE != null)
      {
        result = ConnectionCE.State == ConnectionState.Closed;
      }
      return result;
    }

    /// <summary>
    /// Check database status
    /// </summary>
    /// <returns></returns>
    public static bool IsOpend()
    {
      // True only when a shared connection exists and its State is exactly Open.
      return (ConnectionCE != null) && (ConnectionCE.State == ConnectionState.Open);
    }

    /// <summary>
    /// Executes a sql command
    /// </summary>
    /// <param name="sql">sql string</param>
    /// <returns>A populated data table</returns>
    public static DataTable GetDataTable(string sql, params object[] values)
    {
      // Uses a private connection, not the shared one; DbDataAdapter.Fill opens a closed
      // connection itself and closes it again, and the using blocks dispose connection, command
      // and adapter even when Fill throws.
      using (DbConnection ADOConnection = factory.CreateConnection())
      {
        ADOConnection.ConnectionString = connectionString;
        using (DbCommand ADOCommand = factory.CreateCommand())
        {
          ADOCommand.Connection = ADOConnection;
          ADOCommand.CommandType = CommandType.Text;
          ADOCommand.CommandText = sql;
          // The values bind in order to the placeholders in sql; with no values the command has no
          // parameters.
          AddParameters(ADOCommand, values);

          using (DbDataAdapter ADOAdapter = factory.CreateDataAdapter())
          {
            ADOAdapter.SelectCommand = ADOCommand;

            DataTable dt = new DataTable();
            try
            {
              ADOAdapter.Fill(dt);
            }
            catch (SqlCeException e)
            {
              // Only SqlCeException is turned into ApplicationException, keeping just its message;
              // other exceptions pass through unchanged.
              throw new ApplicationException(e.Message);
            }
            return dt;
          }
        }
      }
    }

    /// <summary>
    /// Executes a sql command
    /// </summary>
    /// <param name="sql">sql string</param>
    /// <returns>A populated DataSet</returns>
    public static DataSet GetDataSet(string sql)
    {
      // Takes no parameter values, so any values must already be in the text, for example built
      // with Escape or CheckDate; each result set of the query becomes one table of the DataSet.
      using (DbConnection ADOConnection = factory.CreateConnection())
      {
        ADOConnection.ConnectionString = connectionString;
        using (DbCommand ADOCommand = factory.CreateCommand())
        {
          ADOCommand.Connection = ADOConnection;
          ADOCommand.CommandType = CommandType.Text;
          ADOCommand.CommandText = sql;

          using (DbDataAdapter ADOAdapter = factory.CreateDataAdapter())
          {
            ADOAdapter.SelectCommand = ADOCommand;

            DataSet ds = new DataSet();
            try
            {
              ADOAdapter.Fill(ds);
            }
            catch (SqlCeException e)
            {
              throw new ApplicationException(e.Message);
            }
            return ds;
          }
        }
      }
    }

    /// <summary>
    /// Executes a sql command
    /// </summary>
    /// <param name="sql">sql string</param>
    /// <returns>A populated data table</returns>
    public static DataRow GetDataRow(string sql, params object[] values)
    {
      // Returns the first row of the result, or null when the query yields no rows; the row stays
      // attached to the DataTable built by GetDataTable.
      DataRow d = null;
      try
      {
        DataTable t = GetDataTable(sql, values);
        if (t.Rows.Count > 0) { d = t.Rows[0]; }
        return d;
      }
      catch (SqlCeException e)
      {
        throw new ApplicationException(e.Message);
      }
    }

    /// <summary>
    /// Executes a sql command that returns 1 single value
    /// </summary>
    /// <param name="sql">sql string</param>
    /// <returns></returns>
    public static object GetScalar(string sql)
    {
      // Opens its own connection explicitly, because ExecuteScalar, unlike DataAdapter.Fill, needs
      // an open connection; the using block closes it. In ADO.NET the result is null when no row
      // comes back and DBNull when the first column is null.
      using (DbConnection ADOConnection = factory.CreateConnection())
      {
        ADOConnection.ConnectionString = connectionString;
        using (DbCommand ADOcommand = factory.CreateCommand())
        {
          ADOcommand.Connection = ADOConnection;
          ADOcommand.CommandText = sql;

          ADOConnection.Open();
          return ADOcommand.ExecuteScalar();
        }
      }
    }

    /// <summary>
    /// Executes a nonquery
    /// </summary>
    /// <param name="sql">sql string</param>
    /// <returns>Number of rows affected</returns>
    public static int Update(string sql, params object[] values)
    {
      // Runs on the shared connection, so it opens that connection if needed and leaves it open
      // afterwards. The result is the number of affected rows; ADO.NET reports -1 for statements
      // such as ALTER TABLE.
      using (DbCommand ADOCommand = factory.CreateCommand())
      {
        ADOCommand.Connection = GetConnection();
        ADOCommand.CommandText = sql;
        AddParameters(ADOCommand, values);

        try
        {
          return ADOCommand.ExecuteNonQuery();
        }
        catch (SqlCeException e)
        {
          throw new ApplicationException(e.Message);
        }
      }
    }

    /// <summary>
    /// Executes a nonquery
    /// </summary>
    /// <returns>Number of rows affected</returns>
    public static int Insert(string sql, bool getId, params object[] values)
    {
      // Runs on the shared connection and leaves it open, which lets the identity query below see
      // the insert done on the same connection.
      using (DbCommand ADOCommand = factory.CreateCommand())
      {
        ADOCommand.Connection = GetConnection();
        ADOCommand.CommandText = sql;
        AddParameters(ADOCommand, values);

        try
        {
          ADOCommand.ExecuteNonQuery();
        }
        catch (SqlCeException e)
        {
          throw new ApplicationException(e.Message);
        }

        // -1 is returned when getId is false, so callers that pass false get no row key.
        int newId = -1;
        if (getId)
        {
          // @@IDENTITY gives the last identity value made on this connection, so it has to run on
          // the same shared connection right after the insert.
          string getNewID = "SELECT @@IDENTITY";
          ADOCommand.CommandText = getNewID;
          // The scalar goes through its text, for example 42 becomes "42" and then 42; if no
          // identity value exists the scalar is DBNull, whose text is empty, and int.Parse throws
          // a FormatException.
          newId = int.Parse(ADOCommand.ExecuteScalar().ToString());
        }

        return newId;
      }
    }

    /// <summary>
    /// Runs sql with no parameter values and without reading back an identity value.
    /// </summary>
    public static void Insert(string sql)
    {
      Insert(sql, false);
    }

    /// <summary>
    /// Adds the values as parameters in their order (SQL CE binds them by position),
    /// as Escape and CheckDate write them: strings trimmed, null as empty string, an unset date as ''
    /// </summary>
    private static void AddParameters(DbCommand command, object[] values)
    {
      // Parameters are added without names, one per value and in array order, so the count and
      // order must match the placeholders in the command text.
      foreach (object value in values)
      {
        DbParameter parameter = command.CreateParameter();
        // The conditional is checked in order: string, then DateTime.MinValue, then null. Example:
        // values (" A ", DateTime.MinValue, null, 7) bind as "A", "", "" and 7, and other
        // non-string values are bound as they are.
        parameter.Value = value is string ? ((string)value).Trim() : value is DateTime && (DateTime)value == DateTime.MinValue ? String.Empty : value ?? String.Empty;
        command.Parameters.Add(parameter);
      }
    }

    /// <summary>
    /// Checked db string 
    /// </summary>
    /// <param name="s">String to check</param>
    /// <returns>Escaped and trimmed string, or "''" if string is empty</returns>
    public static string Escape(string s)
    {
      // Null and "" both give '' (an empty SQL literal); otherwise the text is trimmed and each
      // quote doubled, so " it's " becomes 'it''s', ready to be placed directly into SQL text.
      if (String.IsNullOrEmpty(s)) return "''";
      return "'" + s.Trim().Replace("'", "''") + "'";
    }

    /// <summary>
    /// Checked db string 
    /// </summary>
    /// <param name="s">String to check</param>
    /// <param name="maxLength">maximum length</param>
    /// <returns>Escaped and trimmed string, or "NULL" if string is empty</returns>
    public static string Escape(string s, int maxLength)
    {
      // Unlike the one-argument overload, empty input or a negative maxLength gives the unquoted
      // keyword NULL instead of an empty literal.
      if (String.IsNullOrEmpty(s) || maxLength < 0) return "NULL";
      s = s.Trim();
      // Cutting happens before quotes are doubled and before the second trim. For example, "ab cd"
      // with maxLength 3 becomes "ab " and then 'ab', while "ab'cd" with maxLength 3 becomes
      // 'ab''', so the result can be longer than maxLength.
      if (s.Length > maxLength) s = s.Substring(0, maxLength);
      return "'" + s.Trim().Replace("'", "''") + "'";
    }

    /// <summary>
    /// Checked dobule value
    /// </summary>
    /// <param name="value">to check value</param>
    /// <returns></returns>
    public static string Escape(double value)
    {
      // A fresh NumberFormatInfo with "." as the decimal separator makes the text independent of
      // the thread culture, so 1234.5 is written as 1234.5 and can go unquoted into SQL text.
      NumberFormatInfo nfi = new NumberFormatInfo();
      nfi.NumberDecimalSeparator = ".";
      nfi.NumberGroupSeparator = ",";
      nfi.NumberDecimalDigits = 16;
      nfi.NumberGroupSizes = new int[] { 3 };

      String hexstring = Convert.ToString(value, nfi);

      return hexstring;
    }

    /// <summary>
    /// Checked db string 
    /// </summary>
    /// <param name="datetime">DateTime to check</param>
    /// <returns>DateTime as string, or an empty string if it is the minimum value</returns>
    public static string CheckDateMinValue(DateTime dateTime)
    {
      // Uses the current culture's default DateTime text, so the output format depends on the
      // machine's settings; DateTime.MinValue gives an empty string.
      if (dateTime == DateTime.MinValue)
      {
        return String.Empty;
      }
      else
      {
        return dateTime.ToString();
      }
    }

    /// <summary>
    /// Checked db string 
    /// </summary>
    /// <param name="datetime">DateTime to check</param>
    /// <returns>Escaped and trimmed string, or "''" if string is empty</returns>
    public static string CheckDate(DateTime dateTime)
    {
      // DateTime.MinValue stands for "no date" and gives the empty literal ''. Otherwise the value
      // is written with a fixed en-US pattern, so for example 14:05 on some day becomes
      // 'yyyy-MM-dd 14:05:00.000' with that day's digits filled in.
      string str = "''";
      if (dateTime != DateTime.MinValue)
      {
        str = "'" + dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.CreateSpecificCulture("en-US")) + "'";
      }

      return str;
    }

    /// <summary>
    /// Check db stringconform DateTime 
    /// </summary>
    /// <param name="datetimeObj">to check DateTime</param>
    /// <returns>gefundenes DateTime Object, wenn datetimeObj ungleich Null ist ansonsten wird der Minimum Wert zurückgegeben</returns>
    public static DateTime CheckDate(object datetimeObj)
    {
      // Meant for values read from a DataRow: null, DBNull.Value or any non-DateTime object all
      // become DateTime.MinValue, which CheckDate(DateTime) and AddParameters in turn write as
      // empty.
      if (datetimeObj == null)
      {
        return DateTime.MinValue;
      }
      else
      {
        return (datetimeObj is DateTime) ? ((DateTime)datetimeObj) : DateTime.MinValue;
      }
    }

    /// <summary>
    /// Check db stringconform floating point with 16 decimal places
    /// </summary>
    /// <param name="floatvalue">to check float string</param>
    /// <returns>Escaped and trimmed string, or "0.0" if string is empty</returns>
    public static string CheckFloat(string floatvalue)
    {
      if (String.IsNullOrEmpty(floatvalue))
      {
        return "0.0";
      }
      else
      {
        NumberFormatInfo nfi = new NumberFormatInfo();

        nfi.NumberDecimalSeparator = ",";
        nfi.NumberGroupSeparator = ".";
        nfi.NumberDecimalDigits = 16;
        nfi.NumberGroupSizes = new int[] { 3 };

        double value = Convert.ToDouble(floatvalue, nfi);
        string hexstring = value.ToString();
        return hexstring.Replace(",", ".");
      }
    }

    /// <summary>
    /// Überprüft ob der übergeben parameter value gleich true ist, 
    /// ist dieser true dann wird eins zurückgeliefert ansonsten null.
    /// </summary>
    /// <param name="value">bool</param>
    /// <returns>eins ist value true ansonsten null</returns>
    public static Int32 CheckBool(bool value)
    {
      // Turns a bool into 1 or 0 for use in SQL text written against bit columns.
      if (value)
      {
        return 1;
      }
      else
      {
        return 0;
      }
    }
    #endregion <DIRECT CALLS TO DATABASE>

    #region MAIN DB CREATION & UPDATE PROCEDURES
    /// <summary>
    /// Create a new MbusValueMapping table in database
    /// </summary>
    public static void CreateTableMbusValueMapping()
    {
      // Opens a private connection that the finally block disposes even when CREATE TABLE fails;
      // if the table already exists, the SqlCeException comes back as ApplicationException.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      //build sql statement
      StringBuilder sql = new StringBuilder();
      sql.Append("CREATE TABLE MBUS_VALUE_MAPPING ");
      // MBUS_VALUE_MAPPING_ID is the identity key, while ID holds the caller's mapping number;
      // only ID and GermanName are required.
      sql.Append(" (MBUS_VALUE_MAPPING_ID int IDENTITY PRIMARY KEY NOT NULL, ");
      sql.Append(" ID int NOT NULL, ");
      sql.Append(" EnglischName nvarchar(100) NULL, ");
      sql.Append(" GermanName nvarchar(100) NOT NULL, ");
      sql.Append(" FrenchName nvarchar(100) NULL) ");

      SqlCeCommand cmd = conn.CreateCommand();
      cmd.CommandText = sql.ToString();

      //execute statement
      try
      {
        cmd.ExecuteNonQuery();
      }
      catch (SqlCeException e)
      {
        throw new ApplicationException(e.Message);
      }
      finally
      {
        conn.Dispose();
      }
    }

    /// <summary>
    /// Mbus Value
    /// </summary>
    public static void InsertMbusValue()
    {
      // Each call opens and disposes its own connection, and the call order here decides the
      // identity key order. The cast stores the numeric value of each enum member in ID. Some
      // display names repeat, for example Error Date, but their ID values come from different
      // members. Needs the table from CreateTableMbusValueMapping first.
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.FabricationNumber, "Fabrication Number", "Fabrikationsnummer", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.OperatingTime, "Operating Time", "Betriebsstunden", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.DeviceTypeAle, "Device Type", "Medium", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.ModelVersionAle, "Model Version", "Albatros ID", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.ErrorFlag, "Error Flag", "Status", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.WiFiQualityAle, "Wi-Fi Quality", "Rx", String.Empty);
      // Werte im Stichtagsblock
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.ErrorDate, "Error Date", "Fehlerdatum", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.CutOffDate, "Cut-Off Date", "Stichtagsdatum", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.CutOffMeterReading, "Last Month End Date", "Stichtagswert", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.BatteryStatusAle, "Power Consumption Main Battery", "Batteriezustand", String.Empty);
      // AHWFixDataTypeEnum
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.Ident, "Ident", "Gerätenummer", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.Manufacturer, "Manufacturer Id", "Hersteller", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.Signatur, "Signature", "Signatur", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.Version, "Version", "Softwareversion", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.DeviceType, "Device Type", "Gerätetyp", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.Medium, "Medium", "Medium", String.Empty);  // MediumEnum         
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.AccessNumber, "Access Number", "Zugriffsnummer", String.Empty); //AcessCounter
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.Status, "Status", "Status", String.Empty);  // AHWStatus
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.Userdata72Valid, "User Data 72 Valid", "User Data 72 Gueltig", String.Empty);
      // AHWMonthDataTypeEnum
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthErrorDate, "Error Date", "Fehlerdatum", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthCutOffDate, "Cut-Off Date", "Stichtagsdatum", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthCutOffMeterReading, "Value at Cut-Off Date", "Stichtagswert", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthCutOffDateMeterReading, "Last Month End Date", "Statistikdatum Startwert", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthCutOffValueMeterReading, "Last Month End Value", "Statistikwert", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthMeterReading1, "Value for Month 1", "Wert für Monat 1", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthMeterReading2, "Value for Month 2", "Wert für Monat 2", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthMeterReading3, "Value for Month 3", "Wert für Monat 3", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthMeterReading4, "Value for Month 4", "Wert für Monat 4", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthMeterReading5, "Value for Month 5", "Wert für Monat 5", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthMeterReading6, "Value for Month 6", "Wert für Monat 6", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthMeterReading7, "Value for Month 7", "Wert für Monat 7", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthMeterReading8, "Value for Month 8", "Wert für Monat 8", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthMeterReading9, "Value for Month 9", "Wert für Monat 9", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthMeterReading10, "Value for Month 10", "Wert für Monat 10", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthMeterReading11, "Value for Month 11", "Wert für Monat 11", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.MonthMeterReading12, "Value for Month 12", "Wert für Monat 12", String.Empty);
      // HWDatenTypen
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.ActualValue, "Actual Value", "Aktueller Wert", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.ActualDate, "Actual Date", "Aktuelles Datum", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.RemoteControl, "Remote Control", "Konfiguration", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.EmStatus, "ErrorFlag", "Fehlercode", String.Empty);
      InsertMbusValueMapping((int)MbusValueMappingIDTypeEnum.ActualTime, "Actuell Time", "Aktuelle Zeit", String.Empty);
    }

    /// <summary>
    /// Insert a record into MbusValueMapping table
    /// </summary>
    /// /// <param name="id">ID</param> 
    /// /// <param name="englischname">englischname</param>
    /// /// <param name="germanname">germanname</param>
    /// /// <param name="frenchname">frenchname</param>
    public static void InsertMbusValueMapping(int id, string englischname, string germanname, string frenchname)
    {
      // Values are bound as typed parameters, so quotes inside the names need no escaping. An
      // empty French name is stored as an empty string, not NULL.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      SqlCeCommand cmd = conn.CreateCommand();
      SqlCeParameter paramTemplateId = cmd.Parameters.Add("ID", SqlDbType.Int);
      SqlCeParameter paramEnglischName = cmd.Parameters.Add("EnglischName", SqlDbType.NVarChar, 100);
      SqlCeParameter paramGermanName = cmd.Parameters.Add("GermanName", SqlDbType.NVarChar, 100);
      SqlCeParameter paramFrenchName = cmd.Parameters.Add("FrenchName", SqlDbType.NVarChar, 100);


      cmd.CommandText = "INSERT INTO MBUS_VALUE_MAPPING(ID,EnglischName,GermanName, FrenchName) VALUES (@ID,@EnglischName,@GermanName,@FrenchName)";
      paramTemplateId.Value = id;
      paramEnglischName.Value = englischname;
      paramGermanName.Value = germanname;
      paramFrenchName.Value = frenchname;

      // execute command
      try
      {
        cmd.ExecuteNonQuery();
      }
      catch (SqlCeException e)
      {
        throw new ApplicationException(e.Message);
      }
      finally
      {
        conn.Dispose();
      }
    }

    /// <summary>
    /// Create a new table Mob in Db
    /// </summary>
    public static void CreateTableMob(string tabellenname)
    {
      // The table name is placed directly into the statement; CreateTables calls this twice, with
      // MOB_Daten and MOB_Daten_Rest, so both tables get the same columns.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      //build sql statement
      StringBuilder sql = new StringBuilder();
      sql.Append("CREATE TABLE " + tabellenname + " ");
      sql.Append(" (MOB_Daten_ID int IDENTITY PRIMARY KEY NOT NULL, ");
      sql.Append(" AHW_ID int NOT NULL, ");
      sql.Append(" Object_Package_ID Int NOT NULL, ");
      sql.Append(" Object_ID nvarchar(100) NULL, ");
      sql.Append(" Object_Typ bit NULL, ");
      sql.Append(" Device_Typ bit NULL, ");
      sql.Append(" Value nvarchar(300) NULL, ");
      sql.Append(" Value_Name nvarchar(100) NULL, ");
      sql.Append(" Valid bit NULL, ");
      sql.Append(" Locale nvarchar(6) NULL, ");
      sql.Append(" Measure_Unit nvarchar(30) NULL, ");
      sql.Append(" Object_Storage ntext NULL,  ");
      sql.Append(" Listen_Name nvarchar(300) NOT NULL ) ");


      SqlCeCommand cmd = conn.CreateCommand();
      cmd.CommandText = sql.ToString();

      //execute statement
      try
      {
        cmd.ExecuteNonQuery();
      }
      catch (SqlCeException e)
      {
        throw new ApplicationException(e.Message);
      }
      finally
      {
        conn.Dispose();
      }
    }

    /// <summary>
    /// Create a new table in Db database
    /// </summary>
    public static void CreateTableAhw()
    {
      // Columns written without NULL or NOT NULL are nullable. The required ones are
      // FILE_NAME_IDX, FILE_NAME, LISTEN_NAME, NUNR, TITEL, LFDNR, FAKTOR, ABL_TAG and GER_NR11,
      // all of which InsertAhwGeraete supplies.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      //build sql statement
      StringBuilder sql = new StringBuilder();
      sql.Append("CREATE TABLE AHW ");
      sql.Append(" (AHW_ID int IDENTITY PRIMARY KEY, ");
      sql.Append(" FILE_NAME_IDX int NOT NULL, ");
      sql.Append(" FILE_NAME nvarchar(128) NOT NULL, ");
      sql.Append(" LISTEN_NAME nvarchar(25) NOT NULL, ");
      sql.Append(" NUNR nvarchar(25) NOT NULL, ");
      sql.Append(" TITEL nvarchar(30) NOT NULL, ");
      sql.Append(" NAME nvarchar(40), ");
      sql.Append(" STRASSE nvarchar(40), ");
      sql.Append(" ORT nvarchar(40), ");
      sql.Append(" TELEFON nvarchar(15), ");
      sql.Append(" LAGE nvarchar(15), ");
      sql.Append(" RAUM nvarchar(15), ");
      sql.Append(" GERAETNR nvarchar(6), ");
      sql.Append(" LFDNR float NOT NULL, ");
      sql.Append(" GERAETEART nvarchar(6), ");
      sql.Append(" ABL_VJ float, ");
      sql.Append(" SCHAETZKZ nvarchar(1), ");
      sql.Append(" FAKTOR float NOT NULL, ");
      sql.Append(" VNAM nvarchar(26), ");
      sql.Append(" ABL_TAG datetime NOT NULL, ");
      sql.Append(" ABL_BEG nvarchar(5), ");
      sql.Append(" ABL_END nvarchar(5), ");
      sql.Append(" ANK_DAT datetime, ");
      sql.Append(" GA_1 nvarchar(5), ");
      sql.Append(" N_MEMO ntext, ");
      sql.Append(" G_MEMO ntext, ");
      sql.Append(" ABL_ART nvarchar(1), ");
      sql.Append(" GER_NR11 nvarchar(11) NOT NULL, ");
      sql.Append(" G_TYP float, ");
      sql.Append(" ABR_ID float, "); 
      sql.Append(" ABL_WERT float, ");
      sql.Append(" VBR_WERT float, ");
      sql.Append(" AUSBAU_DAT datetime, ");
      sql.Append(" AUSBAU_STA float, ");
      sql.Append(" EINBAU_DAT datetime, ");
      sql.Append(" EINBAU_STA float, ");
      sql.Append(" Gueltig bit, ");
      sql.Append(" Empfangen bit) ");

      SqlCeCommand cmd = conn.CreateCommand();
      cmd.CommandText = sql.ToString();

      // execute command
      try
      {
        cmd.ExecuteNonQuery();
      }
      catch (SqlCeException e)
      {
        throw new ApplicationException(e.Message);
      }
      finally
      {
        conn.Dispose();
      }
    }

    /// <summary>
    /// Create a new table in Db database
    /// </summary>
    public static void CreateTablePlant()
    {
      // Apart from the identity key, only FILE_NAME_IDX and FILE_NAME are required; all the other
      // columns accept NULL.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      //build sql statement
      StringBuilder sql = new StringBuilder();
      sql.Append("CREATE TABLE PLANT ");
      sql.Append(" (PLANT_ID int IDENTITY PRIMARY KEY, ");
      sql.Append(" FILE_NAME_IDX int NOT NULL, ");
      sql.Append(" FILE_NAME nvarchar(128) NOT NULL, ");
      sql.Append(" Nummer nvarchar(100), ");
      sql.Append(" Hersteller nvarchar(100), ");
      sql.Append(" GeraeteIdentifikation nvarchar(100), ");
      sql.Append(" FabrikationsNummer nvarchar(100), ");
      sql.Append(" Version nvarchar(100), ");
      sql.Append(" GeraeteTyp nvarchar(100), ");
      sql.Append(" Gueltig bit, ");
      sql.Append(" Empfangen bit) ");

      SqlCeCommand cmd = conn.CreateCommand();
      cmd.CommandText = sql.ToString();

      // execute command
      try
      {
        cmd.ExecuteNonQuery();
      }
      catch (SqlCeException e)
      {
        throw new ApplicationException(e.Message);
      }
      finally
      {
        conn.Dispose();
      }
    }

    /// <summary>
    /// Create a new table RamData in Db
    /// </summary>
    public static void CreateTableRawData()
    {
      // Each row holds up to 1024 characters of Data together with a required Object_Package_ID
      // and an optional TimeStamp.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      //build sql statement
      StringBuilder sql = new StringBuilder();
      sql.Append("CREATE TABLE RAWDATA ");
      sql.Append(" (RAWDATA_ID int IDENTITY PRIMARY KEY NOT NULL, ");
      sql.Append(" Object_Package_ID Int NOT NULL, ");
      sql.Append(" TimeStamp datetime, ");
      sql.Append(" Data nvarchar(1024)) ");

      SqlCeCommand cmd = conn.CreateCommand();
      cmd.CommandText = sql.ToString();

      // execute command
      try
      {
        cmd.ExecuteNonQuery();
      }
      catch (SqlCeException e)
      {
        throw new ApplicationException(e.Message);
      }
      finally
      {
        conn.Dispose();
      }
    }

    /// <summary>
    /// Insert a record into Plant table
    /// </summary>
    public static void InsertPlantDaten(int anzahltestdatensaetze)
    {
      // One connection and command serve every row: the parameters are created once and only their
      // values change in each pass. A count of zero or less inserts nothing but still opens and
      // disposes the connection.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      SqlCeCommand cmd = conn.CreateCommand();

      SqlCeParameter param1 = cmd.Parameters.Add("FILENAMEIDX", SqlDbType.Float);
      SqlCeParameter param2 = cmd.Parameters.Add("FILENAME", SqlDbType.NVarChar, 128);
      SqlCeParameter param3 = cmd.Parameters.Add("Nummer", SqlDbType.NVarChar, 100);
      SqlCeParameter param4 = cmd.Parameters.Add("Hersteller", SqlDbType.NVarChar, 100);
      SqlCeParameter param5 = cmd.Parameters.Add("GeraeteIdentifikation", SqlDbType.NVarChar, 100);
      SqlCeParameter param6 = cmd.Parameters.Add("FabrikationsNummer", SqlDbType.NVarChar, 100);
      SqlCeParameter param7 = cmd.Parameters.Add("Version", SqlDbType.NVarChar, 100);
      SqlCeParameter param8 = cmd.Parameters.Add("GeraeteTyp", SqlDbType.NVarChar, 100);
      SqlCeParameter param9 = cmd.Parameters.Add("Gueltig", SqlDbType.Bit);
      SqlCeParameter param10 = cmd.Parameters.Add("Empfangen", SqlDbType.Bit);

      for (int i = 0; i < anzahltestdatensaetze; i++)
      {
        cmd.CommandText = "INSERT INTO PLANT(FILE_NAME_IDX, FILE_NAME, Nummer,Hersteller,GeraeteIdentifikation, FabrikationsNummer,Version,GeraeteTyp,Gueltig,Empfangen) VALUES (@FILENAMEIDX, @FILENAME, @Nummer,@Hersteller,@GeraeteIdentifikation,@FabrikationsNummer,@Version,@GeraeteTyp, @Gueltig, @Empfangen)";
        param1.Value = 1;
        param2.Value = string.Empty;
        // Example for i = 12: Nummer is "000012", and GeraeteIdentifikation and FabrikationsNummer
        // are both "5312000"; for i = 3 they are "00003" and "533000".
        param3.Value = "0000" + i.ToString();
        param4.Value = "LSE";
        param5.Value = "53" + i.ToString() + "000";
        param6.Value = "53" + i.ToString() + "000";
        param7.Value = "44";
        param8.Value = "7";
        param9.Value = true;
        param10.Value = false;

        //execute command
        try
        {
          cmd.ExecuteNonQuery();
        }
        catch (SqlCeException e)
        {
          throw new ApplicationException(e.Message);
        }
      }
      conn.Dispose();
    }

    /// <summary>
    /// Insert records into AHW table
    /// </summary>
    public static void InsertAhwGeraete(int anzahltestdatensaetze)
    {
      // Creates the parameters once and reuses them for each row, overwriting their values in
      // every pass; it fills every NOT NULL column of AHW.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      SqlCeCommand cmd = conn.CreateCommand();

      // FILE_NAME_IDX, FILE_NAME, LISTEN_NAME,NUNR, TITEL, NAME, LFDNR, FAKTOR,ABL_TAG,GER_NR11,Gueltig,Empfangen
      SqlCeParameter param1 = cmd.Parameters.Add("FILENAMEIDX", SqlDbType.Float);
      SqlCeParameter param2 = cmd.Parameters.Add("FILENAME", SqlDbType.NVarChar, 128);
      SqlCeParameter param3 = cmd.Parameters.Add("LISTENNAME", SqlDbType.NVarChar, 25);
      SqlCeParameter param4 = cmd.Parameters.Add("NUNR", SqlDbType.NVarChar, 25);
      SqlCeParameter param5 = cmd.Parameters.Add("TITEL", SqlDbType.NVarChar, 30);
      SqlCeParameter param6 = cmd.Parameters.Add("NAME", SqlDbType.NVarChar, 40);
      SqlCeParameter param7 = cmd.Parameters.Add("LFDNR", SqlDbType.Float);
      SqlCeParameter param8 = cmd.Parameters.Add("FAKTOR", SqlDbType.Float);
      SqlCeParameter param9 = cmd.Parameters.Add("ABL_TAG", SqlDbType.DateTime);
      SqlCeParameter param10 = cmd.Parameters.Add("GER_NR11", SqlDbType.NVarChar, 11);
      SqlCeParameter param11 = cmd.Parameters.Add("G_TYP", SqlDbType.Float);
      SqlCeParameter param12 = cmd.Parameters.Add("Gueltig", SqlDbType.Bit);
      SqlCeParameter param13 = cmd.Parameters.Add("Empfangen", SqlDbType.Bit);

      for (int i = 0; i < anzahltestdatensaetze; i++)
      {
        cmd.CommandText = "INSERT INTO AHW(FILE_NAME_IDX, FILE_NAME, LISTEN_NAME,NUNR, TITEL, NAME, LFDNR, FAKTOR,ABL_TAG,GER_NR11,G_TYP,Gueltig,Empfangen) VALUES (@FILENAMEIDX, @FILENAME, @LISTENNAME, @NUNR, @TITEL, @NAME, @LFDNR, @FAKTOR,@ABL_TAG,@GER_NR11,@G_TYP, @Gueltig, @Empfangen)";
        param1.Value = 1;
        param2.Value = string.Empty;
        param3.Value = "Beispielweg1-5";
        // Example for i = 2: NUNR "00000002", NAME "Name 2", LFDNR 1.56f + 2 = 3.56f, GER_NR11 2
        // and G_TYP 2.0.
        param4.Value = "0000000" + i;
        param5.Value = "Titel";
        param6.Value = "Name " + i;
        param7.Value = 1.56f + i;
        param8.Value = 4.0;
        param9.Value = "16.09.2009";
        param10.Value = i;
        param11.Value = 0.0 + i;
        param12.Value = true;
        param13.Value = false;

        // execute command
        try
        {
          cmd.ExecuteNonQuery();
        }
        catch (SqlCeException e)
        {
          throw new ApplicationException(e.Message);
        }
      }
      conn.Dispose();
    }
    #endregion

    #region DETAILED DB HANDLING (BACKUP, DELETION, CREATION)
    /// <summary>
    /// Saves the database under a new name
    /// </summary>
    /// <param name="name_">Name of the database</param>
    /// <param name="deleteDb_"> De save und delete the database</param>
    /// <returns>True if the job was successfully</returns>
    public static bool SaveDb(string name_, bool deleteDb_ = true)
    {
      // An empty name returns false at once, without touching the stored path or the file.
      if (String.IsNullOrEmpty(name_))
      {
        return false;
      }

      // If no path has been set yet, name_ itself supplies the directory and extension.
      string oldPathName = (String.IsNullOrEmpty(_pathName)) ? name_ : _pathName;
      // Directory and extension come from the current path and only the file stem from name_. For
      // example, current D:\\plants\\site.sdf and name_ "copy.txt" give D:\\plants\\copy.sdf, and
      // that file, not the current one, is what KeepAndDeleteDb backs up.
      _pathName = Path.GetDirectoryName(oldPathName) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(name_) + Path.GetExtension(oldPathName);
      bool result = false;

      result = KeepAndDeleteDb(deleteDb_);

      // Puts the earlier path back whatever KeepAndDeleteDb returned.
      _pathName = oldPathName;

      return result;
    }

    /// <summary>
    /// Saves the database under a new name
    /// </summary>
    /// <param name="deleteDb_"> De save und delete the database</param>
    /// <returns>True if the job was successfully</returns>
    public static bool KeepAndDeleteDb(bool deleteDb_ = true)
    {
      // Returns false when no file exists at _pathName; otherwise it backs up the file and, by
      // default, deletes it.
      bool result = false;
      //Check Db
      if (File.Exists(_pathName))
      {
        // The shared connection has to be closed before the file is copied or deleted; the other
        // methods dispose their own connections when they finish.
        CloseConnection();
        WaitClosedClosed();

        //save backup 
        try
        {
          // Example: D:\\plants\\site.sdf gives the folder D:\\plants\\backup, which
          // CreateDirectory creates if it does not exist yet.
          String path_ =
          _pathName.Substring(0, _pathName.LastIndexOf(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)) + Path.DirectorySeparatorChar + "backup";
          Directory.CreateDirectory(path_);

          // The name starts at the last separator and drops the last four characters, a
          // four-character extension such as ".sdf". So site.sdf becomes "\\site - yyyy-MM-dd
          // HH-mm-ss.bak" with the current time filled in.
          String FileName =
            _pathName.Substring(_pathName.LastIndexOf(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal), _pathName.Length - _pathName.LastIndexOf(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) - 4) +
            DateTime.Now.ToString(" - yyyy-MM-dd HH-mm-ss") + ".bak"; //erzeuge neues File
          // File.Copy does not overwrite, so a second backup within the same second throws, and
          // the catch below turns that into false.
          File.Copy(_pathName, path_ + FileName);    //kopiere zum Verzeichnis

          if (deleteDb_)
          {
            // The original is deleted only after the copy succeeded; with deleteDb_ false the file
            // stays and only the copy is made.
            File.Delete(_pathName);
          }
          result = true;
        }
        catch
        {
          // ignored
          result = false;
        }
      }
      return result;
    }

    /// <summary>
    /// Closes a database and deleted this value
    /// </summary>
    /// <param name="name_">Name of the database</param>
    /// <returns>True if the job was successfully</returns>
    public static bool CloseAndDeleteDb(string name_)
    {
      // An empty name returns false; otherwise the result is true even when no file existed to
      // delete.
      if (String.IsNullOrEmpty(name_))
      {
        return false;
      }

      string oldPathName = (String.IsNullOrEmpty(_pathName)) ? name_ : _pathName;
      // Derives the target path the same way SaveDb does, keeping directory and extension from the
      // current path and taking the stem from name_, but joins the parts with a literal backslash.
      _pathName = Path.GetDirectoryName(oldPathName) + "\\" + Path.GetFileNameWithoutExtension(name_) + Path.GetExtension(oldPathName);

      if (File.Exists(_pathName))
      {
        // Only a shared connection in the Open state is closed first; the file is then deleted
        // without making a backup.
        if (IsOpend())
        {
          CloseConnection();
          WaitClosedClosed();
        }
        File.Delete(_pathName);
      }
      _pathName = oldPathName;
      return true;
    }

    /// <summary>
    /// Create a new database
    /// </summary>
    /// <param name="silent">Whether to make visible or invisible  dlg.</param>
    /// <returns></returns>
    public static bool CreateDb(bool silent = false)
    {
      // Returns true when a new file was created, and false when the user chose to keep the
      // existing one.
      bool result = false;
      try
      {
        //check if db already exists
        if (File.Exists(_pathName))
        {
          // Yes is the default, so in silent mode an existing file is backed up, deleted and
          // recreated without asking.
          DialogResult dampfFBAuswahlResult = DialogResult.Yes;
          //ask user if he wants to recreate automatically
          if (!silent)
          {
            // The Yes/No answer decides whether the existing file is replaced.
            dampfFBAuswahlResult = MessageBox.Show(
              ml.ml_string(2, "Anlage existiert schon. Wollen Sie diese Anlage löschen ?"),
              ml.ml_string(3, "Überprüfung der Anlage"),
              MessageBoxButtons.YesNo);
          }
          switch (dampfFBAuswahlResult)
          {
            case DialogResult.No:
              result = false;
              break;
            case DialogResult.Yes:
              // KeepAndDeleteDb runs with its default deleteDb_ true, so the old file is copied to
              // the backup folder and removed before the engine creates the new one; its result is
              // not checked.
              KeepAndDeleteDb();
              EngineCreateDataBase();
              result = true;
              break;
          }
        }
        else
        {
          EngineCreateDataBase();
          result = true;
        }
      }
      catch (IOException ex)
      {
        // Only IOException is turned into ApplicationException; SqlCeException from creating the
        // file passes through unchanged.
        throw new ApplicationException(ex.Message);
      }
      return result;
    }

    private static void EngineCreateDataBase()
    {
      // CreateDatabase makes the file named in the connection string. Compact then rewrites it
      // using a connection string with Case Sensitive=True added, and the engine is disposed
      // afterwards.
      SqlCeEngine SqlCeEngine = new SqlCeEngine(connectionString);
      SqlCeEngine.CreateDatabase();
      SqlCeEngine.Compact(connectionString + ";Case Sensitive=True" + dbpassword);
      SqlCeEngine.Dispose();
    }

    /// <summary>
    /// Create a new db structure after systemstart (called from frmMainWnd)
    /// </summary>
    /// <param name="silent">Whether to make visible or invisible  dlg.</param>
    /// <returns>True if create a db successfully else False</returns>
    public static bool CreateDataDbAndTables(bool silent = false)
    {
      // Order matters: the file must exist before the tables are created, and the tables before
      // InsertMbusValue seeds rows. If CreateDb returns false, nothing is created and false is
      // returned.
      bool result = CreateDb(silent);

      if (result)
      {
        // Opens the shared connection for the length of the setup and releases it with
        // CloseConnection at the end; the table methods themselves work on their own connections.
        OpenConnection();
        CreateTables();
        InsertMbusValue();

        CloseConnection();
      }

      return result;
    }

    /// <summary>
    /// Create a new db structure (called from frmMultiInputWnd)
    /// </summary>
    /// <returns>True if create a db successfully else False</returns>
    public static bool CreateMultiInputDataDbAndTables(bool silent = false)
    {
      // Same sequence as CreateDataDbAndTables, except that the table step also creates
      // MultiMergeFileNameIdx.
      bool result = CreateDb(silent);

      if (result)
      {
        OpenConnection();
        CreateMultiImputTables();
        InsertMbusValue();

        CloseConnection();
      }

      return result;
    }

    /// <summary>
    /// Create a new db table structure
    /// </summary>
    private static void CreateTables()
    {
      // Creates six tables, two of them with the MOB column layout. MBUS_VALUE_MAPPING has to
      // exist before InsertMbusValue runs.
      CreateTableAhw();
      CreateTablePlant();
      CreateTableRawData();
      CreateTableMob("MOB_Daten");
      CreateTableMob("MOB_Daten_Rest");
      CreateTableMbusValueMapping();
    }

    /// <summary>
    /// Create a new db table structure for MultiInput
    /// </summary>
    private static void CreateMultiImputTables()
    {
      // Builds the standard tables first, then adds the MultiMergeFileNameIdx table.
      CreateTables();
      CreateTableMultiMergeFileNameIdx();
    }
    #endregion

    #region METHODEN FUER DIE 46a.CSA

    /// <summary>
    /// Create a new 46a db
    /// </summary>
    public static void CreateAct46Db()
    {
      // Runs CreateDb without silent mode, so an existing file may prompt the user. Roles must
      // exist before Users can get the foreign key, and roles are inserted before users so that
      // the role ids the users refer to already exist.
      if (CreateDb(false))
      {
        OpenConnection();
        CreateTableRoles();
        CreateTableUsers();
        AddForeignKeyToUsers();
        InsertDefaultRolesValues();
        InsertDefaultUsersValues();

        CloseConnection(); 
      }
    }

    /// <summary>
    /// erstellt eine neue Tabelle für die 46a
    /// </summary>
    private static void CreateTableUsers()
    {
      // RoleId is a nullable int; AddForeignKeyToUsers later ties it to Roles.RoleId.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      //build sql statement
      StringBuilder sql = new StringBuilder();
      sql.Append("CREATE TABLE Users ");
      sql.Append(" (UserId int IDENTITY PRIMARY KEY, ");
      sql.Append(" Name nvarchar(100), ");
      sql.Append(" Password nvarchar(100), ");
      sql.Append(" RoleId int ) ");

      SqlCeCommand cmd = conn.CreateCommand();
      cmd.CommandText = sql.ToString();

      // execute command
      try
      {
        cmd.ExecuteNonQuery();
      }
      catch (SqlCeException e)
      {
        throw new ApplicationException(e.Message);
      }
      finally
      {
        conn.Dispose();
      }
    }

    /// <summary>
    /// erstellt eine neue Tabelle für die 46a
    /// </summary>
    private static void CreateTableRoles()
    {
      // The eight bit columns after Description are the permission flags, in the same order as the
      // bool parameters of InsertDefaultRoles.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      //build sql statement
      StringBuilder sql = new StringBuilder();
      sql.Append("CREATE TABLE Roles ");
      sql.Append(" (RoleId int IDENTITY PRIMARY KEY, ");
      sql.Append(" Rolename nvarchar(100), ");
      sql.Append(" Description nvarchar(100), ");
      sql.Append(" AnwenderLoeschen bit, ");
      sql.Append(" AnwenderAnlegen bit, ");
      sql.Append(" PasswordAendern bit, ");
      sql.Append(" BenutzerVerwaltung bit, ");
      sql.Append(" Auslesung bit, ");
      sql.Append(" DatenExport bit, ");
      sql.Append(" EinstAendern bit, ");
      sql.Append(" Protokoll bit) ");

      SqlCeCommand cmd = conn.CreateCommand();
      cmd.CommandText = sql.ToString();

      // execute command
      try
      {
        cmd.ExecuteNonQuery();
      }
      catch (SqlCeException e)
      {
        throw new ApplicationException(e.Message);
      }
      finally
      {
        conn.Dispose();
      }
    }

    /// <summary>
    /// erstellt eine neue Tabelle für MultiInput
    /// </summary>
    public static void CreateTableMultiMergeFileNameIdx()
    {
      // Holds one FILE_NAME_IDX and FILE_NAME pair per row, with an identity key; neither column
      // is required.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      //build sql statement
      StringBuilder sql = new StringBuilder();
      sql.Append("CREATE TABLE MultiMergeFileNameIdx ");
      sql.Append(" (MultiMergeId int IDENTITY PRIMARY KEY, ");
      sql.Append(" FILE_NAME_IDX int, ");
      sql.Append(" FILE_NAME nvarchar(128) ) ");

      SqlCeCommand cmd = conn.CreateCommand();
      cmd.CommandText = sql.ToString();

      // execute command
      try
      {
        cmd.ExecuteNonQuery();
      }
      catch (SqlCeException e)
      {
        throw new ApplicationException(e.Message);
      }
      finally
      {
        conn.Dispose();
      }
    }

    /// <summary>
    /// erstellt einen Fremdschlüssel
    /// </summary>
    private static void AddForeignKeyToUsers()
    {
      // Both Users and Roles must already exist; afterwards every non-null Users.RoleId has to
      // match an existing Roles.RoleId.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      //alter Table.....
      StringBuilder sql = new StringBuilder();
      sql.Append("ALTER TABLE Users ");
      sql.Append(" ADD CONSTRAINT FK_Roles FOREIGN KEY (RoleId) REFERENCES");
      sql.Append(" Roles (RoleId)");

      SqlCeCommand cmd = conn.CreateCommand();
      cmd.CommandText = sql.ToString();

      // execute command
      try
      {
        cmd.ExecuteNonQuery();
      }
      catch (SqlCeException e)
      {
        throw new ApplicationException(e.Message);
      }
    }

    /// <summary>
    /// Fügt eine Standartwerte in die Rolentabelle ein
    /// Beachte - diese Methode kann nur nach der Erzeugung der Tabelle aufgerufen werden !!!
    /// </summary>
    private static void InsertDefaultRolesValues()
    {
      // Sets the identity seed to 1 with step 1, so the four roles below get RoleId 1 to 4 in call
      // order: Hersteller 1, Benutzer 2, Administrator 3 and Superuser 4.
      ResetIdentityColumnTo0(1, 1, "Roles", "RoleId");  // wegen autoincrement

      ///// Zum Einfügen der Standartrollen
      InsertDefaultRoles("Hersteller", "hersteller description",      true, true, false, true, true, true, false, true);
      // The eight bools map in order to AnwenderLoeschen, AnwenderAnlegen, PasswordAendern,
      // BenutzerVerwaltung, Auslesung, DatenExport, EinstAendern and Protokoll.
      InsertDefaultRoles("Benutzer", "benutzer description",          false, false, true, true, true, true, false, false);
      InsertDefaultRoles("Administrator", "adminstrator description", false, false, true, true, true, true, true, false);
      InsertDefaultRoles("Superuser", "superuser description",        true, true, true, true, false, false, false, false);
    }

    /// <summary>
    /// Fügt Standartbenutzer ein
    /// Beachte - diese Methode kann nur nach der Erzeugung der Tabellen aufgerufen werden !!!
    /// </summary>
    private static void InsertDefaultUsersValues()
    {
      // Same reset for Users, so the two default users get UserId 1 and 2.
      ResetIdentityColumnTo0(1, 1, "Users", "UserId");  // wegen autoincrement

      ///// Zum Einfügen der Standartbenutzer Hersteller und Superuser, jeweils mit zufälligem Passwort
      string string1a = NewRandomPassword();
      // Only the output of Crypto.ActionEncrypt is stored; the random plain text stays in a local
      // variable and is not written anywhere by this code.
      string string2 = Encryption.Crypto.ActionEncrypt(string1a);
      String string3 = NewRandomPassword();
      String string4 = Encryption.Crypto.ActionEncrypt(string3);
      // Role ids 1 and 4 depend on the identity reset in InsertDefaultRolesValues, which numbers
      // Hersteller as 1 and Superuser as 4.
      InsertDefaultUsers("Hersteller", string2, 1);
      InsertDefaultUsers("Superuser", string4, 4);
    }

    private static string NewRandomPassword()
    {
      // 18 random bytes from the cryptographic generator give Base64 text of exactly 24 characters
      // with no padding, since 18 is a multiple of 3.
      byte[] bytes = new byte[18];
      using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
      {
        rng.GetBytes(bytes);
      }
      return Convert.ToBase64String(bytes);
    }

    /// <summary>
    /// Builds text such as "ALTER TABLE Roles ALTER COLUMN RoleId IDENTITY (1,1)" and runs it
    /// through Update on the shared connection. Any exception is swallowed and 0 is returned, and
    /// the callers ignore the result.
    /// </summary>
    private static int ResetIdentityColumnTo0(int start, int increment, string tablename, string columnname)
    {
      StringBuilder sql = new StringBuilder();
      sql.Append("ALTER TABLE " + tablename + " ALTER COLUMN " + columnname + " IDENTITY (" + start + "," + increment + ")");
      try
      {
        return Db.Update(sql.ToString());
      }
      catch
      {
        // ignored - wird beim ersten Mal zum Einfügen in die Tabelle erzeugt
        return 0;
      }
    }

    /// <summary>
    /// Insert records into Roles Table (Default Werte)
    /// </summary>
    private static void InsertDefaultRoles(string rolename, string description, bool anwenderloeschen, bool anwendernanlegen, bool passwordaendern, bool benutzerverwaltung, bool auslesung, bool datenexport, bool einstaendern, bool protokoll)
    {
      // Opens a new connection for each call. The parameter names must match the placeholders in
      // the statement, not the column names, which is why AnwendernAnlegen is bound to
      // @AnwendernAnlegen while the data lands in column AnwenderAnlegen.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      SqlCeCommand cmd = conn.CreateCommand();

      // Rolename, Description, AnwenderLoeschen, AnwenderAnlegen, PasswordAendern, BenutzerVerwaltung, Auslesung, Datenexport, EinstAendern, Protokoll
      SqlCeParameter param1 = cmd.Parameters.Add("Rolename", SqlDbType.NVarChar, 100);
      SqlCeParameter param2 = cmd.Parameters.Add("Description", SqlDbType.NVarChar, 100);
      SqlCeParameter param3 = cmd.Parameters.Add("AnwenderLoeschen", SqlDbType.Bit);
      SqlCeParameter param4 = cmd.Parameters.Add("AnwendernAnlegen", SqlDbType.Bit);
      SqlCeParameter param5 = cmd.Parameters.Add("PasswordAendern", SqlDbType.Bit);
      SqlCeParameter param6 = cmd.Parameters.Add("BenutzerVerwaltung", SqlDbType.Bit);
      SqlCeParameter param7 = cmd.Parameters.Add("Auslesung", SqlDbType.Bit);
      SqlCeParameter param8 = cmd.Parameters.Add("Datenexport", SqlDbType.Bit);
      SqlCeParameter param9 = cmd.Parameters.Add("EinstAendern", SqlDbType.Bit);
      SqlCeParameter param10 = cmd.Parameters.Add("Protokoll", SqlDbType.Bit);

      cmd.CommandText = "INSERT Roles(Rolename,Description,AnwenderLoeschen,AnwenderAnlegen,PasswordAendern, BenutzerVerwaltung, Auslesung, DatenExport, EinstAendern, Protokoll) VALUES (@Rolename,@Description,@AnwenderLoeschen,@AnwendernAnlegen,@PasswordAendern,@BenutzerVerwaltung,@Auslesung,@Datenexport,@EinstAendern,@Protokoll)";
      param1.Value = rolename;
      param2.Value = description;
      param3.Value = anwenderloeschen;
      param4.Value = anwendernanlegen;
      param5.Value = passwordaendern;
      param6.Value = benutzerverwaltung;
      param7.Value = auslesung;
      param8.Value = datenexport;
      param9.Value = einstaendern;
      param10.Value = protokoll;

      // execute command
      try
      {
        cmd.ExecuteNonQuery();
      }
      catch (SqlCeException e)
      {
        throw new ApplicationException(e.Message);
      }
    }

    /// <summary>
    /// Insert records into Users Table (Default Werte)
    /// </summary> 
    private static void InsertDefaultUsers(string name, string password, int roleid)
    {
      // Binds the user name, the already encrypted password and the role id as typed parameters,
      // and opens a new connection for each call.
      SqlCeConnection conn = new SqlCeConnection(connectionString);
      conn.Open();

      SqlCeCommand cmd = conn.CreateCommand();

      // Name, Password, RolleId
      SqlCeParameter param1 = cmd.Parameters.Add("Name", SqlDbType.NVarChar, 100);
      SqlCeParameter param2 = cmd.Parameters.Add("Password", SqlDbType.NVarChar, 100);
      SqlCeParameter param3 = cmd.Parameters.Add("RoleId", SqlDbType.Int);

      cmd.CommandText = "INSERT Users(name,password,roleid) VALUES (@Name,@Password,@RoleId)";
      param1.Value = name;
      param2.Value = password;
      param3.Value = roleid;

      // execute command
      try
      {
        cmd.ExecuteNonQuery();
      }
      catch (SqlCeException e)
      {
        throw new ApplicationException(e.Message);
      }
    }
    #endregion
  }
}

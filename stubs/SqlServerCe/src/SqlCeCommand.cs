// Stand-in for Microsoft SQL Server Compact (System.Data.SqlServerCe): command, parameters and data reader
// over Mono.Data.Sqlite. Parameters bind by position, as in SQL CE; SQL is translated by SqlCeDialect.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
  /// <summary>A SQL statement run on a SqlCeConnection.</summary>
  public sealed class SqlCeCommand : DbCommand
  {
    private readonly SqlCeParameterCollection _parameters = new SqlCeParameterCollection();

    public override string CommandText { get; set; }
    public override int CommandTimeout { get; set; }
    public override CommandType CommandType { get; set; } = CommandType.Text;
    public override bool DesignTimeVisible { get; set; }
    public override UpdateRowSource UpdatedRowSource { get; set; }

    protected override DbConnection DbConnection { get; set; }
    protected override DbTransaction DbTransaction { get; set; }

    public new SqlCeParameterCollection Parameters { get { return _parameters; } }

    protected override DbParameterCollection DbParameterCollection { get { return _parameters; } }

    protected override DbParameter CreateDbParameter() { return new SqlCeParameter(); }

    public override void Cancel() { }

    public override void Prepare() { }

    private SqliteCommand Translate()
    {
      var cmd = ((SqlCeConnection)Connection).Inner.CreateCommand();
      cmd.CommandText = SqlCeDialect.Translate(CommandText);
      for (int i = 0; i < _parameters.Count; i++)
      {
        cmd.Parameters.Add(new SqliteParameter("@p" + i, _parameters[i].Value ?? DBNull.Value));
      }
      return cmd;
    }

    public override int ExecuteNonQuery()
    {
      try
      {
        using (var cmd = Translate())
        {
          // A statement that SqlCeDialect turns into empty text, such as ALTER TABLE ... ADD
          // CONSTRAINT, runs nothing here and reports 0 rows, whereas SQL CE applies the
          // constraint to the table.
          return cmd.CommandText.Length == 0 ? 0 : cmd.ExecuteNonQuery();
        }
      }
      catch (SqliteException e)
      {
        throw new SqlCeException(e.Message, e);
      }
    }

    public override object ExecuteScalar()
    {
      try
      {
        using (var cmd = Translate())
        {
          return cmd.ExecuteScalar();
        }
      }
      catch (SqliteException e)
      {
        throw new SqlCeException(e.Message, e);
      }
    }

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
    {
      try
      {
        return new SqlCeDataReader(Translate().ExecuteReader(behavior));
      }
      catch (SqliteException e)
      {
        throw new SqlCeException(e.Message, e);
      }
    }
  }

  /// <summary>One parameter; its name does not matter, its position does.</summary>
  public sealed class SqlCeParameter : DbParameter
  {
    public override DbType DbType { get; set; }
    public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
    public override bool IsNullable { get; set; }
    public override string ParameterName { get; set; }
    public override string SourceColumn { get; set; }
    public override bool SourceColumnNullMapping { get; set; }
    public override DataRowVersion SourceVersion { get; set; }
    public override object Value { get; set; }
    public override int Size { get; set; }

    public override void ResetDbType() { }
  }

  /// <summary>The parameters of a command, in the order they were added.</summary>
  public sealed class SqlCeParameterCollection : DbParameterCollection
  {
    private readonly List<SqlCeParameter> _list = new List<SqlCeParameter>();

    public SqlCeParameter Add(string parameterName, SqlDbType type)
    {
      return Add(parameterName, type, 0);
    }

    /// <summary>
    /// The type argument is ignored and no DbType is set, so the value is bound to SQLite untyped,
    /// unlike SQL CE, where the new parameter takes the given SqlDbType.
    /// </summary>
    public SqlCeParameter Add(string parameterName, SqlDbType type, int size)
    {
      var p = new SqlCeParameter { ParameterName = parameterName, Size = size };
      _list.Add(p);
      return p;
    }

    public override int Count { get { return _list.Count; } }
    public override object SyncRoot { get { return _list; } }

    public override int Add(object value) { _list.Add((SqlCeParameter)value); return _list.Count - 1; }
    public override void AddRange(Array values) { foreach (object v in values) Add(v); }
    public override void Clear() { _list.Clear(); }
    public override bool Contains(object value) { return _list.Contains((SqlCeParameter)value); }
    public override bool Contains(string value) { return IndexOf(value) >= 0; }
    public override void CopyTo(Array array, int index) { ((ICollection)_list).CopyTo(array, index); }
    public override IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
    public override int IndexOf(object value) { return _list.IndexOf((SqlCeParameter)value); }
    public override int IndexOf(string parameterName) { return _list.FindIndex(p => p.ParameterName == parameterName); }
    public override void Insert(int index, object value) { _list.Insert(index, (SqlCeParameter)value); }
    public override void Remove(object value) { _list.Remove((SqlCeParameter)value); }
    public override void RemoveAt(int index) { _list.RemoveAt(index); }
    public override void RemoveAt(string parameterName) { _list.RemoveAt(IndexOf(parameterName)); }
    protected override DbParameter GetParameter(int index) { return _list[index]; }
    protected override DbParameter GetParameter(string parameterName) { return _list[IndexOf(parameterName)]; }
    protected override void SetParameter(int index, DbParameter value) { _list[index] = (SqlCeParameter)value; }
    protected override void SetParameter(string parameterName, DbParameter value) { _list[IndexOf(parameterName)] = (SqlCeParameter)value; }
  }

  /// <summary>
  /// Reads the rows of a query. Values keep their declared column type; an empty text stored in a datetime
  /// column reads as 1900-01-01, the value SQL CE converts '' to.
  /// </summary>
  internal sealed class SqlCeDataReader : DbDataReader
  {
    private static readonly DateTime EmptyDate = new DateTime(1900, 1, 1);
    private readonly SqliteDataReader _inner;

    internal SqlCeDataReader(SqliteDataReader inner) { _inner = inner; }

    public override object GetValue(int ordinal)
    {
      try
      {
        return _inner.GetValue(ordinal);
      }
      catch (FormatException)
      {
        if (_inner.GetFieldType(ordinal) == typeof(DateTime)) return EmptyDate;
        throw;
      }
    }

    public override int GetValues(object[] values)
    {
      int n = Math.Min(values.Length, FieldCount);
      for (int i = 0; i < n; i++) values[i] = GetValue(i);
      return n;
    }

    public override DateTime GetDateTime(int ordinal) { return (DateTime)GetValue(ordinal); }

    public override object this[int ordinal] { get { return GetValue(ordinal); } }
    public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
    public override int Depth { get { return _inner.Depth; } }
    public override int FieldCount { get { return _inner.FieldCount; } }
    public override bool HasRows { get { return _inner.HasRows; } }
    public override bool IsClosed { get { return _inner.IsClosed; } }
    public override int RecordsAffected { get { return _inner.RecordsAffected; } }
    public override bool GetBoolean(int ordinal) { return _inner.GetBoolean(ordinal); }
    public override byte GetByte(int ordinal) { return _inner.GetByte(ordinal); }
    public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
    public override char GetChar(int ordinal) { return _inner.GetChar(ordinal); }
    public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
    public override string GetDataTypeName(int ordinal) { return _inner.GetDataTypeName(ordinal); }
    public override decimal GetDecimal(int ordinal) { return _inner.GetDecimal(ordinal); }
    public override double GetDouble(int ordinal) { return _inner.GetDouble(ordinal); }
    public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
    public override Type GetFieldType(int ordinal) { return _inner.GetFieldType(ordinal); }
    public override float GetFloat(int ordinal) { return _inner.GetFloat(ordinal); }
    public override Guid GetGuid(int ordinal) { return _inner.GetGuid(ordinal); }
    public override short GetInt16(int ordinal) { return _inner.GetInt16(ordinal); }
    public override int GetInt32(int ordinal) { return _inner.GetInt32(ordinal); }
    public override long GetInt64(int ordinal) { return _inner.GetInt64(ordinal); }
    public override string GetName(int ordinal) { return _inner.GetName(ordinal); }
    public override int GetOrdinal(string name) { return _inner.GetOrdinal(name); }
    public override DataTable GetSchemaTable() { return _inner.GetSchemaTable(); }
    public override string GetString(int ordinal) { return _inner.GetString(ordinal); }
    public override bool IsDBNull(int ordinal) { return _inner.IsDBNull(ordinal); }
    public override bool NextResult() { return _inner.NextResult(); }
    public override bool Read() { return _inner.Read(); }
    public override void Close() { _inner.Close(); }
  }
}

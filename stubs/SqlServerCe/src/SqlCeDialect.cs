// Stand-in for Microsoft SQL Server Compact (System.Data.SqlServerCe): turns the SQL CE dialect that the
// code's SQL uses into SQLite's. String literals are left as they are (except N'...' and bit literals).
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
  internal static class SqlCeDialect
  {
    private static readonly Regex Identity = new Regex(@"\bint\s+IDENTITY\s+PRIMARY\s+KEY", RegexOptions.IgnoreCase);
    private static readonly Regex InsertWithoutInto = new Regex(@"^(\s*INSERT)\s+(?!INTO\b)", RegexOptions.IgnoreCase);
    private static readonly Regex AlterIdentity = new Regex(@"^\s*ALTER\s+TABLE\s+(\w+)\s+ALTER\s+COLUMN\s+\w+\s+IDENTITY\s*\(\s*(\d+)\s*,\s*(\d+)\s*\)\s*$", RegexOptions.IgnoreCase);
    private static readonly Regex AddConstraint = new Regex(@"^\s*ALTER\s+TABLE\s+\w+\s+ADD\s+CONSTRAINT\b", RegexOptions.IgnoreCase);
    private static readonly Regex Parameter = new Regex(@"@@IDENTITY\b|@\w+", RegexOptions.IgnoreCase);
    private static readonly Regex BitLiteral = new Regex(@"^'(True|False)'$", RegexOptions.IgnoreCase);
    private static readonly Regex EndsWithEquals = new Regex(@"=\s*$");
    private static readonly Regex EndsWithN = new Regex(@"(^|[^\w])N$");

    /// <summary>SQLite text of a SQL CE statement; its k-th @name becomes @pk, bound to the k-th parameter.</summary>
    public static string Translate(string sql)
    {
      Match m = AlterIdentity.Match(sql);
      if (m.Success)
      {
        // reseed: the next identity of the table is the start value
        long seq = long.Parse(m.Groups[2].Value) - long.Parse(m.Groups[3].Value);
        return "UPDATE sqlite_sequence SET seq = " + seq + " WHERE name = '" + m.Groups[1].Value + "'";
      }
      if (AddConstraint.IsMatch(sql))
      {
        return String.Empty; // SQLite cannot add a constraint to an existing table
      }

      var result = new StringBuilder();
      int position = 0;
      int param = 0;
      int i = 0;
      while (i < sql.Length)
      {
        int start = sql.IndexOf('\'', i);
        string code = start < 0 ? sql.Substring(i) : sql.Substring(i, start - i);
        code = Parameter.Replace(code, p => p.Value.StartsWith("@@") ? "last_insert_rowid()" : "@p" + param++);
        if (position == 0)
        {
          code = InsertWithoutInto.Replace(code, "$1 INTO ");
        }
        code = Identity.Replace(code, "INTEGER PRIMARY KEY AUTOINCREMENT");
        if (start < 0)
        {
          result.Append(code);
          break;
        }

        int end = start + 1;
        while (end < sql.Length && (sql[end] != '\'' || (end + 1 < sql.Length && sql[end + 1] == '\'')))
        {
          end += sql[end] == '\'' ? 2 : 1;
        }
        string literal = sql.Substring(start, Math.Min(end + 1, sql.Length) - start);
        if (EndsWithN.IsMatch(code))
        {
          code = code.Substring(0, code.Length - 1); // N'...' (Unicode) is plain text in SQLite
        }
        Match bit = BitLiteral.Match(literal);
        if (bit.Success && EndsWithEquals.IsMatch(code))
        {
          literal = bit.Groups[1].Value.Equals("True", StringComparison.OrdinalIgnoreCase) ? "1" : "0";
        }
        result.Append(code).Append(literal);
        position++;
        i = end + 1;
      }
      return result.ToString();
    }
  }
}

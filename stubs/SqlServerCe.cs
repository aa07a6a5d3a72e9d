// Stand-in for System.Data.SqlServerCe (SQL Server Compact), which does not run here.
// It hands on to SQLite through Mono.Data.Sqlite and rewrites just the T-SQL that the project's
// statements use: TOP(n) / TOP n -> LIMIT n, GETDATE(), convert(nvarchar|varchar, x) and '+' joining strings.
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection
    {
        internal readonly SqliteConnection Inner;

        public SqlCeConnection(string connectionString)
        {
            DbConnectionStringBuilder given = new DbConnectionStringBuilder { ConnectionString = connectionString };
            Inner = new SqliteConnection("Data Source=" + given["Data Source"] + ";Version=3");
        }

        public void Open() { Inner.Open(); }

        public void Close() { Inner.Close(); }
    }

    public class SqlCeCommand
    {
        internal readonly SqliteCommand Inner;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            Inner = new SqliteCommand(ToSqlite(commandText), connection.Inner);
        }

        public object ExecuteScalar() { return Inner.ExecuteScalar(); }

        public int ExecuteNonQuery() { return Inner.ExecuteNonQuery(); }

        /// <summary>Rewrites the T-SQL outside string literals into SQLite's dialect.</summary>
        public static string ToSqlite(string sql)
        {
            StringBuilder result = new StringBuilder();
            string limit = null;
            foreach (Match part in Regex.Matches(sql, "'(?:[^']|'')*'|[^']+"))
            {
                string text = part.Value;
                if (!text.StartsWith("'"))
                {
                    Match top = Regex.Match(text, @"\bTOP\s*\(?\s*(\d+)\s*\)?", RegexOptions.IgnoreCase);
                    if (top.Success)
                    {
                        limit = top.Groups[1].Value;
                        text = text.Remove(top.Index, top.Length).Insert(top.Index, " ");
                    }
                    text = Regex.Replace(text, @"GETDATE\(\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
                    text = Regex.Replace(text, @"convert\s*\(\s*n?varchar\s*,\s*([^()]+?)\s*\)", "CAST($1 AS TEXT)", RegexOptions.IgnoreCase);
                    // Every '+' outside literals becomes '||', so numeric addition concatenates
                    // here, unlike SQL Server Compact, where 1+2 gives 3.
                    text = text.Replace("+", "||");
                }
                result.Append(text);
            }
            string converted = result.ToString();
            if (limit != null)
                converted = converted.TrimEnd().TrimEnd(';') + " LIMIT " + limit + ";";
            return converted;
        }
    }

    public class SqlCeDataAdapter
    {
        private readonly SqliteDataAdapter inner;

        public SqlCeDataAdapter(SqlCeCommand command)
        {
            inner = new SqliteDataAdapter(command.Inner);
        }

        public int Fill(DataTable dataTable) { return inner.Fill(dataTable); }
    }
}

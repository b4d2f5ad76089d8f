// Stand-in for the host's mm50simple.mm40Database: runs the plug-in's SQL Server SQL on a SQLite file
// (Mono.Data.Sqlite), after adapting the few T-SQL spellings that SQLite lacks.
using Mono.Data.Sqlite;
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace mm50simple
{
    public static class mm40Database
    {
        // The SQLite database file that stands in for the host's SQL Server database.
        public static string DatabaseFile = "mm40.db";

        static mm40Database()
        {
            SqliteFunction.RegisterFunction(typeof(TsqlRight));
        }

        public static DataTable doSqlQuery(string sql)
        {
            return doSqlQuery(sql, new object[0]);
        }

        internal static DataTable doSqlQuery(string sql, params object[] values)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = Command(conn, sql, values))
            using (IDataReader reader = cmd.ExecuteReader())
            {
                DataTable dt = new DataTable();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    dt.Columns.Add(reader.GetName(i), typeof(object));
                }
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    dt.Rows.Add(row);
                }
                return dt;
            }
        }

        public static void doSqlExec(string sql)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = Command(conn, sql, new object[0]))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public static bool ExistTable(string name)
        {
            string plain = name.Replace("[dbo].", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
            return Convert.ToInt64(doSqlQuery("select count(*) from sqlite_master where type in ('table', 'view') and name = @p0", plain).Rows[0][0]) > 0;
        }

        public static string sqlCString(object value)
        {
            return "'" + Convert.ToString(value).Replace("'", "''") + "'";
        }

        private static SqliteConnection Open()
        {
            SqliteConnection conn = new SqliteConnection("Data Source=" + DatabaseFile);
            conn.Open();
            return conn;
        }

        private static SqliteCommand Command(SqliteConnection conn, string sql, object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(Adapt(sql), conn);
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return cmd;
        }

        // T-SQL → SQLite, for the spellings that the plug-in's SQL uses.
        private static string Adapt(string sql)
        {
            sql = sql.Replace("[multimarker].[dbo].", string.Empty).Replace("[dbo].", string.Empty);
            sql = Regex.Replace(sql, @"\bisnull\(", "ifnull(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bright\(", "tsql_right(", RegexOptions.IgnoreCase);
            // The convert(nvarchar(n), x) wrapper is replaced by its bare argument, so x is
            // neither turned into text nor cut to n characters, unlike SQL Server's CONVERT;
            // numbers stay numbers here.
            sql = Regex.Replace(sql, @"\bconvert\(nvarchar\(\d+\),\s*('(?:[^']|'')*'|[^()']*)\)", "$1", RegexOptions.IgnoreCase);
            // Every + outside a quoted literal becomes SQLite's || concatenation, including
            // additions of numbers, which SQL Server would add arithmetically; 1+2 gives '12' here
            // rather than 3.
            sql = Regex.Replace(sql, @"'(?:[^']|'')*'|\+", m => m.Value == "+" ? "||" : m.Value);
            Match alter = Regex.Match(sql, @"^\s*ALTER TABLE\s+(\S+)\s+ADD\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (alter.Success)
            {
                sql = string.Join(";", alter.Groups[2].Value.Split(',').Select(c => string.Format("ALTER TABLE {0} ADD COLUMN {1}", alter.Groups[1].Value, c.Trim())));
            }
            return sql;
        }

        // T-SQL's right(s, n), which SQLite does not parse as a function.
        [SqliteFunction(Name = "tsql_right", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class TsqlRight : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull) return null;
                string s = Convert.ToString(args[0]);
                int n = Convert.ToInt32(args[1]);
                return n >= s.Length ? s : s.Substring(s.Length - n);
            }
        }
    }
}

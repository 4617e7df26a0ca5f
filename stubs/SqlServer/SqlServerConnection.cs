// Stand-in for a SQL Server connection, which can't be had here: hands each command on to MariaDB through
// MySqlConnector, turning T-SQL's "select top N ..." into MariaDB's "select ... limit N".
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServer
{
    /// <summary>
    /// An ADO.NET connection to the MariaDB that stands in for SQL Server.
    /// </summary>
    public class SqlServerConnection : DbConnection
    {
        private readonly MySqlConnection connection = new MySqlConnection();

        public override string ConnectionString
        {
            get { return connection.ConnectionString; }
            set { connection.ConnectionString = value; }
        }

        public override string Database
        {
            get { return connection.Database; }
        }

        public override string DataSource
        {
            get { return connection.DataSource; }
        }

        public override string ServerVersion
        {
            get { return connection.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return connection.State; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            connection.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            connection.Open();
        }

        public override void Close()
        {
            connection.Close();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return connection.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlServerCommand(connection.CreateCommand());
        }

        /// <summary>
        /// Turns each "select top N ..." into "select ... limit N", the limit closing that same
        /// select: before the bracket that ends its subquery, or at the end of the text.
        /// </summary>
        public static string RewriteTop(string sql)
        {
            MatchCollection matches = Regex.Matches(sql, @"\bselect\s+top\s+(\d+)\s", RegexOptions.IgnoreCase);
            // From the last to the first, so each rewrite leaves the earlier matches where they were.
            for (int i = matches.Count - 1; i >= 0; i--)
            {
                Match match = matches[i];
                int start = match.Index + match.Length;
                int end = start;
                int depth = 0;
                bool quoted = false;
                for (; end < sql.Length; end++)
                {
                    if (sql[end] == '\'')
                    {
                        quoted = !quoted;
                    }
                    else if (!quoted && sql[end] == '(')
                    {
                        depth++;
                    }
                    else if (!quoted && sql[end] == ')' && depth-- == 0)
                    {
                        break;
                    }
                }
                sql = sql.Substring(0, match.Index) + "select " + sql.Substring(start, end - start)
                    + " limit " + match.Groups[1].Value + sql.Substring(end);
            }
            return sql;
        }
    }
}

// Stand-in for a SQL Server command, which can't be had here: a MySqlConnector command whose T-SQL text
// is rewritten for MariaDB when it is set.
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace SqlServer
{
    /// <summary>
    /// Hands every call on to a MySqlCommand.
    /// </summary>
    public class SqlServerCommand : DbCommand
    {
        private readonly MySqlCommand command;

        public SqlServerCommand(MySqlCommand command)
        {
            this.command = command;
        }

        public override string CommandText
        {
            get { return command.CommandText; }
            // Reading CommandText back gives the rewritten MariaDB text, whereas a SqlCommand
            // gives back the text exactly as it was set.
            set { command.CommandText = SqlServerConnection.RewriteTop(value); }
        }

        public override int CommandTimeout
        {
            get { return command.CommandTimeout; }
            set { command.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return command.CommandType; }
            set { command.CommandType = value; }
        }

        public override bool DesignTimeVisible
        {
            get { return command.DesignTimeVisible; }
            set { command.DesignTimeVisible = value; }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return command.UpdatedRowSource; }
            set { command.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return command.Connection; }
            set { command.Connection = (MySqlConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return command.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return command.Transaction; }
            set { command.Transaction = (MySqlTransaction)value; }
        }

        public override void Cancel()
        {
            command.Cancel();
        }

        public override void Prepare()
        {
            command.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return command.CreateParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return command.ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            return command.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return command.ExecuteScalar();
        }
    }
}

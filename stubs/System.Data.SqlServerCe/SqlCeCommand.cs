// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe), storing the data in SQLite.
// Each run builds a SQLite command from the rewritten text and the parameter values.
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        public SqlCeCommand() { }

        public SqlCeCommand(string commandText, SqlCeConnection connection = null, SqlCeTransaction transaction = null)
        {
            CommandText = commandText;
            Connection = connection;
            Transaction = transaction;
        }

        public override string CommandText { get; set; } = "";
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new SqlCeConnection Connection { get; set; }
        public new SqlCeTransaction Transaction { get; set; }
        public new SqlCeParameterCollection Parameters { get; } = new SqlCeParameterCollection();

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (SqlCeConnection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (SqlCeTransaction)value; }
        }

        protected override DbParameterCollection DbParameterCollection => Parameters;

        /// <summary>
        /// Prepare does nothing here, unlike the real class, which prepares the statement in the
        /// engine; each run builds a fresh SQLite command anyway.
        /// </summary>
        public override void Prepare() { }

        public override void Cancel() { }

        public new SqlCeParameter CreateParameter() => new SqlCeParameter();
        protected override DbParameter CreateDbParameter() => CreateParameter();
        public new SqlCeDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);
        public new SqlCeDataReader ExecuteReader(CommandBehavior behavior) => new SqlCeDataReader(CreateSqliteCommand(), behavior);
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand command = CreateSqliteCommand()) return command.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (SqliteCommand command = CreateSqliteCommand()) return command.ExecuteScalar();
        }

        /// <summary>
        /// CommandType is never read, so the text always runs as SQL; TableDirect, which the real
        /// class uses to open a whole table by name, is not honoured.
        /// </summary>
        private SqliteCommand CreateSqliteCommand()
        {
            if (Connection == null) throw new InvalidOperationException("The command has no connection.");
            SqliteCommand command = Connection.Inner.CreateCommand();
            command.CommandText = SqlCeSqlRewriter.Rewrite(CommandText);
            command.Transaction = Transaction?.Inner;
            foreach (SqlCeParameter parameter in Parameters)
            {
                string name = parameter.ParameterName ?? "";
                command.Parameters.Add(new SqliteParameter(name.StartsWith("@") ? name : "@" + name, ToSqliteValue(parameter.Value)));
            }
            return command;
        }

        // Dates as sortable text, booleans as 0/1, Guids as text, decimals as REAL.
        private static object ToSqliteValue(object value)
        {
            // The parameter's DbType and SqlDbType are ignored here; only the runtime type of
            // Value decides what SQLite stores.
            if (value == null) return DBNull.Value;
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                return date.ToString(date.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            }
            if (value is bool) return (bool)value ? 1L : 0L;
            if (value is decimal) return (double)(decimal)value;
            return value is Guid || value is char ? value.ToString() : value;
        }
    }
}

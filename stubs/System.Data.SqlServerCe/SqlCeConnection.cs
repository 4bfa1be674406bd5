// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe), storing the data in SQLite.
// "Data Source=<file>.sdf": the .sdf file is a SQLite database; other keys are ignored.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private const string DataDirectoryToken = "|DataDirectory|";
        private string connectionString = "";
        private string dataSource = "";

        static SqlCeConnection()
        {
            SqliteFunction.RegisterFunction(typeof(SqlCeAddFunction));
        }

        public SqlCeConnection()
        {
            Inner = new SqliteConnection();
            Inner.StateChange += (sender, e) => OnStateChange(e);
        }

        public SqlCeConnection(string connectionString) : this()
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner { get; }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? "";
                var builder = new DbConnectionStringBuilder();
                builder.ConnectionString = connectionString;
                object source;
                dataSource = builder.TryGetValue("Data Source", out source) ? ResolvePath(Convert.ToString(source)) : "";
                var sqlite = new SqliteConnectionStringBuilder();
                sqlite.DataSource = dataSource;
                sqlite.FailIfMissing = true;
                Inner.ConnectionString = sqlite.ConnectionString;
            }
        }

        public override string Database
        {
            get { return ""; }
        }

        public override string DataSource
        {
            get { return dataSource; }
        }

        public override string ServerVersion
        {
            get { return "3.5.8080.0"; }
        }

        public override ConnectionState State
        {
            get { return Inner.State; }
        }

        protected override DbProviderFactory DbProviderFactory
        {
            get { return SqlCeProviderFactory.Instance; }
        }

        public override void Open()
        {
            Inner.Open();
        }

        public override void Close()
        {
            Inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("SQL Server Compact has no databases to change to.");
        }

        public new SqlCeTransaction BeginTransaction()
        {
            return (SqlCeTransaction)BeginDbTransaction(IsolationLevel.ReadCommitted);
        }

        public new SqlCeTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return (SqlCeTransaction)BeginDbTransaction(isolationLevel);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // SQLite knows only Serializable (immediate lock) and ReadCommitted (deferred lock).
            IsolationLevel level = isolationLevel == IsolationLevel.Serializable ? IsolationLevel.Serializable : IsolationLevel.ReadCommitted;
            return new SqlCeTransaction(this, Inner.BeginTransaction(level));
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand("", this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }

        private static string ResolvePath(string path)
        {
            path = path.Trim();
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            if (path.StartsWith(DataDirectoryToken, StringComparison.OrdinalIgnoreCase))
            {
                string directory = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
                if (string.IsNullOrEmpty(directory))
                {
                    directory = baseDirectory;
                }
                path = Path.Combine(directory.Replace('\\', '/'), path.Substring(DataDirectoryToken.Length).TrimStart('\\', '/'));
            }
            path = path.Replace('\\', '/');
            if (!Path.IsPathRooted(path))
            {
                path = Path.Combine(baseDirectory, path);
            }
            return path;
        }
    }
}

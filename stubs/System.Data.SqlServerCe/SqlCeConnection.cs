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

        // SQLite lets several readers be open on one connection. Saying so (MultipleActiveResultSets) keeps
        // LINQ to SQL from copying open results into a DataTable, which would need exact column types.
        public override string ConnectionString
        {
            get
            {
                if (connectionString.Length == 0 || connectionString.IndexOf("MultipleActiveResultSets", StringComparison.OrdinalIgnoreCase) >= 0)
                    return connectionString;
                return connectionString.TrimEnd(' ', ';') + ";MultipleActiveResultSets=True";
            }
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

        public override string Database => "";
        public override string DataSource => dataSource;
        /// <summary>
        /// A fixed version string, where the real connection reports the version of the engine it
        /// opened.
        /// </summary>
        public override string ServerVersion => "3.5.8080.0";
        public override ConnectionState State => Inner.State;
        protected override DbProviderFactory DbProviderFactory => SqlCeProviderFactory.Instance;

        public override void Open() => Inner.Open();
        public override void Close() => Inner.Close();
        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException("SQL Server Compact has one database per file.");
        public new SqlCeTransaction BeginTransaction() => BeginTransaction(IsolationLevel.ReadCommitted);
        public new SqlCeCommand CreateCommand() => new SqlCeCommand("", this);
        protected override DbCommand CreateDbCommand() => CreateCommand();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => BeginTransaction(isolationLevel);

        // SQLite knows only Serializable (immediate lock) and ReadCommitted (deferred lock).
        public new SqlCeTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            IsolationLevel level = isolationLevel == IsolationLevel.Serializable ? IsolationLevel.Serializable : IsolationLevel.ReadCommitted;
            return new SqlCeTransaction(this, Inner.BeginTransaction(level));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }

        // |DataDirectory| is the AppDomain's "DataDirectory" (else the program's folder); relative paths start there too.
        private static string ResolvePath(string path)
        {
            path = path.Trim();
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            if (path.StartsWith(DataDirectoryToken, StringComparison.OrdinalIgnoreCase))
            {
                string directory = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
                directory = string.IsNullOrEmpty(directory) ? baseDirectory : directory.Replace('\\', '/');
                path = Path.Combine(directory, path.Substring(DataDirectoryToken.Length).TrimStart('\\', '/'));
            }
            path = path.Replace('\\', '/');
            return Path.IsPathRooted(path) ? path : Path.Combine(baseDirectory, path);
        }
    }
}

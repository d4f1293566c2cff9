// Stands in for SQL Server Compact's SqlCeConnection: "Data Source = <file>" opens that file as an SQLite database
// (the path is used as given). As in SQL CE, a missing file is an error (only SqlCeEngine.CreateDatabase makes one)
// and declared foreign keys are enforced.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : IDisposable
    {
        private readonly string file;
        internal SqliteConnection Sqlite;

        public SqlCeConnection(string connectionString) { file = DataSource(connectionString); }

        internal static string DataSource(string connectionString) =>
            (string)new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"];

        public void Open() => SqlCeException.Wrap(() =>
        {
            if (Sqlite == null)
                Sqlite = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, FailIfMissing = true }.ToString());
            Sqlite.Open();
            return Execute("PRAGMA foreign_keys = ON");
        });

        public void Close() => Sqlite?.Close();

        public void Dispose() => Sqlite?.Dispose();

        public SqlCeCommand CreateCommand() => new SqlCeCommand(this);

        public SqlCeTransaction BeginTransaction() => SqlCeException.Wrap(() => new SqlCeTransaction(Sqlite.BeginTransaction()));

        internal SqliteCommand Command(string sql, params object[] values)
        {
            SqliteCommand c = Sqlite.CreateCommand();
            c.CommandText = sql;
            foreach (object v in values) c.Parameters.Add(new SqliteParameter { Value = v });
            return c;
        }

        internal object Scalar(string sql, params object[] values)
        {
            using (SqliteCommand c = Command(sql, values)) return c.ExecuteScalar();
        }

        internal int Execute(string sql, params object[] values)
        {
            using (SqliteCommand c = Command(sql, values)) return c.ExecuteNonQuery();
        }

        /// <summary>Rewrites the stored CREATE TABLE text of a table, for the changes SQLite's ALTER TABLE lacks
        /// and that leave the stored rows as they are (dropping NOT NULL, adding foreign keys).</summary>
        internal void EditSchema(string table, Func<string, string> edit)
        {
            string sql = (string)Scalar("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = ?", table);
            long version = (long)Scalar("PRAGMA schema_version");
            Execute("PRAGMA writable_schema = ON");
            Execute("UPDATE sqlite_master SET sql = ? WHERE type = 'table' AND name = ?", edit(sql), table);
            Execute("PRAGMA schema_version = " + (version + 1));
            Execute("PRAGMA writable_schema = OFF");
        }
    }
}

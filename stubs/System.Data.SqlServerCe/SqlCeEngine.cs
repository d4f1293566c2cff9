// Stands in for SQL Server Compact's SqlCeEngine and RepairOption: database file creation and maintenance done
// with SQLite's own means (integrity_check, REINDEX, VACUUM, VACUUM INTO).
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public enum RepairOption
    {
        RecoverCorruptedRows
    }

    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string connectionString;

        public SqlCeEngine(string connectionString) { this.connectionString = connectionString; }

        public void CreateDatabase()
        {
            string file = SqlCeConnection.DataSource(connectionString);
            if (File.Exists(file)) throw new SqlCeException("The database file already exists. [ Database name = " + file + " ]");
            SqliteConnection.CreateFile(file);
        }

        /// <summary>True when SQLite's integrity check finds the file sound; a file that is no database throws.</summary>
        public bool Verify() => "ok".Equals(Run(c => c.Scalar("PRAGMA integrity_check")));

        /// <summary>Rebuilds the indexes and then the whole file from the rows that can be read, in place
        /// (the project passes no destination).</summary>
        public void Repair(string connectionString, RepairOption options) =>
            Run(c => c.Execute("REINDEX") + c.Execute("VACUUM"));

        public void Shrink() => Run(c => c.Execute("VACUUM"));

        /// <summary>Writes a compacted copy to the destination's Data Source, which must not exist yet.</summary>
        public void Compact(string destConnectionString) =>
            Run(c => c.Execute("VACUUM INTO ?", SqlCeConnection.DataSource(destConnectionString)));

        public void Dispose() { }

        private object Run(Func<SqlCeConnection, object> job)
        {
            using (SqlCeConnection c = new SqlCeConnection(connectionString))
            {
                c.Open();
                return SqlCeException.Wrap(() => job(c));
            }
        }
    }
}

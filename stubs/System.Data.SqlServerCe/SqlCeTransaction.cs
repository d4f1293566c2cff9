// Stands in for SQL Server Compact's SqlCeTransaction: an SQLite transaction on the connection's file.
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeTransaction
    {
        internal readonly SqliteTransaction Sqlite;
        internal SqlCeTransaction(SqliteTransaction sqlite) { Sqlite = sqlite; }

        public void Commit() => SqlCeException.Wrap(() => { Sqlite.Commit(); return 0; });
        public void Rollback() => SqlCeException.Wrap(() => { Sqlite.Rollback(); return 0; });
    }
}

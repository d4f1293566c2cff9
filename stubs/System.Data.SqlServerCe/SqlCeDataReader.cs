// Stands in for SQL Server Compact's SqlCeDataReader: reads an SQLite result and hands out the types SQL CE gives
// (Int32 for int columns, the translated IDENTITY columns and integer expressions such as COUNT(*); Int64 only for
// bigint columns), with the SqlDbType of each column as ProviderType in the schema table.
using System.Collections;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly SqliteCommand command;
        private readonly SqliteDataReader r;

        internal SqlCeDataReader(SqliteCommand command, SqliteDataReader reader) { this.command = command; r = reader; }

        private bool IsBigint(int i) => string.Equals(r.GetDataTypeName(i)?.Trim(), "bigint", StringComparison.OrdinalIgnoreCase);

        public override object GetValue(int i)
        {
            object v = r.GetValue(i);
            return v is long l && l >= int.MinValue && l <= int.MaxValue && !IsBigint(i) ? (int)l : v;
        }

        public override Type GetFieldType(int i)
        {
            Type t = r.GetFieldType(i);
            return t == typeof(long) && !IsBigint(i) ? typeof(int) : t;
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override object this[int i] => GetValue(i);
        public override object this[string name] => GetValue(GetOrdinal(name));

        public override DataTable GetSchemaTable()
        {
            DataTable schema = r.GetSchemaTable();
            foreach (DataRow row in schema.Rows)
            {
                string declared = Regex.Match(row["DataTypeName"].ToString(), @"^\s*(\w*)").Groups[1].Value;
                if (declared.Equals("integer", StringComparison.OrdinalIgnoreCase)) declared = "Int";
                // Matching takes only the first word of the declared type, so "nvarchar(100)"
                // gives NVarChar and "integer" is mapped to Int. A declared type that names no
                // SqlDbType keeps the ProviderType SQLite wrote into the row, whereas SQL CE
                // always reports a SqlDbType there.
                if (Enum.TryParse(declared, true, out SqlDbType type)) row["ProviderType"] = (int)type;
            }
            return schema;
        }

        public override bool Read() => SqlCeException.Wrap(() => r.Read());
        public override bool NextResult() => SqlCeException.Wrap(() => r.NextResult());

        public override void Close()
        {
            r.Close();
            command.Dispose();
        }

        public override int Depth => r.Depth;
        public override int FieldCount => r.FieldCount;
        public override bool HasRows => r.HasRows;
        public override bool IsClosed => r.IsClosed;
        public override int RecordsAffected => r.RecordsAffected;
        public override bool GetBoolean(int i) => r.GetBoolean(i);
        public override byte GetByte(int i) => r.GetByte(i);
        public override long GetBytes(int i, long offset, byte[] buffer, int at, int length) => r.GetBytes(i, offset, buffer, at, length);
        public override char GetChar(int i) => r.GetChar(i);
        public override long GetChars(int i, long offset, char[] buffer, int at, int length) => r.GetChars(i, offset, buffer, at, length);
        public override string GetDataTypeName(int i) => r.GetDataTypeName(i);
        public override DateTime GetDateTime(int i) => r.GetDateTime(i);
        public override decimal GetDecimal(int i) => r.GetDecimal(i);
        public override double GetDouble(int i) => r.GetDouble(i);
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
        public override float GetFloat(int i) => r.GetFloat(i);
        public override Guid GetGuid(int i) => r.GetGuid(i);
        public override short GetInt16(int i) => r.GetInt16(i);
        public override int GetInt32(int i) => r.GetInt32(i);
        public override long GetInt64(int i) => r.GetInt64(i);
        public override string GetName(int i) => r.GetName(i);
        public override int GetOrdinal(string name) => r.GetOrdinal(name);
        public override string GetString(int i) => r.GetString(i);
        public override bool IsDBNull(int i) => r.IsDBNull(i);
    }
}

// Stands in for SQL Server Compact's SqlCeCommand: runs the SQL CE statements the project sends on SQLite. The
// project's SQL stays as written; the SQL CE forms SQLite lacks are translated here:
//   int IDENTITY (s, 1)            -> INTEGER PRIMARY KEY AUTOINCREMENT, numbering from s (s < 1 kept in sqlite_sequence)
//   @@IDENTITY                     -> last_insert_rowid()
//   NEWID()                        -> (randomblob(16))  (a GUID as Mono.Data.Sqlite stores one)
//   DELETE T ...                   -> DELETE FROM T ...
//   UPDATE T SET T.col = ...       -> UPDATE T SET col = ...
//   EXISTS ((SELECT ...))          -> EXISTS (SELECT ...)
//   ALTER TABLE T ALTER COLUMN c NULL            -> NOT NULL dropped from c in T's stored definition
//   ALTER TABLE T ADD CONSTRAINT n PRIMARY KEY (..) -> CREATE UNIQUE INDEX n ON T (..)
//   ALTER TABLE T ADD CONSTRAINT n FOREIGN KEY ..   -> added to T's stored definition, existing rows checked
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : IDisposable
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private static readonly Regex Identity = new Regex(@"\bint\s+IDENTITY\s*\(\s*(-?\d+)\s*,\s*\d+\s*\)", Options);
        private static readonly Regex CreateTable = new Regex(@"^\s*CREATE\s+TABLE\s+(\w+)", Options);
        private static readonly Regex InsertInto = new Regex(@"^\s*INSERT\s+INTO\s+(\w+)\s*\(", Options);
        private static readonly Regex Values = new Regex(@"\)\s*VALUES\s*\(", Options);
        private static readonly Regex Update = new Regex(@"^\s*UPDATE\s+(\w+)\s+SET\b", Options);
        private static readonly Regex ExistsTwice = new Regex(@"\bEXISTS\s*\(\s*\(", Options);
        private static readonly Regex AlterColumnNull = new Regex(@"^\s*ALTER\s+TABLE\s+(\w+)\s+ALTER\s+COLUMN\s+(\w+)\s+NULL\s*$", Options);
        private static readonly Regex AddConstraint = new Regex(@"^\s*ALTER\s+TABLE\s+(\w+)\s+ADD\s+(CONSTRAINT\b.*)$", Options);
        private static readonly Regex PrimaryKey = new Regex(@"^\s*CONSTRAINT\s+(\w+)\s+PRIMARY\s+KEY\s*(\(.*?\))\s*$", Options);

        private readonly SqlCeConnection connection;

        internal SqlCeCommand(SqlCeConnection connection) { this.connection = connection; }

        public string CommandText { get; set; }

        public SqlCeParameterCollection Parameters { get; } = new SqlCeParameterCollection();

        public SqlCeTransaction Transaction { get; set; }

        /// <summary>SQLite prepares each statement when it runs.</summary>
        public void Prepare() { }

        public int ExecuteNonQuery() => SqlCeException.Wrap(() =>
        {
            Match m;
            if ((m = AlterColumnNull.Match(CommandText)).Success)
            {
                connection.EditSchema(m.Groups[1].Value, sql => Regex.Replace(sql,
                    @"(?<=[(,]\s*" + m.Groups[2].Value + @"\s[^,]*?)NOT\s+NULL", "NULL", Options));
                return 0;
            }
            if ((m = AddConstraint.Match(CommandText)).Success) return AddConstraints(m.Groups[1].Value, m.Groups[2].Value);
            using (SqliteCommand c = Sqlite())
            {
                int rows = c.ExecuteNonQuery();
                Match seed = Identity.Match(CommandText), table = CreateTable.Match(CommandText);
                if (seed.Success && table.Success && int.Parse(seed.Groups[1].Value) < 1)
                    connection.Execute("INSERT INTO sqlite_sequence (name, seq) VALUES (?, ?)", table.Groups[1].Value,
                        int.Parse(seed.Groups[1].Value) - 1);
                return rows;
            }
        });

        public object ExecuteScalar()
        {
            using (SqlCeDataReader r = ExecuteReader()) return r.Read() ? r.GetValue(0) : null;
        }

        public SqlCeDataReader ExecuteReader() => SqlCeException.Wrap(() =>
        {
            SqliteCommand c = Sqlite();
            try { return new SqlCeDataReader(c, c.ExecuteReader()); }
            catch { c.Dispose(); throw; }
        });

        /// <summary>Nothing to free: each run makes its own SQLite command (a reader disposes its own).</summary>
        public void Dispose() { }

        private SqliteCommand Sqlite()
        {
            SqliteCommand c = connection.Command(Translate(CommandText));
            if (Transaction != null) c.Transaction = Transaction.Sqlite;
            foreach (SqlCeParameter p in Parameters.Items) c.Parameters.Add(new SqliteParameter { Value = p.StoredValue() });
            return c;
        }

        private string Translate(string sql)
        {
            sql = Identity.Replace(sql, "INTEGER PRIMARY KEY AUTOINCREMENT");
            sql = Regex.Replace(sql, @"@@IDENTITY", "last_insert_rowid()", Options);
            sql = Regex.Replace(sql, @"\bNEWID\s*\(\s*\)", "(randomblob(16))", Options);
            sql = Regex.Replace(sql, @"^\s*DELETE\s+(?!FROM\b)", "DELETE FROM ", Options);
            Match m = Update.Match(sql);
            if (m.Success) sql = Regex.Replace(sql, @"(?<=(\bSET|,)\s*)" + m.Groups[1].Value + @"\.(?=\w+\s*=)", "", Options);
            for (m = ExistsTwice.Match(sql); m.Success; m = ExistsTwice.Match(sql, m.Index + 1))
            {
                int open = m.Index + m.Length - 1, close = open, depth = 0;
                do depth += sql[close] == '(' ? 1 : sql[close] == ')' ? -1 : 0; while (depth > 0 && ++close < sql.Length);
                if (close < sql.Length && sql.Substring(close + 1).TrimStart().StartsWith(")"))
                    sql = sql.Remove(close, 1).Remove(open, 1);
            }
            return FirstIdentity(sql);
        }

        /// <summary>The first row of a table numbered from a seed below 1 gets the seed as its ID (SQLite would give 1;
        /// later rows follow from sqlite_sequence as usual).</summary>
        private string FirstIdentity(string sql)
        {
            Match m = InsertInto.Match(sql);
            if (!m.Success || Convert.ToInt64(connection.Scalar("SELECT count(*) FROM sqlite_master WHERE name = 'sqlite_sequence'")) == 0)
                return sql;
            using (SqliteCommand c = connection.Command("SELECT seq + 1, (SELECT name FROM pragma_table_info(s.name) WHERE pk = 1) " +
                "FROM sqlite_sequence s WHERE s.name = ? AND s.seq < 0", m.Groups[1].Value))
            using (SqliteDataReader r = c.ExecuteReader())
            {
                if (!r.Read()) return sql;
                long id = r.GetInt64(0);
                sql = sql.Insert(m.Index + m.Length, r.GetString(1) + ", ");
                return Values.Replace(sql, v => v.Value + id + ", ", 1);
            }
        }

        private int AddConstraints(string table, string constraints)
        {
            List<string> foreignKeys = new List<string>();
            foreach (string constraint in Regex.Split(constraints, @",\s*(?=CONSTRAINT\b)", Options))
            {
                Match pk = PrimaryKey.Match(constraint);
                if (pk.Success) connection.Execute("CREATE UNIQUE INDEX " + pk.Groups[1].Value + " ON " + table + " " + pk.Groups[2].Value);
                else foreignKeys.Add(constraint.Trim());
            }
            if (foreignKeys.Count == 0) return 0;
            connection.EditSchema(table, sql => sql.Substring(0, sql.LastIndexOf(')')) + ", " + string.Join(", ", foreignKeys) + ")");
            using (SqliteCommand c = connection.Command("PRAGMA foreign_key_check(" + table + ")"))
            using (SqliteDataReader r = c.ExecuteReader())
                if (r.Read()) throw new SqlCeException("The constraint cannot be added: existing rows of " + table + " violate it.");
            return 0;
        }
    }
}

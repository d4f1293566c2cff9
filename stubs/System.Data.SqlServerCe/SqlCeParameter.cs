// Stands in for SQL Server Compact's SqlCeParameter and SqlCeParameterCollection. SQL CE binds the `?` markers by
// position, so the names and sizes given to Add play no part; the value is converted to the declared SqlDbType.
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameter
    {
        private readonly SqlDbType type;
        internal SqlCeParameter(SqlDbType type) { this.type = type; }

        public object Value { get; set; }

        /// <summary>The value as SQLite stores it for the parameter's SqlDbType.</summary>
        internal object StoredValue()
        {
            object v = Value is INullable n && n.IsNull ? null : Value is SqlGuid g ? g.Value : Value;
            if (v == null || v is DBNull) return DBNull.Value;
            switch (type)
            {
                case SqlDbType.Int: return Convert.ToInt32(v, CultureInfo.InvariantCulture);
                case SqlDbType.BigInt: return Convert.ToInt64(v, CultureInfo.InvariantCulture);
                case SqlDbType.Float: return Convert.ToDouble(v, CultureInfo.InvariantCulture);
                case SqlDbType.Bit: return Convert.ToBoolean(v, CultureInfo.InvariantCulture);
                case SqlDbType.DateTime: return Convert.ToDateTime(v, CultureInfo.InvariantCulture);
                case SqlDbType.NVarChar: return Convert.ToString(v, CultureInfo.InvariantCulture);
                case SqlDbType.UniqueIdentifier: return v is string s ? new Guid(s) : v;
                default: return v;
            }
        }
    }

    public sealed class SqlCeParameterCollection
    {
        internal readonly List<SqlCeParameter> Items = new List<SqlCeParameter>();

        public SqlCeParameter Add(string parameterName, SqlDbType type) => Add(parameterName, type, 0);

        public SqlCeParameter Add(string parameterName, SqlDbType type, int size)
        {
            SqlCeParameter p = new SqlCeParameter(type);
            Items.Add(p);
            return p;
        }

        public void Clear() => Items.Clear();
    }
}

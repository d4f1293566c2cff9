// Stands in for SQL Server Compact's SqlCeException, SqlCeError and SqlCeErrorCollection: an SQLite error
// (Mono.Data.Sqlite's SqliteException) is handed to the caller as a SqlCeException holding one SqlCeError.
using System.Collections;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeException : DbException
    {
        internal SqlCeException(string message, int nativeError = 0, string source = "System.Data.SqlServerCe")
            : base(message)
        {
            Source = source;
            Errors = new SqlCeErrorCollection(new SqlCeError(HResult, message, nativeError, source));
        }

        public SqlCeErrorCollection Errors { get; }

        /// <summary>Runs f, turning an SQLite error into the SqlCeException the project catches.</summary>
        internal static T Wrap<T>(Func<T> f)
        {
            try { return f(); }
            catch (SqliteException e) { throw new SqlCeException(e.Message, (int)e.ErrorCode, e.Source); }
        }
    }

    public sealed class SqlCeError
    {
        internal SqlCeError(int hResult, string message, int nativeError, string source)
        {
            HResult = hResult; Message = message; NativeError = nativeError; Source = source;
        }

        public int HResult { get; }
        public string Message { get; }
        /// <summary>The SQLite result code.</summary>
        public int NativeError { get; }
        public string Source { get; }
        public int[] NumericErrorParameters { get; } = new int[0];
        public string[] ErrorParameters { get; } = new string[0];
    }

    public sealed class SqlCeErrorCollection : IEnumerable
    {
        private readonly SqlCeError[] errors;
        internal SqlCeErrorCollection(params SqlCeError[] errors) { this.errors = errors; }
        public IEnumerator GetEnumerator() => errors.GetEnumerator();
    }
}

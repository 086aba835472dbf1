// Part of the stand-in for Oracle's managed client (see OracleConnection.cs): PostgreSQL's and
// Npgsql's errors as Oracle's, with the ORA- number the code tests for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleError
    {
        internal OracleError(int number, string message)
        {
            Number = number;
            Message = message;
        }

        public int Number { get; }
        public string Message { get; }
    }

    public sealed class OracleErrorCollection : IEnumerable
    {
        private readonly List<OracleError> _errors = new List<OracleError>();

        internal OracleErrorCollection(OracleError error)
        {
            _errors.Add(error);
        }

        public int Count => _errors.Count;
        public OracleError this[int index] => _errors[index];
        public IEnumerator GetEnumerator() => _errors.GetEnumerator();
    }

    [Serializable]
    public sealed class OracleException : DbException
    {
        // PostgreSQL's SQLSTATE → Oracle's error number.
        private static readonly Dictionary<string, int> _numbers = new Dictionary<string, int>
        {
            { "23505", 1 },      // unique constraint violated
            { "40P01", 60 },     // deadlock
            { "42P01", 942 },    // table or view does not exist
            { "42703", 904 },    // invalid identifier
            { "42P07", 955 },    // name is already used by an existing object
            { "42710", 1920 },   // user or role name conflicts with another
            { "42701", 1430 },   // column being added already exists
            { "23502", 1400 },   // cannot insert NULL
            { "23503", 2291 },   // integrity constraint violated
            { "22001", 12899 },  // value too large for column
            { "22003", 1438 },   // value larger than specified precision
            { "22012", 1476 },   // divisor is equal to zero
            { "57014", 1013 },   // user requested cancel
            { "28P01", 1017 },   // invalid username/password
            { "28000", 1017 },
            { "3D000", 12514 },  // listener does not know of service
            { "42601", 900 },    // invalid SQL statement
            { "42883", 904 },
        };

        internal OracleException(int number, string message, Exception inner = null) : base(message, inner)
        {
            HResult = number;
            Number = number;
            Errors = new OracleErrorCollection(new OracleError(number, message));
        }

        public int Number { get; }
        public OracleErrorCollection Errors { get; }

        /// <summary>
        /// An error from the server or from reaching it, or null for any other exception.
        /// </summary>
        internal static OracleException From(Exception exception)
        {
            if (exception is PostgresException pg)
            {
                int number = _numbers.TryGetValue(pg.SqlState, out int n) ? n : 20000;
                return Create(number, pg.MessageText + (pg.Position > 0 ? " (position " + pg.Position.ToString(CultureInfo.InvariantCulture) + ")" : string.Empty), exception);
            }
            if (exception is NpgsqlException || exception is System.Net.Sockets.SocketException || exception is TimeoutException)
            {
                return Create(12541, "TNS:no listener (" + exception.Message + ")", exception);
            }
            return null;
        }

        internal static OracleException Create(int number, string text, Exception inner = null)
        {
            return new OracleException(number, "ORA-" + number.ToString("00000", CultureInfo.InvariantCulture) + ": " + text, inner);
        }
    }
}

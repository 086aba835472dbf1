/*
 * Streams the rows of an external ODBC query as keywords, converting column 0 of each row. It
 * takes over the open connection and reader handed to it by KeywordDataSet and releases both when
 * disposed.
 */
using System;
using System.Data.Common;
using System.Globalization;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core
{
    internal class KeywordDataSetResultsExternalODBC :
        KeywordDataSetResults
    {
        private DbConnection _connection;
        private DbDataReader _reader;
        private bool _isDisposed;

        internal KeywordDataSetResultsExternalODBC(
            Session session,
            KeywordType kt,
            DbConnection connection,
            DbDataReader reader) :
            base(session, kt)
        {
            _connection = connection;
            _reader = reader;
        }

        public override bool MoveNext()
        {
            // The error path in KeywordDataSet builds this object with both set to null, which
            // makes it an empty result.
            if (_reader == null || _connection == null)
            {
                return false;
            }

            if (_reader.Read())
            {
                Keyword k = _keywordType.CreateKeyword(_session);
                // A database null in column 0 still yields a keyword, just with no value set.
                if (!_reader.IsDBNull(0))
                {
                    // Invariant culture keeps the conversion the same regardless of the session's
                    // locale, and trailing blanks are trimmed before the value is set.
                    string value = Convert.ToString(_reader.GetValue(0),
                        CultureInfo.InvariantCulture).TrimEnd();
                    setKeywordValue(_session, k, _keywordType, value);
                }

                Current = k;
                return true;
            }

            return false;
        }

        protected override void Dispose(bool isDisposing)
        {
            if(!_isDisposed)
            {
                if(isDisposing)
                {
                    // The reader is closed before the connection it reads from. The flag makes
                    // repeated Dispose calls harmless, while the base class is still called each
                    // time.
                    if(_reader != null)
                    {
                        _reader.Dispose();
                        _reader = null;
                    }
                    if(_connection != null)
                    {
                        _connection.Dispose();
                        _connection = null;
                    }
                }

                _isDisposed = true;
            }

            base.Dispose(isDisposing);
        }
    }
}

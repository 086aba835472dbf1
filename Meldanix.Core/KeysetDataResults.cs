/*
 * Enumerators that produce KeysetData rows from several sources: the inherited data object
 * results, an in-memory sequence, an external database reader, a filter's data reader, and two
 * queues that callers fill row by row. Each MoveNext sets Current and returns true per row. All
 * except the two queue-based ones skip rows that the session's security manager rejects.
 * Reader-based variants map columns to keyword types by position and turn text into typed values
 * through createKeysetValueFromExternalSource; they dispose of their reader and connection. The
 * COM-visible classes let script callers build rows through BeginRow, AddData and EndRow and read
 * keyset and user details.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core
{	
    /// <summary>
    /// The base implementation of <see cref="IKeysetDataResults"/>
    /// </summary>
	public class KeysetDataResults : DataObjectResults<KeysetData>, ISessionState, IKeysetDataResults
	{
        /// <summary>
        /// Set only through SessionObject and used by this class's MoveNext security check;
        /// subclasses keep their own session fields.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Object used for Workview processing, Maps data to a keyset value in a KeysetData object.
        /// </summary>
        /// <param name="session">session object</param>
        /// <param name="kt">keyword type to write to</param>
        /// <param name="value">value to write</param>
        /// <returns>a keyset value</returns>
        protected KeysetValue createKeysetValueFromExternalSource(Session session, KeywordType kt, string value)
        {
            // A null or empty input yields a blank value of the given keyword type.
            KeysetValue val = new KeysetValue(session, kt);

            if (!String.IsNullOrEmpty(value))
            {
                String format2 = String.Empty;

                // Date and date-time text is parsed with the configured short date and time
                // patterns and rewritten into a standard layout before being set.
                if (kt.DataType == KeywordDataType.Date || kt.DataType == KeywordDataType.DateTime)
                {
                    DateTimeFormatInfo fmt = new DateTimeFormatInfo();
                    fmt.ShortDatePattern = DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.ShortDate);
                    fmt.ShortTimePattern = DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.ShortTime);
                
                    DateTime date;
                    if (DateTime.TryParse(value, fmt, DateTimeStyles.None, out date))
                    {
                        // Date types are rewritten with the short date pattern and date-time types
                        // with the short date-time pattern; if parsing failed, the original text
                        // is passed on unchanged.
                        format2 = (kt.DataType == KeywordDataType.Date) ? DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.ShortDate) : DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.ShortDateTime);
                    
                        value = date.ToString(format2, fmt);
                    }
                }

                // On failure the error is logged, naming the attempted format when one was chosen,
                // and the value is still returned blank.
                if (!val.Value.TrySetNormalizedValue(value, FailureOptions.None))
                {
                    ErrorViewerWriter.Write(0, "Value: '" + value + "' could not be set on keyword type #" + kt.ID + ((format2!=String.Empty) ? ". Attempted format: '" + format2 + "'" : format2), LogLevel.Error);
                }
            }

            return val;
        }

        public override bool MoveNext()
        {
            // Do not allow to iterate to a restricted keyset data object
            do
            {
                // Rows are pulled from the base results until one passes the security check or the
                // source runs out.
                if (!base.MoveNext())
                {
                    return false;
                }
            }
            while( !SecurityManager.GetSecurityManager(_session).CheckRetrievalKeywordsOnKeysetData(Current, true) );

            return true;
        }

		#region ICoreSessionState Members

        public object SessionObject
        {
            get
            {
                return _session;
            }
            set
            {
                // The as cast stores null for any object that is not a Session.
                _session = value as Session;
            }
        }
        #endregion

        IKeysetData IEnumerator<IKeysetData>.Current
        {
            // Exposes the typed Current through the generic interface.
            get { return this.Current; }
        }
	}

    #region KeysetDataResultsListWrapper

    internal class KeysetDataResultsListWrapper : KeysetDataResults
    {
        IEnumerable<KeysetData> _data;
        IEnumerator<KeysetData> _index;
        Session _session;

        public KeysetDataResultsListWrapper(IEnumerable<KeysetData> keysetList, Session session)
        {
            _data = keysetList;
            // The enumerator is taken once here, so this object can be iterated through a single
            // time.
            _index = _data.GetEnumerator();
            _session = session;
        }

        /// <summary>
        /// Move to the next row
        /// </summary>
        /// <returns>False if no more rows available</returns>
        public override bool MoveNext()
        {
            // Do not allow to iterate to a restricted keyset data object
            do
            {
                if (!_index.MoveNext())
                {
                    return false;
                }

                // Current is set before the check because the check reads it; a rejected row is
                // replaced by the next row read.
                this.Current = _index.Current; 
            }
            while( !SecurityManager.GetSecurityManager(_session).CheckRetrievalKeywordsOnKeysetData(Current, true) );

            return true;
        }
    }

    #endregion KeysetDataResultsListWrapper

    #region KeysetDataResultsExternalODBC

    //this is a wrapper around a data reader for dynamic results.  It does NOT
    //return a list just a data reader.
    internal class KeysetDataResultsExternalODBC : KeysetDataResults
    {
        private Session _session;
        private Keyset _keyset;
        private System.Data.Common.DbConnection _connection;
        private System.Data.Common.DbDataReader _reader;
        private bool _isDisposed = false;

        internal KeysetDataResultsExternalODBC(Session session, Keyset keyset, System.Data.Common.DbConnection connection, System.Data.Common.DbDataReader reader)
        {
            _session = session;
            _keyset = keyset;
            _connection = connection;
            _reader = reader;
        }

        /// <summary>
        /// As with the other readers, rows the session may not retrieve are skipped.
        /// </summary>
        public override bool MoveNext()
        {
            // Both fields are null after Dispose, so any later call returns false.
            if ((_reader == null) || (_connection == null))
            {
                return false;
            }
            
            // Rows are read until one passes the security check; a reader with no accepted rows
            // returns false.
            while (_reader.Read())
            {
                KeysetData kData = new KeysetData(_session, _keyset);

                // Column i maps to KeywordTypes[i], so extra columns are ignored; a null column
                // adds no value, and invariant-culture conversion keeps the text independent of
                // the thread's culture.
                for (int i = 0; i < _keyset.KeywordTypes.Count; i++)
                {
                    if (!_reader.IsDBNull(i))
                    {
                        String sValue = Convert.ToString(_reader.GetValue(i), CultureInfo.InvariantCulture).TrimEnd();
                        kData.KeysetValues.Add(createKeysetValueFromExternalSource(_session, _keyset.KeywordTypes[i], sValue));
                    }
                }

                // Current is set before the check because the check reads it.
                this.Current = kData;
                if (SecurityManager.GetSecurityManager(_session).CheckRetrievalKeywordsOnKeysetData(Current, true))
                {
                    return true;
                }
            }
            
            return false;
        }

        #region IDisposable members

        protected override void Dispose(bool isDisposing)
        {
            // The flag makes repeated calls harmless; the reader is closed before the connection
            // it reads from.
            if (!_isDisposed)
            {
                if (isDisposing == true)
                {
                    if (_reader != null)
                    {
                        _reader.Dispose();
                        _reader = null;
                    }

                    if (_connection != null)
                    {
                        _connection.Dispose();
                        _connection = null;
                    }
                }

                _isDisposed = true;
            }

            // The base class is disposed on every call, whether or not this object was already
            // disposed.
            base.Dispose(isDisposing);
        }
        #endregion
    }

    #endregion

    #region KeysetDataResultsWorkview

    // This is a wrapper around a data reader for a workviewfilter
    internal class KeysetDataResultsWorkviewFilter : KeysetDataResults
    {
        Session _session;
        Keyset _keyset;
        IDataReader _reader;
        private bool _isDisposed = false;

        internal KeysetDataResultsWorkviewFilter(Session session, Keyset keyset, IDataReader reader)
        {
            _session = session;
            _keyset = keyset;
            _reader = reader;
        }

        public override bool MoveNext()
        {
            if (_reader == null)
            {
                return false;
            }
            
            // Rows are read until one passes the security check or the reader is exhausted.
            do
            {
                if (!_reader.Read())
                {
                    return false;
                }

                KeysetData kData = new KeysetData(_session, _keyset);

                for (int i = 0; i < _keyset.KeywordTypes.Count; i++)
                {
                    // When the filter returns fewer columns than the keyset has types, for example
                    // 3 columns against 5 types, only the first 3 types receive values.
                    if( i >= _reader.FieldCount )
                    {
                        // This can happen if a filter includes fewer columns than the
                        // keyset has keyword types.
                        break;
                    }

                    if (!_reader.IsDBNull(i))
                    {
                        String sValue = Convert.ToString(_reader.GetValue(i), CultureInfo.InvariantCulture).TrimEnd();
                        kData.KeysetValues.Add(createKeysetValueFromExternalSource(_session, _keyset.KeywordTypes[i], sValue));
                    }
                }

                // Current is set before the check because the check reads it.
                this.Current = kData;
            }
            while( !SecurityManager.GetSecurityManager(_session).CheckRetrievalKeywordsOnKeysetData(Current, true) );

            return true;
        }

        #region IDisposable members

        protected override void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing == true && _reader != null)
                {
                    _reader.Dispose();
                    _reader = null;
                }

                _isDisposed = true;
            }

            base.Dispose(isDisposing);
        }

        #endregion
    }

    #endregion

    #region KeysetDataResultUnityScript

    // this is a wrapper for results to be returned from a COM interface
    /// <summary>
    /// Do not touch, this is required for interop functionality!!!
    /// </summary>
    internal class KeysetDataResultsUnityScript : KeysetDataResults
    {
        Session _session;
        Keyset _keyset;
        KeysetData _currentRow;

        /// <summary>
        /// Completed rows are queued by EndRow and handed out first-in, first-out by MoveNext.
        /// </summary>
        Queue<KeysetData> _keysetDataQueue = new Queue<KeysetData>();

        public KeysetDataResultsUnityScript() : base() { }

        public KeysetDataResultsUnityScript(Session session, Keyset keyset)
            : base()
        {
            _session = session;
            _keyset = keyset;
        }

        public override bool MoveNext()
        {
            bool hasMore = false;

            // No security check is made here; false means the queue is empty, and a later EndRow
            // can make MoveNext return true again.
            if (_keysetDataQueue.Count != 0)
            {
                KeysetData k = _keysetDataQueue.Dequeue();
                this.Current = k;
                hasMore = true;
            }

            return hasMore;
        }

        internal void BeginRow()
        {
            // BeginRow must be called before AddData, since AddData writes into the row created
            // here.
            _currentRow = new KeysetData(_session, _keyset);
        }

        internal void AddData(Meldanix.Common.Core.Keywords.Keyword keyword)
        {
            // The keyword's type and value are copied into a new value that is appended to the
            // current row.
            KeysetValue kv = new KeysetValue(_session, keyword.KeywordType);
            kv.CopyValueFromKeyword(keyword);
            _currentRow.KeysetValues.Add(kv);
        }

        internal void EndRow()
        {
            // The current row object is queued as it is; calling EndRow twice without BeginRow
            // queues the same object twice.
            _keysetDataQueue.Enqueue(_currentRow);
        }
    }

    #endregion

    #region KeysetDataResultsExternalScript

    // this is a wrapper for results to be returned from a COM interface
    /// <summary>
    /// Do not touch, this is required for interop functionality!!!
    /// </summary>
    internal class KeysetDataResultsExternalScript : KeysetDataResults
    {
        private Session _session;
        private Keyset _keyset;
        private KeysetData _currentRow;

        Queue<KeysetData> _keysetDataQueue = new Queue<KeysetData>();

        public KeysetDataResultsExternalScript() : base() { }

        public KeysetDataResultsExternalScript( Session session, Keyset keyset ) : base()
        {
            _session = session;
            _keyset = keyset;
        }

        public override bool MoveNext()
        {
            bool hasMore = false;

            if (_keysetDataQueue.Count != 0)
            {
                KeysetData k = (KeysetData) _keysetDataQueue.Dequeue();
                this.Current = k;
                hasMore = true;
            }

            return hasMore;
        }

        //Pass through for external script objects
        internal void AddData(string keyTypeName, string value)
        {
            // The keyword type is looked up by name within this keyset, and the text is converted
            // the same way as reader columns.
            KeywordType kt = _keyset.KeywordTypes.Find(keyTypeName);

            KeysetValue val = createKeysetValueFromExternalSource(_session, kt, value);
            _currentRow.KeysetValues.Add(val);
        }

        internal void BeginRow()
        {
            _currentRow = new KeysetData(_session, _keyset);
        }

        internal void EndRow()
        {
            _keysetDataQueue.Enqueue(_currentRow);
        }
    }

    // This is a pass-through for external script providers
    /// <summary>
    /// Do not touch, this is required for interop functionality!!!
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("8D9E5DD1-CE17-4832-83AC-319C01FDE16B")]
    [System.Runtime.InteropServices.ProgId("KeysetResultsExternalScript")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class KeysetScriptResults
    {
        /// <summary>
        /// COM-visible front that forwards every call to the wrapped results; only instances made
        /// with the internal constructor have results to forward to.
        /// </summary>
        private KeysetDataResultsExternalScript _results;

        public KeysetScriptResults()
        {
        }

        internal KeysetScriptResults(KeysetDataResultsExternalScript results)
        {
            _results = results;
        }

        public void AddData(string keyTypeName, string value)
        {
            // The value is added to the row opened by the most recent BeginRow.
            _results.AddData(keyTypeName, value);
        }

        public void BeginRow()
        {
            _results.BeginRow();
        }

        public void EndRow()
        {
            _results.EndRow();
        }
    }

    #endregion

    #region KeysetScriptContext

    /// <summary>
    /// COM-Interop class that provides Keyset information to Unity Script and external scripts.
    /// Do not alter!
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("82879437-8F1D-4bce-9705-B0040492ADC3")]
    [System.Runtime.InteropServices.ProgId("KeysetResultsExternalScript")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class KeysetScriptContext
    {
        /// <summary>
        /// Holds the keyset and session that the read-only properties below report from.
        /// </summary>
        public KeysetScriptContext(Keyset keyset, Session session)
        {
            m_keyset = keyset;
            m_session = session;
        }

        /// <summary>
        /// Returns the Keyset ID associated with this context
        /// </summary>
        /// <value>The keyset ID</value>
        public int KeysetID
        {
            // The keyset ID is cast to int for callers.
            get { return (int)m_keyset.ID; }
        }

        /// <summary>
        /// Return the Keyset name associated with this context
        /// </summary>
        /// <value>The keyset name</value>
        public string KeysetName
        {
            get { return m_keyset.NameLocalized; }
        }

        /// <summary>
        /// Returns the User name associated with this context
        /// </summary>
        /// <value>The user name</value>
        public string UserName
        {
            // Reports the name of the user logged into the stored session.
            get { return m_session.User.Name; }
        }

        private Keyset m_keyset;
        private Session m_session;
    }

    #endregion
}

using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Meldanix.Common;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Meldanix.Core.PlatterManagement;
using Meldanix.Keywords;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.Text
{
    /// <summary>
    /// Reads one column index file: a fixed header followed by RecordCount fixed-size records
    /// sorted by value, searched with a binary search and then walked across runs of equal values.
    /// </summary>
    internal class ColumnIndex : System.IDisposable
    {
        #region Constants

        private static readonly char[] WHITESPACE_CHARS = {' ', '\r', '\n', '\0' };
        private const string STR_VERSION_1_0_0 = "CI v1.0.0";
        private const string STR_VERSION_1_0_1 = "CI v1.0.1";
        private const string STR_VERSION_1_11_77 = "CI v1.11.77";
        private const string STR_VERSION_2_0_0 = "CI v2.0.0";
        private const string STR_VERSION_2_0_1 = "CI v2.0.1";
        private const string STR_VERSION_2_0_2 = "CI v2.0.2";

        /// <summary>
        /// Caps the binary search recursion; reaching this depth is treated as a miss and returns
        /// RecordCount.
        /// </summary>
        private const long MAX_RECURSE_DEPTH = 34;
        #endregion

        #region Private Members
        private Encoding _currentEncoding = null;
        private byte[] _valueBuffer;
        private string _description;
        private Session _session;
        private Document _document;
        private long _startColumn;
        private long _endColumn;
        private Stream _stream;
        private BinaryReaderEx _reader;
        private ColumnIndexHeader _header;
        private long _currentIndex;
        private string _searchVal = null;
        private bool _isDisposed = false;
        #endregion

        #region Constructors
        internal ColumnIndex(Session session, string description, Document document, long startColumn, long endColumn)
        {
            _session = session;
            _description = description;
            _document = document;
            _startColumn = startColumn;
            _endColumn = endColumn;
        }
        #endregion

        #region Internal Properties

        internal string Description
        {
            get
            {
                return _description;
            }
        }

        internal long ID
        {
            get
            {
                return _document.ID;
            }
        }

        internal long StartColumn
        {
            get
            {
                return _startColumn;
            }
        }

        internal long EndColumn
        {
            get
            {
                return _endColumn;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Must be called before any Move method, because readRecord depends on the header,
        /// encoding and value buffer set here. A stream that is already open is reused, but the
        /// reader is recreated each time.
        /// </summary>
        internal void Open()
        {
            // open the file if we haven't already
            if (_stream == null)
            {
                IRetrieval retrieval = Factory.GetRetrieval(_session);

                // get the document stream with privilege checks overridden
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<Meldanix.DocumentPrivilege>() { Meldanix.DocumentPrivilege.RetrieveNative, Meldanix.DocumentPrivilege.RetrieveFormatted }))
                {
                    // Only page 0 of the latest revision's default rendition is read, so the whole
                    // index is expected to live in that one page.
                    _stream = retrieval.GetStream(_document.DefaultRenditionOfLatestRevision.Pages[0]);
                }
            }

            // create a binary reader wrapper for the stream
            _reader = new BinaryReaderEx(_stream);
            _stream.Seek(0, SeekOrigin.Begin);

            // read header
            this.readHeader();

            // For UTF-16 files, KeyLength counts characters including one terminator, so the
            // buffer holds 2*KeyLength-2 bytes. For example, KeyLength 21 gives 40 bytes.
            if (_currentEncoding == Encoding.Unicode)
            {
                _valueBuffer = new byte[(2 * _header.KeyLength) - 2];
            }
            else
            {
                _valueBuffer = new byte[_header.KeyLength];
            }

            // validate index data length == file length
            long dataSize = _header.DataStartOffset + (_header.RecordCount * _header.RecordSize);
            // A size mismatch means the header does not describe the file, so every record offset
            // would be wrong; failing here prevents reading garbage records.
            if (_stream.Length != dataSize)
            {
                throw new System.InvalidOperationException("Column index file was a different size than expected.");
            }
        }

        /// <summary>
        /// Detects the format from the first two bytes. A UTF-16 byte order mark selects the binary
        /// 2.0.2 layout; anything else is read again from position 0 as UTF-8 text headers.
        /// </summary>
        private void readHeader()
        {
            // create the header
            _header = new ColumnIndexHeader();

            // these will always be in plain text format, check for encoding to determine version
            byte[] bufferEncoding = new byte[2]; // 0xFF 0xFE read as 65279 for binary versions
            _reader.ReadFully(bufferEncoding);
            if (bufferEncoding[0] == 0xFF && bufferEncoding[1] == 0xFE)
            {
                //using utf16 so this should be a binary version
                this._currentEncoding = Encoding.Unicode;
                // In the UTF-16 branch, a version string other than 2.0.2 leaves the header at its
                // default values.
                string version = readStringByteValue(32);
                if (STR_VERSION_2_0_2.Equals(version))
                {
                    // Fields are fixed-width text of 21 characters, which is 40 bytes in UTF-16.
                    long fieldSize = calculateNumberOfBytesToRead(21);
                    _header.ParentDocumentId = readIntByteValue(fieldSize);
                    _header.RecordSize = readIntByteValue(fieldSize);
                    _header.KeyLength = readIntByteValue(fieldSize);
                    _header.RecordCount = readIntByteValue(fieldSize);
                    // The 2.0.2 data starts at 254 rather than the 256 used by the UTF-8 versions,
                    // and Open's size check relies on this exact value.
                    _header.DataStartOffset = 254;
                    _header.Version = ColumnIndexVersion.Version202Binary;
                }
            }
            else
            {
                // reset stream
                _reader.BaseStream.Position = 0;
                // check version string
                this._currentEncoding = Encoding.UTF8;
                // An unknown version string leaves every header field at zero.
                string version = readStringByteValue(16);

                if (STR_VERSION_1_0_0.Equals(version))
                {
                    _header.KeyLength = _reader.ReadInt32();
                    _header.ParentDocumentId = _reader.ReadInt32();
                    _header.RecordCount = _reader.ReadInt32();
                    _header.RecordSize = _reader.ReadInt32();
                    _header.DataStartOffset = _reader.ReadInt32();
                    _header.Version = ColumnIndexVersion.Version100;
                    // Version 1.0.0 is fully parsed before being rejected, so the header values
                    // are filled in even though the version is refused.
                    throw new NotSupportedException("Column Indexing Version Not Supported: " + STR_VERSION_1_0_0);
                }
                else if (STR_VERSION_1_0_1.Equals(version))
                {
                    throw new NotSupportedException("Column Indexing Version Not Supported: " + STR_VERSION_1_0_1);
                }
                else if (STR_VERSION_1_11_77.Equals(version))
                {
                    // In 1.11.77 the numbers are stored as fixed-width text of 16 bytes each,
                    // trimmed and then parsed.
                    _header.ParentDocumentId = readIntByteValue(16);
                    _header.RecordSize = readIntByteValue(16);
                    _header.KeyLength = readIntByteValue(16);
                    _header.RecordCount = readIntByteValue(16);
                    _header.DataStartOffset = 256;
                    _header.Version = ColumnIndexVersion.Version11177Binary;
                }
                else if (STR_VERSION_2_0_0.Equals(version))
                {
                    _header.ParentDocumentId = readIntByteValue(19);
                    _header.RecordSize = readIntByteValue(19);
                    _header.KeyLength = readIntByteValue(19);
                    _header.RecordCount = readIntByteValue(19);
                    _header.DataStartOffset = 256;
                    _header.Version = ColumnIndexVersion.Version200Binary;
                }
                else if (STR_VERSION_2_0_1.Equals(version))
                {
                    _header.ParentDocumentId = readIntByteValue(21);
                    _header.RecordSize = readIntByteValue(21);
                    _header.KeyLength = readIntByteValue(21);
                    _header.RecordCount = readIntByteValue(21);
                    _header.DataStartOffset = 256;
                    _header.Version = ColumnIndexVersion.Version201Binary;
                }
            }
        }

        private long readIntByteValue(long numBytes)
        {
            byte[] buffer = new byte[numBytes];
            _reader.ReadFully(buffer);
            // Padding spaces, line breaks and NULs are stripped before parsing; any other
            // non-digit text throws a FormatException.
            return Convert.ToInt64(_currentEncoding.GetString(buffer).Trim(WHITESPACE_CHARS));
        }

        private string readStringByteValue(long numBytes)
        {
            byte[] buffer = new byte[numBytes];
            _reader.ReadFully(buffer);
            return _currentEncoding.GetString(buffer).Trim(WHITESPACE_CHARS);
        }

        private long calculateNumberOfBytesToRead(long numCharacters)
        {
            // Converts a character count into a UTF-16 byte count, leaving out one terminator
            // character. For example, 21 characters gives 40 bytes.
            return 2 * numCharacters - 2;
        }

        /// <summary>
        /// Moves the next should always be called after MoveFirst
        /// </summary>
        /// <returns></returns>
        internal ColumnIndexRecord MoveNext()
        {
            // Returns null when there is no current match or when the record at the next index
            // does not equal the search value; only a match moves _currentIndex down by one.
            ColumnIndexRecord record = null;

            // if we haven't found or read the first record then return null
            if (_currentIndex < 1)
            {
                return record;
            }

            // read previous record and see if it is the search value
            record = readRecord(_currentIndex - 1);

            // if this record is null then we are empty
            if (record == null)
            {
                return record;
            }

            // if record matches search value
            if (string.Compare(record.Value, _searchVal, System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                --_currentIndex;
            }
            else
            {
                record = null;
            }

            return record;
        }

        /// <summary>
        /// Move previous should always be called after MoveFirst
        /// </summary>
        /// <returns></returns>
        internal ColumnIndexRecord MovePrevious()
        {
            // Reads the record at _currentIndex + 1 and moves up only when that record matches, so
            // it walks toward higher indexes. When MoveFirst has found no match, _currentIndex is
            // -1, and this reads record 0 and compares it against a null search value.
            ColumnIndexRecord record;

            // read next record and see if it is the search value
            record = readRecord(_currentIndex + 1);

            // if this record is null then we are empty
            if (record == null)
            {
                return record;
            }

            // if record matches search value
            if (string.Compare(record.Value, _searchVal, System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                ++_currentIndex;
            }
            else
            {
                record = null;
            }

            return record;
        }

        internal void MoveFirst(string val)
        {
            // _searchVal keeps the trimmed value and is what later matches compare against; the
            // binary search uses the same trimmed copy.
            val = val.Trim(WHITESPACE_CHARS);
            _searchVal = val;

            // perform binary search for search term.
            long index = search(val, 0, _header.RecordCount - 1, 0);

            // if index is not equal to the number of records we have found the first value
            if (index != _header.RecordCount)
            {
                ColumnIndexRecord ci = null;

                // we must find the first match
                while (true)
                {
                    // Advances past the found record to the end of the equal run. _currentIndex
                    // ends one past the last match, so MoveNext first returns the last match and
                    // then the ones before it.
                    ci = readRecord(index);
                    if (ci != null && string.Compare(ci.Value, _searchVal, System.StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ++index;
                    }
                    else
                    {
                        break; // no more matches
                    }
                }

                _currentIndex = index;
            }
            else
            {
                // just choose an invalid index to force a miss on the MoveNext method.
                _currentIndex = -1;
                // Clearing the search value together with the -1 index makes MoveNext return null
                // immediately.
                _searchVal = null;
            }
        }

        /// <summary>
        /// Recursive binary search over the inclusive range [left, right]. It returns any matching
        /// index, not necessarily the first, or RecordCount on a miss. The branch directions assume
        /// the records are ordered descending under the ordinal ignore-case comparison.
        /// </summary>
        private long search(string val, long left, long right, long level)
        {
            ++level;
            if (level >= MAX_RECURSE_DEPTH)
            {
                // fail
                return _header.RecordCount;
            }

            // record to read is the center of the areas
            long recordNumber = (left + right) / 2;

            // read next record
            ColumnIndexRecord record = readRecord(recordNumber);
            // An unreadable record is null here, and is treated as a miss.
            if (record == null)
            {
                return _header.RecordCount;
            }
            long result = string.Compare(record.Value, val, System.StringComparison.OrdinalIgnoreCase);

            if (result == 0)
            {
                return recordNumber; // found it
            }
            else if (result < 0)
            {
                // record value is less than the requested value so the requested val must be to the right "more"
                if (left < recordNumber)
                {
                    return search(val, left, recordNumber - 1, level);
                }
            }
            else
            {
                // record value is greater than requested so it is to the left "less"
                if (recordNumber < right)
                {
                    return search(val, recordNumber + 1, right, level);
                }
            }

            return _header.RecordCount; // failed to find it
        }

        /// <summary>
        /// Records are fixed-size: Page, Line and Offset as Int32 values, followed by the key
        /// bytes. Any failure, including an out-of-range index, yields null instead of throwing.
        /// </summary>
        private ColumnIndexRecord readRecord(long index)
        {
            ColumnIndexRecord ci = null;
            try
            {
                // seek to index location
                long filepos = _header.DataStartOffset + (index * _header.RecordSize);
                _stream.Seek(filepos, SeekOrigin.Begin);

                // create column index record
                ci = new ColumnIndexRecord();
                ci.Page = _reader.ReadInt32();
                ci.Line = _reader.ReadInt32();
                ci.Offset = _reader.ReadInt32();

                if (_header.Version == ColumnIndexVersion.Version100)
                {
                    // starts at 1 in version 100
                    ci.Offset = ci.Offset - 1;
                }

                // read bytes into byte buffer
                _reader.ReadFully(_valueBuffer);

                // convert to string
                ci.Value = _currentEncoding.GetString(_valueBuffer).Trim(WHITESPACE_CHARS);
            }
            catch
            {
                ci = null;
            }

            return ci;
        }

        /// <summary>
        /// Finds the index documents of document type 76 whose keyword type 19 equals documentID,
        /// and builds one unopened ColumnIndex from each. Security checks are suspended only for
        /// the duration of the query.
        /// </summary>
        internal static ColumnIndexList GetColumnIndices(Session session, long documentID)
        {
            const int BATCH_FIELD_ID = 19;
            const int START_COLUMN_FIELD_ID = 20;
            const int END_COLUMN_FIELD_ID = 21;
            const int NAME_FIELD_ID = 1;

            ColumnIndexList list = new ColumnIndexList();

            // find any column index documents with the batch equal to the specified document ID
            // bypass security checks
            using (session.Security.OverrideKeywordSecurityChecks())
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                // create a query for Column Index documents in the session
                // add batch keyword
                DocumentQuery query = new DocumentQuery(session);
                // Keeps the lookup from consuming query allowances or appearing in the user's
                // query history.
                query.ConsumeQuery = false;
                query.AddToHistory = false;
                query.AddDocumentType(76);

                Keyword key = KeywordType.GetKeywordTypes(session.DataSourceName).Find(BATCH_FIELD_ID).CreateKeyword(session);
                key.SetValue(Convert.ToDecimal(documentID));

                query.AddKeyword(key);

                // execute it and do something with the results
                using (DocumentResults results = query.Execute())
                {
                    Meldanix.Common.Core.Keywords.KeywordTypeList types = new Meldanix.Common.Core.Keywords.KeywordTypeList();
                    types.Add(KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.StartColumn));
                    types.Add(KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.EndColumn));
                    types.Add(KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.Name));

                    foreach (Document doc in results)
                    {
                        // get start column
                        decimal startDec = 0;
                        decimal endDec = 0;
                        string name = string.Empty;

                        foreach (Keyword keyword in doc.GetKeywordsOfType(types))
                        {
                            // check keyword type
                            if (keyword.KeywordType.ID == START_COLUMN_FIELD_ID)
                            {
                                startDec = keyword.GetValue<decimal>();
                            }
                            else if (keyword.KeywordType.ID == END_COLUMN_FIELD_ID)
                            {
                                endDec = keyword.GetValue<decimal>();
                            }
                            else if (keyword.KeywordType.ID == NAME_FIELD_ID)
                            {
                                name = keyword.GetValue<string>(KeywordEncryption.Clear);
                            }
                        }
                        // create column index and add to list
                        ColumnIndex ci = new ColumnIndex(
                            session,
                            name,
                            doc,
                            Convert.ToInt64(startDec),
                            Convert.ToInt64(endDec));

                        list.Add(ci);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the first index whose name matches the description, compared ordinally and
        /// ignoring case, or null if none match. startColumn and endColumn are not used in the
        /// match, and indexes that are not returned are left undisposed.
        /// </summary>
        internal static ColumnIndex GetColumnIndex(Session session, string description, long docHandle, long startColumn, long endColumn)
        {
            ColumnIndex retVal = null;

            foreach (ColumnIndex ci in GetColumnIndices(session, docHandle))
            {
                // if description matches
                if (string.Compare(ci._description, description, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    retVal = ci;
                    break;
                }
            }

            return retVal;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Cleans up everything; in this case all of the streaming objects;
        /// stream, reader
        /// </summary>
        public void Dispose()
        {
            // pass to the protected dispose method
            this.Dispose(true);
        }

        /// <summary>
        /// This method is used by our dispose method to clean up resources.
        /// </summary>
        /// <param name="disposing">Tells us whether this is being called
        /// from the dispose method.</param>
        protected virtual void Dispose(bool disposing)
        {
            // make sure it hasn't been disposed already
            if (!_isDisposed)
            {
                // we only want to clean up managed resources
                // when using the dispose method.
                
                if (disposing)
                {
                    // use the reader dispose to close the contained
                    // stream and release all resources
                    if (_reader != null)
                    {
                        // The reader is assumed to close the stream with it. If Open was never
                        // called, only the flag is set.
                        _reader.Dispose();
                    }
                    // set our disposed flag so that we don't do this again.
                    _isDisposed = true;
                }
            }
        }
        #endregion
    }

    internal class ColumnIndexList : List<ColumnIndex>
    {
    }

    internal class ColumnIndexRecord : IColumnIndexRecord
    {

        public long Line
        {
            get;
            set;
        }

        public long Page
        {
            get;
            set;
        }

        public long Offset
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }
	}

    internal class ColumnIndexHeader
    {
	    internal long ParentDocumentId;
        internal long RecordSize;
        internal long KeyLength;
        internal long RecordCount;
        internal long DataStartOffset;
        internal ColumnIndexVersion Version;
    }
}

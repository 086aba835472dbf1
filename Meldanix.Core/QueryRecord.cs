using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    ///      QueryRecord class.
    /// </summary>
    public class QueryRecord : DynamicDataObject, IQueryRecord
    {
        /// <summary>
        /// Record identifiers; negative values mark records that do not come from a stored
        /// single-instance row.
        /// </summary>
        internal enum RecordType : long
        {
            NewRecord = -2,
            Standard = -1,
            SIKG = 0
        }
        private KeywordRecordType _group;
        /// <summary>
        /// Stays NewRecord unless Load reads a "recordnum" column, which only happens for
        /// single-instance keyword groups.
        /// </summary>
        private long _recordID = (long)RecordType.NewRecord;
        private DateTime _itemdate;
        private KeywordRecord _keyRecord;
        private Session _session;
        private KeywordRelation _relation;
        private KeywordOperator _operator;
        private KeyQueryType _queryType;
        private List<QueryKeyword> _queryKeywords = new List<QueryKeyword>();

        /// <summary>
        ///      QueryRecord class.
        /// </summary>
        /// <param name="session">The connection from which to read the data.</param>
        /// <param name="group"></param>
        /// <param name="queryType"></param>
        public QueryRecord(Session session, KeywordRecordType group, KeyQueryType queryType)
        {
            // Group is checked before session, so a call with both null reports the group
            // argument.
            Guard.VerifyArgumentNotNull(@group, "group");
            Guard.VerifyArgumentNotNull(session, "session");

            _group = @group;
            _session = session;
            // The keyword record is built from the group, so the group must be set first.
            _keyRecord = _group.CreateKeywordRecord(_session);
            _queryType = queryType;
        }

        /// <summary>
        ///      QueryRecord class.
        /// </summary>
        /// <param name="session">The connection from which to read the data.</param>
        /// <param name="group"></param>
        public QueryRecord(Session session, KeywordRecordType group)
            : this(session, group, KeyQueryType.DocumentQuery)
        {
        }

        /// <summary>
        ///      QueryRecord class.
        /// </summary>
        /// <param name="session">The connection from which to read the data.</param>
        /// <param name="id"></param>
        /// <param name="queryType"></param>
        public QueryRecord(Session session, long id, KeyQueryType queryType)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            _session = session;
            // Lookup is scoped to the session's data source; an id unknown there is rejected
            // rather than left as a null group.
            _group = KeywordRecordType.GetKeywordRecordTypes(_session.DataSourceName).Find(id);
            if (_group == null)
                throw new ArgumentException("Invalid keyword group ID specified", "group");

            _keyRecord = _group.CreateKeywordRecord(_session);
            _queryType = queryType;
        }

        /// <summary>
        ///      QueryRecord class.
        /// </summary>
        /// <param name="session">The connection from which to read the data.</param>
        /// <param name="id"></param>
        public QueryRecord(Session session, long id)
            : this(session, id, KeyQueryType.DocumentQuery)
        {
        }

        /// <summary>
        ///      QueryRecord class.
        /// </summary>
        /// <param name="session">The connection from which to read the data.</param>
        /// <param name="name"></param>
        /// <param name="queryType"></param>
        public QueryRecord(Session session, string name, KeyQueryType queryType)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            _session = session;
            // Name lookup is scoped to the session's data source; an unknown name throws, so
            // _group is never null after construction.
            _group = KeywordRecordType.GetKeywordRecordTypes(_session.DataSourceName).Find(name);
            if (_group == null)
                throw new ArgumentException("Invalid keyword group name specified", "group");

            _keyRecord = _group.CreateKeywordRecord(_session);
            _queryType = queryType;
        }

        /// <summary>
        ///      QueryRecord class.
        /// </summary>
        /// <param name="session">The connection from which to read the data.</param>
        /// <param name="name"></param>
        public QueryRecord(Session session, string name)
            : this(session, name, KeyQueryType.DocumentQuery)
        {
        }

        /// <summary>
        ///      QueryRecord class.
        /// </summary>
        /// <param name="session">The connection from which to read the data.</param>
        /// <param name="id"></param>
        /// <param name="queryType"></param>
        /// <param name="keywordRelation"></param>
        public QueryRecord(Session session, long id, KeyQueryType queryType, KeywordRelation keywordRelation)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            _session = session;
            _group = KeywordRecordType.GetKeywordRecordTypes(_session.DataSourceName).Find(id);
            if (_group == null)
                throw new ArgumentException("Invalid keyword group ID specified", "group");

            _keyRecord = _group.CreateKeywordRecord(_session);
            _queryType = queryType;
            // Only this constructor sets the relation; the others leave it at the enum default
            // until the internal setter is used.
            _relation = keywordRelation;
        }

        /// <summary>
        /// Gets the current session.
        /// </summary>
        internal Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Creates a query keyword record for the specified keyword record type and query type.
        /// </summary>
        /// <param name="session">The session to use for the record.</param>
        /// <param name="keyType">The keyword record type.</param>
        /// <param name="queryType">The query type.</param>
        /// <returns>The new query keyword record.</returns>
        public static QueryRecord CreateQueryKeywordRecord(Session session, KeywordRecordType keyType, KeyQueryType queryType)
        {
            return new QueryRecord(session, keyType, queryType);
        }

        /// <summary>
        ///      Gets KeywordRecordType class.
        /// </summary>
        public KeywordRecordType KeywordGroup
        {
            get { return _group; }
        }

        /// <summary>
        ///      Gets KeywordRecord class.
        /// </summary>
        public KeywordRecord KeywordRecord
        {
            get { return _keyRecord; }
        }

        /// <summary>
        ///      Gets/Sets KeywordLogicalOperator class.
        /// </summary>
        public KeywordRelation Relation
        {
            get
            {
                return _relation;
            }
            internal set
            {
                _relation = value;
            }
        }

        internal KeywordOperator Operator
        {
            get
            {
                return _operator;
            }
            set
            {
                _operator = value;
            }
        }

        internal KeyQueryType QueryType
        {
            get
            {
                return _queryType;
            }
        }

        /// <summary>
        ///      Adds a keyword to the keyword record collection.
        /// </summary>
        /// <param name="key">The keyword.</param>
        /// <returns>A boolean indicating the success of the operation.</returns>
        public bool AddKeyword(QueryKeyword key)
        {
            // The result of addQueryKeyword is ignored, so this overload returns true even when a
            // blank keyword was dropped.
            this.addQueryKeyword(key);
            return true;
        }

        /// <summary>
        ///      Adds a keyword to the keyword record collection.
        /// </summary>
        /// <param name="key">The keyword.</param>
        /// <returns>A boolean indicating the success of the operation.</returns>
        public bool AddKeyword(Keyword key)
        {
            // Defaults to an equals comparison joined with AND.
            return this.AddKeyword(key, KeywordOperator.OnBaseEquals, KeywordRelation.AND);
        }

        /// <summary>
        ///      Adds a keyword to the keyword record collection.
        /// </summary>
        /// <param name="key">The keyword.</param>
        /// <param name="op">The keyword operator.</param>
        /// <param name="relation">The keyword relation.</param>
        /// <returns>A boolean indicating the success of the operation.</returns>
        public bool AddKeyword(Keyword key, KeywordOperator op, KeywordRelation relation)
        {
            return this.addKeywordRelation(key, op, relation);
        }

        /// <summary>
        ///      Adds a keyword to the keyword record collection.
        /// </summary>
        /// <param name="id">The keyword type ID.</param>
        /// <param name="value">The value.</param>
        /// <returns>A boolean indicating the success of the operation.</returns>
        public bool AddKeyword<T>(long id, T value)
        {
            // A currency format of 0 means none is applied, since only values above 0 are looked
            // up.
            return this.AddKeyword(id, value, KeywordOperator.OnBaseEquals, KeywordRelation.AND, 0);
        }

        /// <summary>
        ///      Adds a keyword to the keyword record collection.
        /// </summary>
        /// <param name="id">The keyword type ID.</param>
        /// <param name="value">The value.</param>
        /// <param name="op">The keyword operator.</param>
        /// <param name="relation">The keyword relation.</param>
        /// <returns>A boolean indicating the success of the operation.</returns>
        public bool AddKeyword<T>(long id, T value, KeywordOperator op, KeywordRelation relation)
        {
            return this.AddKeyword(id, value, op, relation, 0);
        }

        /// <summary>
        ///      Adds a keyword to the keyword record collection.
        /// </summary>
        /// <param name="id">The keyword type ID.</param>
        /// <param name="value">The value.</param>
        /// <param name="op">The keyword operator.</param>
        /// <param name="relation">The keyword relation.</param>
        /// <param name="currencyFormat">The currency format ID.</param>
        /// <returns>A boolean indicating the success of the operation.</returns>
        public bool AddKeyword<T>(long id, T value, KeywordOperator op, KeywordRelation relation, long currencyFormat)
        {
            // The type is resolved against the session's data source, and an unknown id throws
            // before any keyword is built.
            KeywordType k = KeywordType.GetKeywordTypes(_session.DataSourceName).Find(id);
            if (k == null)
            {
                throw new ArgumentException(string.Format("Invalid keyword type ID ({0}) specified", id), "id");
            }

            return this.addKeywordRelation<T>(k, value, op, relation, currencyFormat);
        }

        /// <summary>
        ///      Adds a keyword to the keyword record collection.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <returns>A boolean indicating the success of the operation.</returns>
        public bool AddKeyword<T>(string name, T value)
        {
            return this.AddKeyword(name, value, KeywordOperator.OnBaseEquals, KeywordRelation.AND, 0);
        }

        /// <summary>
        ///      Adds a keyword to the keyword record collection.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <param name="op">The keyword operator.</param>
        /// <param name="relation">The keyword relation.</param>
        /// <returns>A boolean indicating the success of the operation.</returns>
        public bool AddKeyword<T>(string name, T value, KeywordOperator op, KeywordRelation relation)
        {
            return this.AddKeyword(name, value, op, relation, 0);
        }

        /// <summary>
        ///      Adds a keyword to the keyword record collection.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <param name="op">The keyword operator.</param>
        /// <param name="relation">The keyword relation.</param>
        /// <param name="currencyFormat">The currency format ID.</param>
        /// <returns>A boolean indicating the success of the operation.</returns>
        public bool AddKeyword<T>(string name, T value, KeywordOperator op, KeywordRelation relation, long currencyFormat)
        {
            KeywordType k = KeywordType.GetKeywordTypes(_session.DataSourceName).Find(name);
            if (k == null)
            {
                // The parameter name reported is "id" even though the caller passed a name.
                throw new ArgumentException(string.Format("Invalid keyword type name ({0}) specified", name), "id");
            }

            return this.addKeywordRelation<T>(k, value, op, relation, currencyFormat);
        }

        private bool addKeywordRelation<T>(KeywordType keyType, T value, KeywordOperator op, KeywordRelation relation, long currencyFormat)
        {
            // Only keyword types belonging to this record's group may be added; any other type
            // throws instead of producing a condition on a column the group's table lacks.
            if (_group.KeywordTypes.Find(keyType.ID) == null)
            {
                throw new ArgumentException("Specified keyword type is not part of the keyword group for this record");
            }

            Keyword k = keyType.CreateKeyword(_session);
            // The value is set before the currency format so that a blank value is caught later by
            // addQueryKeyword and the keyword is dropped.
            k.SetValue<T>(value);
            // Zero or a negative id leaves the keyword's own currency format in place.
            if (currencyFormat > 0)
            {
                k.CurrencyFormat = (Meldanix.Common.Core.CurrencyFormat)this.Session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormat);
            }

            return this.addKeywordRelation(k, op, relation);
        }

        private bool addKeywordRelation(Keyword keyword, KeywordOperator op, KeywordRelation relation)
        {
            return this.addQueryKeyword(new QueryKeyword(this.Session, keyword, op, relation, _queryType));
        }

        private bool addQueryKeyword(QueryKeyword kr)
        {
            // This Function is meant to be internal only.  Do not expose it as a public function!
            if (kr.QueryType != _queryType)
                throw new ArgumentException(string.Format("QueryKeyword of queryType '{0}' being added to QueryRecord of queryType '{1}'", kr.QueryType.ToString(), _queryType.ToString()));

            // IS NULL cannot be expressed inside a grouped record, so it is rejected here rather
            // than producing a clause that cannot be built.
            if (kr.Operator == KeywordOperator.OnBaseIsNull)
            {
                throw new ArgumentException("The keyword operator IS NULL is not supported inside of QueryRecords.");
            }

            // A blank keyword adds no condition; false tells the caller nothing was added.
            if (kr.Keyword.IsBlank)
                return false;

            // Find whether there's already keywords of this exact type..
            QueryKeyword foundKR = null;
            // Conditions on the same keyword type are kept next to each other, and a new one goes
            // right after the last of its run. Example: with types [A, A, B], adding A gives [A,
            // A, A, B], and adding C gives [A, A, B, C]. The loop stops at the first other type
            // after a run, so only the first run of a type is extended.
            foreach (QueryKeyword keyRecord in _queryKeywords)
            {
                if (keyRecord.Keyword.KeywordType.ID == kr.Keyword.KeywordType.ID)
                {
                    foundKR = keyRecord;
                }
                else if (foundKR != null)
                {
                    break;
                }
            }
            if (foundKR == null)
            {
                _queryKeywords.Add(kr);
            }
            else
            {
                // IndexOf compares by reference, so this finds the exact entry kept by the loop.
                int position = _queryKeywords.IndexOf(foundKR);
                _queryKeywords.Insert(position + 1, kr);
            }
            return true;
        }

        /// <summary>
        /// The live list is returned, so callers that change it skip the query-type, IS NULL and
        /// grouping checks done in addQueryKeyword.
        /// </summary>
        public List<QueryKeyword> Keywords
        {
            get { return _queryKeywords; }
        }

        #region IDataObject Members

        /// <summary>
        ///      Gets the TableDefinition for this KeywordRecord Object.
        /// </summary>
        public override TableDefinition TableDefinition
        {
            get
            {
                // Any query type other than folder or document has no table definition, and the
                // column lookups in Load depend on it.
                switch (_queryType)
                {
                    case KeyQueryType.FolderQuery:
                        return this._group.GetFolderKeywordRecordTableDefinition();

                    case KeyQueryType.DocumentQuery:
                        return this._group.GetDocumentKeywordRecordTableDefinition();
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        ///      Gets the instance Id for this QueryKeyword Object.
        /// </summary>
        public long InstanceID
        {
            get { return _group.ID; }
        }

        /// <summary>
        ///      Gets the itemdata for this QueryKeyword Object.
        /// </summary>
        public DateTime? ItemDate
        {
            get
            {
                // DateTime.MinValue stands for "no date", because the field is never set unless
                // the group includes dates.
                if (this._itemdate.Equals(DateTime.MinValue))
                    return null;
                else
                    return this._itemdate;
            }
        }

        /// <summary>
        ///      Loads this QueryKeyword Object.
        /// </summary>
        /// <param name="loader">The connection from which to read the data.</param>
        public override void Load(IDataObjectLoader loader)
        {
            // A record created without a group gets it from the loader's Tag; Guard throws if the
            // Tag is not a KeywordRecordType.
            if (_group == null)
            {
                KeywordRecordType krt = loader.Tag as KeywordRecordType;
                Meldanix.Common.Guard.VerifyArgumentNotNull(krt, "Keyword Record type not present on loading context.");
                _group = krt;
            }

            if (_group.IncludeDate)
            {
                DatabaseColumn c = DatabaseColumn.Create("itemdate", this.TableDefinition);
                this._itemdate = Convert.ToDateTime(loader.GetValue(c));
            }
            // Every keyword type in the group is read from the row, so the row must contain a
            // column for each one.
            foreach (KeywordType kt in _group.KeywordTypes)
            {
                IKeywordValue keywordValue;
                Keyword k;

                keywordValue = kt.CreateKeywordValue(_session);
                k = kt.CreateKeyword(_session, keywordValue);

                switch (kt.DataType)
                {
                    case KeywordDataType.Currency:
                    {
                        // Currency values are read as they are stored, while the other branches
                        // pass the value through DecryptIfNecessary. The format id comes from the
                        // matching "cf" column.
                        keywordValue.RawValue = loader.GetValue(DatabaseColumn.Create("kg" + kt.ID.ToString(), TableDefinition));
                        long format = Convert.ToInt64(loader.GetValue(DatabaseColumn.Create("cf" + kt.ID.ToString(), TableDefinition)));
                        // A stored format of 0 or less means none, and the keyword keeps its
                        // default.
                        if (format > 0)
                        {
                            ICurrencyFormat curFormat = Session.CurrencyFormatProvider.GetCurrencyFormatByID(format);
                            k.TrySetCurrencyFormat(curFormat);
                        }
                        break;
                    }
                    case KeywordDataType.AlphaNumericCaseSensitive:
                    // Case-sensitive alphanumeric values are stored in "kgcs" columns instead of
                    // "kg".
                    case KeywordDataType.AlphaNumericCaseSensitiveSingleTable:
                    {
                        keywordValue.RawValue = Meldanix.Common.Core.EncryptedKeywordUtility.DecryptIfNecessary(loader.GetValue(DatabaseColumn.Create("kgcs" + kt.ID.ToString(), TableDefinition)), kt);
                        break;
                    }
                    default:
                    {
                        object rawObject = Meldanix.Common.Core.EncryptedKeywordUtility.DecryptIfNecessary(loader.GetValue(DatabaseColumn.Create("kg" + kt.ID.ToString(), TableDefinition)), kt);
                        keywordValue.RawValue = rawObject;

                        // When the group does not allow nulls, an empty date is stored as a
                        // placeholder time, and that placeholder is turned back into a blank
                        // keyword. SmartCombo values are cast to DateTime here as well.
                        if (!_group.AllowNulls)
                        {
                            if (kt.DataType == KeywordDataType.Date || kt.DataType == KeywordDataType.SmartCombo)
                            {
                                if (rawObject != null && BelviZaEmptyTime.IsBelviZaNull((DateTime)rawObject))
                                {
                                    k.SetBlank();
                                }
                            }
                        }

                        break;
                    }

                }

                // Loaded values match the database, so they are marked as neither new nor changed.
                k.IsNew = false;
                k.IsDirty = false;

                switch (_group.Type)
                {
                    case KeywordStorageType.MultiInstanceKeyGroup:
                    case KeywordStorageType.SingleInstanceKeyGroup:
                    {
                        // Single and multi-instance groups hold one keyword per type, so
                        // SetKeyword is used. Cross-tabled multi-value fields add each value as a
                        // further entry.
                        _keyRecord.SetKeyword(k);
                        break;
                    }
                    case KeywordStorageType.CrossTabledMultiValueField:
                    {
                        _keyRecord.AddKeyword(k);
                        break;
                    }
                    default:
                        // A storage type not listed here has no loading rule and stops the load.
                        throw new InvalidOperationException();
                }
            }
            // Only single-instance groups keep a record number in the row.
            if (_group.Type == KeywordStorageType.SingleInstanceKeyGroup)
            {
                DatabaseColumn c = DatabaseColumn.Create("recordnum", TableDefinition);
                _recordID = Convert.ToInt64(loader.GetValue(c));
            }
        } //	Load()
        #endregion
    }
}

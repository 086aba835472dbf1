/*
 * Represents one row of a keyset as a list of typed values, one per keyword type of the keyset and
 * kept in the keyset's keyword type order. Assigning the keyset through the constructor builds a
 * blank value list. Load fills that list from a database row by matching the "keysetnum" column
 * and columns named "ks" plus a keyword type ID. SetKeysetValuesFromKeywords (new rows only) and
 * UpdateKeysetValuesFromKeywords (existing rows only) rebuild the list from keywords; both need
 * the keyset and the session set first. Equality compares the values by keyword type ID, and the
 * interface members hand out wrappers or freshly created keywords.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.DynamicQuery;
using Meldanix.Keywords;
using Meldanix.Common.Core.Keywords;
using Meldanix.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    #region KeysetData

    /// <summary>
    /// A row object whose values list always mirrors its keyset's keyword types by position;
    /// explicit interface members forward to the typed public members.
    /// </summary>
    public class KeysetData : DynamicDataObject, ICoreSessionState, IKeywordContainer, IKeysetData
    {
        #region Private data members

        private Keyset _keyset;
        /// <summary>
        /// Positional list aligned with _keyset.KeywordTypes; it is replaced as a whole by the
        /// Keyset setter and by the KeysetValues setter, never rebuilt in place.
        /// </summary>
        private KeysetValueList _keysetValues;
        /// <summary>
        /// Only KeysetTable or ExternalTable can be stored here, through the StoreType setter.
        /// </summary>
        private Keyset.StoreDataType _storeType;
        /// <summary>
        /// Row number of this instance; zero until set by the ID constructor, the internal ID
        /// setter or Load reading the keysetnum column.
        /// </summary>
        private Int64 _instanceID;
        /// <summary>
        /// Passed to every KeysetValue this class creates and used to resolve the primary keyword
        /// type, so it must be present before values are built from keywords.
        /// </summary>
        private Session _session;

        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Not intended to be used externally.  The default constructor is required for use of XmlSerializer.
        /// </remarks>
        [Obsolete("Do not use.", true)]
        public KeysetData() : base() { }

        /// <summary>
        /// Set the session and keyset
        /// </summary>
        /// <param name="session">A Session object</param>
        /// <param name="keyset">A Keyset object</param>
        public KeysetData( Session session, Keyset keyset )
        {
            // The session is stored before Keyset is assigned because the Keyset setter hands
            // _session to each new KeysetValue; in the reverse order every value would get the
            // field's previous value, null.
            _session = session;
            Keyset = keyset;
        }

        /// <summary>
        /// Sets the session, keyset and the keyset ID
        /// </summary>
        /// <param name="session">A Session object</param>
        /// <param name="keyset">A Keyset object</param>
        /// <param name="ID">ID</param>
        public KeysetData( Session session, Keyset keyset, long ID )
            : this( session, keyset )
        {
            // An ID of zero or less is rejected here, although the internal ID setter and Load
            // accept any value.
            Guard.VerifyArgumentGreaterThanZero( ID, "ID" );
            this.ID = ID;
        }

        /// <summary>
        /// The ID for the instance of this Keyset
        /// </summary>
        public Int64 ID
        {
            get
            {
                return _instanceID;
            }
            internal set
            {
                _instanceID = value;
            }
        }

        /// <summary>
        /// The Keyset primary value
        /// </summary>
        public KeysetValue PrimaryValue
        {
            get
            {
                // Returns the first entry of the list, which follows the keyset's keyword type
                // order; CreateKeysetValuesFromKeywords uses this entry's keyword type as the
                // primary type during updates.
                return _keysetValues[0];
            }
        }

        IKeysetValue IKeysetData.PrimaryValue
        {
            get { return PrimaryValue; }
        }

        /// <summary>
        /// A KeysetValueList containing values for this Keyset.  KeysetValues are
        /// type safe KeywordValues.
        /// </summary>
        public KeysetValueList KeysetValues
        {
            get
            {
                return _keysetValues;
            }
            internal set
            {
                // A replacement list can only be checked against an existing one, which exists
                // once a keyset has been assigned.
                if (_keyset == null)
                {
                    throw new InvalidOperationException("Keyset not set.");
                }

                // enforce the following rules
                // 1) if the KeywordValue List passed in does not contain the same
                // number of KeywordValues as the owning keyset KeywordTypes list,
                // throw an exception
                // 2) each corresponding keyword value must have the same keyword type.

                if (value.Count != _keysetValues.Count)
                {
                    throw new InvalidOperationException("The keyword collection does not have the appropriate number of keywords.");
                }

                // Types are compared position by position: with current types [12, 40], the list
                // [12, 40] is accepted but [40, 12] throws, even though it holds the same types.
                for (int i = 0; i < value.Count; i++)
                {
                    if ( _keysetValues[i].KeywordType.ID != value[i].KeywordType.ID )
                    {
                        throw new InvalidOperationException("Keyword types do not match. Member key type ID #" + _keysetValues[i].KeywordType.ID +
                                                                                        ", new key type ID #(" + value[i].KeywordType.ID + ")");
                    }
                }

                // The caller's list object itself becomes this row's list, so later changes made
                // through that reference show up here.
                _keysetValues = value;
            }
        }

        ICoreObjectList<IKeysetValue> IKeysetData.KeysetValues
        {
            // A new wrapper list is created on every read of this property.
            get { return new CoreObjectList<IKeysetValue>( this.KeysetValues ); }
        }

        /// <summary>
        /// A Keyset object
        /// </summary>
        /// <remarks>
        /// This is set by the KeysetResults.MoveNext
        /// </remarks>
        public Keyset Keyset
        {
            get
            {
                return _keyset;
            }
            private set
            {
                // Assigning a keyset discards any earlier values and builds one blank value per
                // keyword type of the new keyset.
                _keysetValues = new KeysetValueList();
                _keyset = value;

                foreach (KeywordType kt in _keyset.KeywordTypes)
                {
                    KeysetValue val = new KeysetValue(_session, kt);
                    // Flags are cleared so that a freshly built row reports false from IsDirty,
                    // which reads only these per-value flags.
                    val.IsDirty = false;
                    val.IsNew = false;
                    _keysetValues.Add(val);
                }
            }
        }

        IKeyset IKeysetData.Keyset
        {
            get
            {
                return this.Keyset;
            }
        }

        internal Keyset.StoreDataType StoreType
        {
            get
            {
                return _storeType;
            }
            set
            {
                // Any other storage option throws, leaving the previous value in place.
                if ((value == Keyset.StoreDataType.KeysetTable) || (value == Keyset.StoreDataType.ExternalTable))
                {
                    _storeType = value;
                }
                else
                {
                    throw new InvalidOperationException("Invalid storage option specified: " + value.ToString());
                }
            }
        }

        public override void Load(IDataObjectLoader loader)
        {
            // If the loader's Tag carries a Keyset, the value list is rebuilt for it; otherwise
            // the values already built by the constructor are filled.
            Keyset meta = loader.Tag as Keyset;
            if (meta != null)
            {
                Keyset = meta;
            }

            // Without values there is nothing to match columns against; for example, a keyset with
            // no keyword types always throws here.
            if ((this._keysetValues == null) || (this._keysetValues.Count == 0))
            {
                throw new ArgumentException("Keyset values must be set for values to be loaded correctly");
            }

            // The Keyset is assumed to set before values.  What would be used for types?
            foreach (DatabaseColumn columnName in loader.Fields)
            {
                // The name is checked case-insensitively first, and the column is then compared
                // with this table's own keysetnum column; a keysetnum field that fails the second
                // check sets no ID, and continue keeps it out of value matching.
                if (String.Equals("keysetnum", columnName.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    DatabaseColumn keysetNumCol = DatabaseColumn.Create("keysetnum", TableDefinition);
                    if (columnName.Equals(keysetNumCol))
                    {
                        _instanceID = Convert.ToInt64(loader.GetValue(keysetNumCol));
                    }
                    continue;
                }

                foreach (KeysetValue kval in _keysetValues)
                {
                    // The column for a value is "ks" followed by its keyword type ID, so type 105
                    // reads column "ks105"; the inner loop stops at the first match.
                    DatabaseColumn col = DatabaseColumn.Create("ks" + kval.KeywordType.ID, TableDefinition);
                    if (columnName.Equals(col))
                    {
                        object value = loader.GetValue(col);

                        if (kval.IsEncrypted)
                        {
                            // Encrypted keyword values are decrypted before being normalized, so
                            // the stored value is the readable form.
                            value = Meldanix.Common.Core.EncryptedKeywordUtility.DecryptIfNecessary(value, kval.KeywordType);
                        }

                        // Convert.ToString turns null or DBNull into an empty string, and TrimEnd
                        // drops trailing whitespace, so "ABC   " is stored as "ABC".
                        kval.TrySetNormalizedString(Convert.ToString(value).TrimEnd());
                        // Each value receives _instanceID as it stands when its column is reached,
                        // so it gets this row's number only if keysetnum appears earlier in
                        // loader.Fields.
                        kval.KeysetInstanceID = _instanceID;

                        break;
                    }
                }
            }
        }

        public override bool IsDirty
        {
            get
            {
                // The row counts as dirty as soon as any single value is dirty, and as clean when
                // all are clean.
                foreach (KeysetValue val in _keysetValues)
                {
                    if (val.IsDirty)
                        return true;
                }
                return false;
            }
            set
            {
                // Assigning stores only the base flag; the getter above reports from the values'
                // flags alone.
                base.IsDirty = value;
            }
        }

        /// <summary>
        /// Sets the KeysetValues for this instance only applying if the instance is new, from a KeywordList object
        /// </summary>
        /// <param name="keywords">A KeywordList object</param>
        /// <returns>True if the KeysetValues were set, false if not</returns>
        public bool SetKeysetValuesFromKeywords( KeywordList keywords )
        {
            // Keywords, keyset and session are all required; the session is needed to resolve the
            // primary keyword type.
            Guard.VerifyArgumentNotNull( keywords, "keywords" );

            if ( _keyset == null )
            {
                throw new InvalidOperationException( "Keyset not set." );
            }
            if ( _session == null )
            {
                throw new InvalidOperationException( "Session not set." );
            }
            // A view-based keyset is not an error: the attempt is logged and false is returned
            // without changing any value.
            if ( _keyset.DatabaseViewBased )
            {
                ErrorViewerWriter.WriteMessage( "Cannot set values on database view based keyset. Keyset ID: {0}", _keyset.ID );
                return false;
            }

            bool result = false;
            // Only new rows are filled here; for an existing row, or when the keywords do not hold
            // exactly one primary keyword, the method returns false.
            if ( IsNew )
            {
                KeysetValueList keysetValueList = CreateKeysetValuesFromKeywords( keywords,false );
                if ( keysetValueList != null )
                {
                    // Assignment goes through the KeysetValues setter, whose count and type checks
                    // pass because the list was built from the same keyset's types in the same
                    // order.
                    KeysetValues = keysetValueList;
                    result = true;
                }
            }

            return result;
        }

        bool IKeysetData.SetKeysetValuesFromKeywords( IEnumerable<IKeyword> keywords )
        {
            // The interface version copies the sequence into a KeywordList and uses the same path.
            return this.SetKeysetValuesFromKeywords( new KeywordList( keywords ) );
        }

        /// <summary>
        /// Sets the KeysetValues for this instance from a KeywordList object
        /// </summary>
        /// <param name="keywords">A KeywordList object</param>
        /// <returns>True if the KeysetValues were set, false if not</returns>
        public bool UpdateKeysetValuesFromKeywords(KeywordList keywords)
        {
            Guard.VerifyArgumentNotNull(keywords, "keywords");

            if (_keyset == null)
            {
                throw new InvalidOperationException("Keyset not set.");
            }
            if (_session == null)
            {
                throw new InvalidOperationException("Session not set.");
            }
            if (_keyset.DatabaseViewBased)
            {
                ErrorViewerWriter.WriteMessage("Cannot update values on database view based keyset. Keyset ID: {0}", _keyset.ID);
                return false;
            }

            bool result = false;
            // Only rows that are not new are updated; new rows must use
            // SetKeysetValuesFromKeywords instead.
            if (!IsNew)
            {
                // With isUpdate true, the current primary value and the values of types absent
                // from keywords are kept.
                KeysetValueList keysetValueList = CreateKeysetValuesFromKeywords(keywords,true);
                if (keysetValueList != null)
                {
                    KeysetValues = keysetValueList;
                    result = true;
                }
            }

            return result;
        }

        private KeysetValueList CreateKeysetValuesFromKeywords(KeywordList keywords, Boolean isUpdate)
        {
            KeysetValueList result = null;

            // The primary keyword type is resolved from the session's data source and the keyset's
            // primary keyword type ID.
            KeywordType primaryKeywordType = KeywordType.FromID(_session.DataSourceName, _keyset.PrimaryKeywordTypeID);
            KeywordList primaryKeywordList = keywords.GetKeywordsOfType(primaryKeywordType);

            // Exactly one primary keyword is required; with none or with several the method
            // returns null and both callers return false.
            if (primaryKeywordList.Count == 1)
            {
                result = new KeysetValueList();
                foreach (KeywordType kt in _keyset.KeywordTypes)
                {
                    // A new value is built for each keyset type, in keyset order, and stays blank
                    // unless filled below.
                    KeysetValue value = new KeysetValue(_session, kt);
                    // On update the existing PrimaryValue object is reused, so the primary keyword
                    // passed in only counts toward the check above and never changes the stored
                    // primary value.
                    if (isUpdate == true && kt.ID == PrimaryValue.KeywordType.ID)
                    {
                        value = PrimaryValue;
                        result.Add(value);
                    }
                    else
                    {
                        KeywordList keywordList = keywords.GetKeywordsOfType(kt);

                        // Only the first keyword of a type is used; if it is blank, the new value
                        // stays blank, so an update given type 40 as "" clears it, while a type
                        // left out of keywords keeps its current value.
                        if (keywordList.Count > 0 && !keywordList[0].IsBlank)
                        {
                            value.CopyValueFromKeyword(keywordList[0]);
                        }
                        else if (keywordList.Count == 0  & isUpdate == true)
                        {
                            // The current value for the type is looked up by keyword type ID and
                            // carried into the new list.
                            value = KeysetValues.Find(kt.ID);
                        }
                        
                        result.Add(value);
                    }
                }
            }

            return result;
        }

        public override bool Equals(object obj)
        {
            // If parameter is null return false.

            if (obj == null)
            {
                return false;
            }

            // If parameter cannot be cast to KeysetData return false.
            KeysetData p = obj as KeysetData;
            // Casting to object makes this a reference null check, so no == operator is involved.
            if ((object)p == null)
            {
                return false;
            }

            // Return true if the fields match:
            return Equals(p);
        }

        public bool Equals(KeysetData p)
        {
            // If parameter is null return false:
            if ((object)p == null)
            {
                return false;
            }

            // Return true if the fields match:
            if (KeysetValues.Count == p.KeysetValues.Count)       // If not equal count, return false
            {
                // The match does not depend on order: each value is looked up by keyword type ID
                // in the other row, so with equal counts [12:a, 40:b] equals [40:b, 12:a].
                foreach (KeysetValue kv in KeysetValues)
                {
                    KeysetValue matchedvalue = p.KeysetValues.Find(kv.KeywordType.ID);
                    if ((matchedvalue == null) || !kv.Equals(matchedvalue))      // If not same or not found (returns null), return false.
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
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

        public Session Session
        {
            get
            {
                return _session;
            }
            set
            {
                _session = value;
            }
        }

        public override TableDefinition TableDefinition
        {
            get
            {
                // The table definition comes from the keyset; Load builds its column identities
                // from it, so a keyset must be assigned first.
                return _keyset.GetKeysetTableDefinition();
            }
        }

        public IKeywordTypeContainer KeywordTypeContainer
        {
            get { return this._keyset; }
        }
        public KeywordRecordList KeywordRecords
        {
            get
            {
                // A new keyword is created from each value, in keyset order, on every read; the
                // resulting records are built against this row's keyset types.
                var keywords = new KeywordList();
                foreach (var keysetValue in this._keysetValues)
                {
                    var keyword = keysetValue.CreateKeyword();
                    keywords.Add( keyword );
                }
                return KeywordRecord.CreateRecordListFromKeywordListDoNotFillRecordsWithBlankKeywords( this.Session, this.KeywordTypeContainer, keywords );
            }
        }
        ICoreObjectList<IKeywordRecord> IKeywordContainer.KeywordRecords
        {
            get { return this.KeywordRecords; }
        }

        public DateTime KeywordModifiedDate
        {
            get { throw new NotImplementedException(); }
        }

        public bool LogKeywordChanges
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        #region IKeywordContainer Methods

        public void AddKeyword( IKeyword keyword )
        {
            throw new NotImplementedException();
        }

        public bool TryAddKeyword( IKeyword keyword )
        {
            throw new NotImplementedException();
        }

        public bool TryAddKeyword( IKeyword keyword, KeywordCopyOptions options, FailureOptions failureOptions )
        {
            throw new NotImplementedException();
        }

        public bool TryRemoveKeyword( IKeyword keyword )
        {
            throw new NotImplementedException();
        }

        public void ApplyKeywordRecords( IEnumerable<IKeywordRecord> keywordRecords )
        {
            throw new NotImplementedException();
        }

        public void ApplyKeywordRecords( IEnumerable<IKeywordRecord> keywordRecords, KeywordCopyOptions options )
        {
            throw new NotImplementedException();
        }

        public void AddKeywordRecord( IKeywordRecord keywordRecord )
        {
            throw new NotImplementedException();
        }

        public void AddKeywordRecord( IKeywordRecord keywordRecord, KeywordCopyOptions options )
        {
            throw new NotImplementedException();
        }

        public bool TryAddKeywordRecord( IKeywordRecord keywordRecord )
        {
            throw new NotImplementedException();
        }

        public bool TryAddKeywordRecord( IKeywordRecord keywordRecord, KeywordCopyOptions options, FailureOptions failureOptions )
        {
            throw new NotImplementedException();
        }

        public bool TryRemoveKeywordRecord( IKeywordRecord keywordRecord )
        {
            throw new NotImplementedException();
        }

        public bool TryGetKeywords( IKeywordType keywordType, out IEnumerable<IKeyword> keywordList )
        {
            throw new NotImplementedException();
        }

        public bool TryGetKeywords( IKeywordType keywordType, FailureOptions options, out IEnumerable<IKeyword> keywordList )
        {
            throw new NotImplementedException();
        }

        public bool TryGetKeywordRecord( IKeywordRecordType keywordRecordType, Int64 instanceID, out IKeywordRecord keywordRecord )
        {
            throw new NotImplementedException();
        }

        public bool TryGetFirstKeyword( IKeywordType keywordType, out IKeyword keyword )
        {
            throw new NotImplementedException();
        }

        public ICoreObjectList<IKeywordRecord> GetKeywordRecordsOfType( IKeywordRecordType keywordRecordType )
        {
            throw new NotImplementedException();
        }

        public IEnumerable<IKeyword> GetKeywordsOfType( IEnumerable<IKeywordType> requestedKeywordTypes )
        {
            // Matching relies on the requested sequence's Contains, that is, on KeywordType
            // equality; results follow keyset order and are new Keyword objects on each call.
            List<Keyword> keywordList = new List<Keyword>();
            foreach (KeysetValue value in this._keysetValues)
            {
                if (requestedKeywordTypes.Contains(value.KeywordType))
                {
                    keywordList.Add(value.CreateKeyword());
                }
            }
            return keywordList;
        }

        public IEnumerable<IKeyword> GetKeywordsOfType( IKeywordType requestedKeywordType )
        {
            throw new NotImplementedException();
        }

        public ICoreObjectList<IKeyword> GetSecurityKeywords( ISession session, SecurityKeywordType type )
        {
            // The session supplies the security manager, so it must not be null.
            Guard.VerifyArgumentNotNull( session, "Session" );

            // The cast needs the security manager to return a KeywordTypeList; any other list type
            // throws InvalidCastException.
            KeywordTypeList keywordTypesList = (KeywordTypeList)session.SecurityManager.GetSecurityKeywordTypes(type);
            KeywordTypeList securityKeywordTypes = new KeywordTypeList();

            // Only security types that this keyset also has are kept: security types [3, 8]
            // against keyset types [8, 12] leave just 8.
            foreach (KeywordType keywordType in keywordTypesList)
            {
                if (this.KeywordTypeContainer.KeywordTypes.Contains(keywordType))
                {
                    securityKeywordTypes.Add(keywordType);
                }
            }

            KeywordList keywords = new KeywordList();
            // When no security type applies, an empty list is returned rather than null.
            if (securityKeywordTypes.Count > 0)
            {
                keywords.AddRange(this.GetKeywordsOfType(securityKeywordTypes).Cast<Keyword>());
            }
            
            return keywords;
        }

        public bool SaveKeywordPackageChanges( KeywordValidationProperties properties )
        {
            throw new NotImplementedException();
        }

        #endregion

        public string Name
        {
            // Combines keyset ID and instance ID, so keyset 7, row 1234 gives "keysetdata7:1234".
            get { return "keysetdata" + this.Keyset.ID + ":" + this.ID; }
        }

    }
    #endregion
}

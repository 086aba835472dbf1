using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Core.Keysets;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Logging;

namespace Meldanix.Core {
    /// <summary>
    /// This strategy is designed to gather and keep keyset data. The caller can decide if there are any changes. 
    /// The search keyset keywords are kept as a set. The search keyset values are kept for a 'last expansion'. 
    /// This strategy is useful for applications like IDD, scanning, etc. 
    /// </summary>
    public abstract class KeysetExpansionStrategy
    {
        /// <summary>
        /// Called before the expansion starts.
        /// </summary>
        protected abstract void preExpansion();

        /// <summary>
        /// Post process of the expansion. This could include creating the KeywordRecord needed 
        /// much like CreateKeywordRecord finishes an expansion.
        /// </summary>
        protected abstract void postExpansion();

        /// <summary>
        /// This is called prior to the expansion processing of a KeywordRecord and before all the FilledKeyword values are ready.
        /// </summary>
        protected abstract void preKeywordRecordExpansion();

        /// <summary>
        /// This is called after the FilledKeyword information is prepared. 
        /// </summary>
        protected abstract void postKeywordRecordExpansion();

        /// <summary>
        /// This is called prior to the expansion processing of a KeywordRecord.
        /// </summary>
        protected abstract void preKeywordRecordFilled();

        /// <summary>
        /// This is called at the end of the expansion processing of a KeywordRecord.
        /// </summary>
        protected abstract void postKeywordRecordFilled();

        /// <summary>
        /// Called before processing a KeysetValueList.
        /// </summary>
        /// <param name="keysetValueList">The list of KeysetValue items that will be used to processing the expansion.</param>
        protected abstract bool preKeysetExpansion( KeysetValueList keysetValueList );

        /// <summary>
        /// Called after processing a KeysetValueList.
        /// </summary>
        /// <param name="keysetValueList">The list of KeysetValue items that were used to processing the expansion.</param>
        protected abstract void postKeysetExpansion( KeysetValueList keysetValueList );

        /// <summary>
        /// Called after processing a KeysetValueList and we want to know if we have found anything worth keeping.
        /// </summary>
        /// <param name="keysetValueList"></param>
        /// <returns></returns>
        protected abstract bool keysetExpanded( KeysetValueList keysetValueList );
        
		/// <summary>
		/// Called after processing a KeysetValueList and it was filled.
		/// </summary>
		/// <param name="keysetValueList"></param>
		/// <param name="keysetValue"></param>
        protected abstract void fillKeysetValue( KeysetValueList keysetValueList, KeysetValue keysetValue );

        protected List<KeysetValueList> ExpandedKeysetValues { get; set; } = new List<KeysetValueList>();
        protected KeywordList FinalRecord { get; private set; } = new KeywordList();
        protected HashSet<KeywordType> CurrentFilteredKeywordTypes { get; set; } = new HashSet<KeywordType>();
        protected HashSet<KeywordRecord> CurrentFilteredKeywordRecords { get; set; } = new HashSet<KeywordRecord>();
        protected List<KeysetValueList> FilledKeysetValues { get; set; } = new List<KeysetValueList>();
        internal KeysetExpansionOptions KeysetExpansionOptions { get; set; } = KeysetExpansionOptions.AllowMultiKeywordExpansion;
        public bool RemoveBlanks { get; set; } = true;
        public bool RemoveDuplicates { get; set; } = true;
        public bool DoMultiKeyReplacementForDefaultStrategy { get; set; } = true;

		protected Session _session;

        internal KeysetExpansionStrategy( Session session ) { _session = session; }

        /// <summary>
        /// This is a list of KeywordRecords to process. 
        /// </summary>
        protected KeywordRecordList CurrentKeywordRecordList { get; set; }

        /// <summary>
        /// The current KeywordRecord being processed.
        /// </summary>
        protected KeywordRecord CurrentRecord { get; set; }

        /// <summary>
        /// The current list of primary keywords found during the expansion process.
        /// </summary>
        protected KeywordList CurrentPrimaryKeywords { get; private set; }

        /// <summary>
        /// Gets/Sets a specific keyset to use for expansion.
        /// <remarks>
        /// A keyset may or may not define a keyword type as "primary".  Use this
        /// when specifying a keyset to work similar to the expansion using a keyword type.
        /// </remarks>
        /// </summary>
        internal long KeysetID { get; set; } = 0L;

        /// <summary>
        /// A specific keyword record instance
        /// </summary>
        internal long KeywordRecordInstanceID { get; set; } = 0L;

        /// <summary>
        /// A specific keyset data instance.
        /// </summary>
        internal string KeysetDataInstanceID { get; set; } = null;

        /// <summary>
        /// Call it again.
        /// </summary>
        public bool AllowMultipleExpansions { get; set; } = false;

        /// <summary>
        /// Gets/Sets a list of keyset data (already gathered).
        /// <remarks>
        /// This is the preferred way to use information from a keyset strategy but if the caller has the keyset data already, they may
        /// specify one or more instances for a specific keyset to use.
        /// </remarks>
        /// </summary>
        public KeysetDataList PersistentKeysetDataList { get; set; } = null;


        /// <summary>
        /// Runs the keyset expansion but exits when a single expansion is complete.
        /// </summary>
        /// <returns>If a filled keyset value list was accepted as expanded, returns true.</returns>
        internal bool KeysetExpanded()
        {
            // Unlike Expand, this path never calls postKeywordRecordExpansion, preKeysetExpansion,
            // fillKeysetValue or postExpansion; it only asks keysetExpanded of each filled list
            // and stops at the first one it accepts.
            preExpansion();
            // Cleared once per run, not per record, so records filtered by one record's hooks stay
            // filtered for the rest of the run.
            CurrentFilteredKeywordRecords.Clear();
            foreach (KeywordRecord currentRecord in CurrentKeywordRecordList)
            {
                CurrentRecord = currentRecord;
                // Cleared per record so each record is judged only on the rows gathered for its
                // own keywords.
                FilledKeysetValues.Clear();
                preKeywordRecordExpansion();

                gatherKeysetValues();

                preKeywordRecordFilled();
                // Keyword types filtered for the previous record must not suppress lists of the
                // current one.
                CurrentFilteredKeywordTypes.Clear();
                foreach (KeysetValueList keysetValueList in FilledKeysetValues)
                {
                    if (keysetExpanded( keysetValueList ) == true)
                    {// exit
                        return true;
                    }// exit, we are done.

                }// foreach filledKeyword

            }// foreach keywordRecord

            // Reached when no record produced a list that keysetExpanded accepted, including when
            // the record list is empty.
            return false;

        }// KeysetExpanded()

        /// <summary>
        /// Runs the keyset expansion.
        /// </summary>
        internal void Expand()
        {
            bool expanded = false;
            preExpansion();
            CurrentFilteredKeywordRecords.Clear();
            foreach (KeywordRecord currentRecord in CurrentKeywordRecordList)
            {
                CurrentRecord = currentRecord;
                FilledKeysetValues.Clear();
                preKeywordRecordExpansion();

                // Only the last record's result survives the loop, but it is checked per record
                // below before moving on.
                expanded = gatherKeysetValues();

                postKeywordRecordExpansion();
                preKeywordRecordFilled();
                CurrentFilteredKeywordTypes.Clear();
                foreach (KeysetValueList keysetValueList in FilledKeysetValues)
                {
                    // A true return means the hook has already handled or skipped this list, so
                    // its values are not filled and postKeysetExpansion is not called for it.
                    if (preKeysetExpansion( keysetValueList ) == false)
                    {// not subject to pre-filtering, now we can fill.
                        foreach (KeysetValue keysetValue in keysetValueList)
                        {
                            fillKeysetValue( keysetValueList, keysetValue );
                        }
                        postKeysetExpansion( keysetValueList );
                    }// is pre-filtering
                    // the pre-filter is used to save processing time removing other CurrentFilteredKeywordTypes outside of this
                    // KeysetValueList.  A specific example is the client changing of a keyword value besides just the primary keyword.
                    // this allows that list of keywords to be ignored when the FilledKeyword list was generated for that keyword change.
                    // otherwise, we would apply that keysetValueList to any keysetValue and not based on any primary change.
                }// foreach filledKeyword
                
                postKeywordRecordFilled();
                
                // With ExpandSingleInstance set, a record whose gathering returned false aborts
                // the whole run, and postExpansion is never reached.
                if (expanded == false && FlagUtility.IsFlagSet( KeysetExpansionOptions, KeysetExpansionOptions.ExpandSingleInstance ))
                {
                    throw new InvalidOperationException( "Expansion Failed" );
                }

            }// foreach keywordRecord
            
            postExpansion();
        }// Expand()

        /// <summary>
        /// Locks the list and every record's keywords; later attempts to change them are left to
        /// the list types to handle.
        /// </summary>
        protected static void setReadOnly( KeywordRecordList keyRecords )
        {
            keyRecords.MakeReadOnly();
            foreach (KeywordRecord record in keyRecords)
            {
                record.Keywords.MakeReadOnly();
            }

        }// setReadOnly()
        /// <summary>
        /// This is the primary function for populating the results with the keyset data.
        /// </summary>
        /// <returns>If the keyset valid values data is found</returns>
        private bool gatherKeysetValues()
        {
            // Each keyset is gathered once per record even when several of its keywords appear; a
            // nonzero KeysetID overrides every keyword's own keyset.
            KeywordList keywords = CurrentRecord.Keywords;
            HashSet<long> keysetIDsProcessed = new HashSet<long>();
            FinalRecord = new KeywordList();
            foreach (var keyword in keywords)
            {                
                long keysetID = KeysetID > 0 ? KeysetID : keyword.KeywordType.KeysetID;
                if( keysetID > 0 && keysetIDsProcessed.Contains(keysetID) == false)
                {
                    if (keysetIDsProcessed.Count == 0)
                    {
                        // The record's keywords go into FinalRecord once, before its first keyset.
                        FinalRecord.AddRange( keywords );
                    }
                    keysetIDsProcessed.Add(keysetID);
                    if (gatherKeysetValues( keywords, keysetID ) == false)
                    {
                        // Stops at the first keyset that fails, so later keysets of this record
                        // are not gathered and FilledKeysetValues may hold only earlier keysets'
                        // lists.
                        return false;
                    }
                }
            }
            return true;

        }// gatherKeysetValues()

        /// <summary>
        /// True for any non-numeric instance ID, or for a numeric one above zero; "0" and negative
        /// numbers count as not specified.
        /// </summary>
        internal bool isKeysetIDSpecified()
        {
            if (string.IsNullOrWhiteSpace( KeysetDataInstanceID )==false)
            {
                // The short-circuit matters: a non-numeric string returns true without looking at
                // the parsed value.
                if (long.TryParse( KeysetDataInstanceID, out long id ) == false || id > 0)
                {                    
                    return true;
                }
            }
            return false;

        }// isKeysetIDSpecified()

        /// <summary>
        /// Returns the parsed ID only when it is positive. A non-numeric string yields 0 here
        /// because TryParse sets 0 on failure, so callers treat it as a string match instead of a
        /// numeric lookup.
        /// </summary>
        internal long getInternalKeysetDataInstanceID()
        {
            long instanceID = 0;
            if (string.IsNullOrWhiteSpace( KeysetDataInstanceID ) == false)
            {
                if (long.TryParse( KeysetDataInstanceID, out instanceID ) == false || instanceID > 0)
                {
                    return instanceID;
                }
            }
            return 0;
        }// getInternalKeysetDataInstanceID()

        private bool gatherKeysetValues( KeywordList keywords, long keysetID )
        {
            Keyset keyset = Keyset.GetKeysets( _session.DataSourceName ).Find( keysetID );
            // The first keyword type of the keyset is taken as its primary type; the keyset is
            // assumed to exist and to have at least one type.
            var primaryKeywordType = keyset.KeywordTypes[0];
            long? medicalRecordNumber = null;
            // A medical record number is only looked up outside the OnBase institution level, and
            // only the first non-blank one of the record is used to narrow the search.
            if (SystemProperties.GetSystemProperties( _session.DataSourceName ).InstitutionLevel != InstitutionLevel.OnBase)
            {
                KeywordType medicalRecordNumberType = KeywordType.GetSystemKeywordType( _session.DataSourceName, SystemKeywordTypes.medicalRecordNum );
                KeywordList medicalRecordNumbers = keywords.GetKeywordsOfType( medicalRecordNumberType );
                if (medicalRecordNumbers.Count > 0)
                {
                    Keyword mrnKeyword = medicalRecordNumbers[0];
                    if (mrnKeyword.IsBlank == false)
                    {
                        medicalRecordNumber = mrnKeyword.GetValue<long>();
                    }
                }
            }
            CurrentPrimaryKeywords = keywords.GetKeywordsOfType( primaryKeywordType );
            // FinalRecord already holds the record's keywords; primary keywords that matched a
            // row are removed below.

            foreach (Keyword primaryKeyword in CurrentPrimaryKeywords)
            {
                long internalInstanceID = getInternalKeysetDataInstanceID();
                bool isIndexKeysetID = this.isKeysetIDSpecified() && internalInstanceID > 0;
                KeysetDataList keysetDataList = new KeysetDataList();
                // Caller-supplied data is used only for keysets that are not medical based;
                // medical keysets always query.
                if (keyset.MedicalBased == false)
                {
                    // We only use the PersistentKeysetDataList at this time for non-hipaa keysets. 
                    // The hide on use option could have changed prior to scanning release, so
                    // just exclude the option completely if the hide on use flag changes. 
                    if (PersistentKeysetDataList?.Count > 0)
                    {
                        if (isIndexKeysetID)
                        {
                            // The persistent list is searched by the numeric instance ID; when it
                            // is not found, the data is queried instead.
                            KeysetData persistentData = PersistentKeysetDataList.Find( internalInstanceID );
                            if (persistentData != null)
                            {
                                keysetDataList.Add( persistentData );
                            }
                        }
                        else
                        {
                            keysetDataList = PersistentKeysetDataList;
                        }
                    }                    
                }

                IEnumerable<KeysetData> results = null;
                KeysetDataResults keysetDataResults = null;
                try
                {
                    // When nothing was supplied, the data is queried, either by instance ID or by
                    // the primary keyword value, together with the medical record number when one
                    // was found.
                    if (keysetDataList.IsEmpty)
                    {
                        keysetDataResults = isIndexKeysetID ? keyset.FindData( _session, internalInstanceID ) : keyset.FindData( _session, primaryKeyword, false, medicalRecordNumber );
                        results = keysetDataResults;
                    }
                    else
                    {
                        results = keysetDataList;
                    }

                    long rowNumber = 0;
                    foreach (KeysetData keysetData in results)
                    {
                        bool isLastRow = false;
                        // A non-numeric instance ID is matched row by row against each row's
                        // record instance ID; only the first match is kept.
                        if (isKeysetIDSpecified() && internalInstanceID <= 0)
                        {
                            string id = KeysetUtility.GetKeysetRecordInstanceID(keysetData);
                            if (KeysetDataInstanceID.Equals( id ) == false)
                            {
                                continue;
                            }
                            isLastRow = true;
                        }
                        // Runs only once a row passes the instance filter, so a primary keyword
                        // with no matching rows stays in FinalRecord.
                        FinalRecord.RemoveExact( primaryKeyword );

                        // A second row for the same primary keyword is an error only under
                        // DisallowMultiKeywordExpansion; by default every row becomes its own
                        // filled list.
                        if (rowNumber > 0)
                        {// too many rows ... not single data ... that fits our expectation.

                            if( FlagUtility.IsFlagSet( KeysetExpansionOptions, KeysetExpansionOptions.DisallowMultiKeywordExpansion ) )
                            {
                                ErrorViewerWriter.Write( 0, $"Failed to expand keyset '{keyset.Name}' #({keyset.ID}). Keyset is set for single expansion only and has multiple rows for primary keyword type #({primaryKeyword.KeywordType.ID}) value '{primaryKeyword.GetNormalizedString( ForceSecurityMask.SecurityMask )}'", Microsoft.Extensions.Logging.LogLevel.Error );
                                // Lists gathered so far for this record are dropped so the failed
                                // record contributes nothing.
                                FilledKeysetValues.Clear();
                                return false;
                            }
                        }
                        KeysetValueList list = new KeysetValueList();
                        // KeysetValueList.Add replaces by keyword type, so a row with two values
                        // of one type keeps only the last.
                        foreach (KeysetValue value in keysetData.KeysetValues)
                        {
                            list.Add( value );
                        }
                        FilledKeysetValues.Add( list );
                        rowNumber++;
                        if (isLastRow)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    // Only query results are disposed; caller-supplied lists are left alone.
                    keysetDataResults?.Dispose();
                }
            }// foreach keyword        
            return true;

        }// gatherKeysetValues()

    }// class KeysetExpansionStrategy

    /// <summary>
    /// This is a wrapper around the LibraryKeyword class. It maintains the dirty state of the keyword.
    /// Filling an instance to the same value is removed and not marked as dirty.
    /// </summary>
    public class KeysetValue : IDataState, IEquatable<KeysetValue>, IKeysetValue
    {
        private IKeywordValue _value;
        private Session _session;
        private KeywordType _keywordType;
        private bool? _isEncrypted;

        /// <summary>
        /// New values start both dirty and new, so an untouched value still counts as changed until
        /// a caller clears the flags.
        /// </summary>
        private bool _isDirty = true;
        private bool _isNew = true;

        internal KeysetValue( Session session, IKeywordType keywordType )
        {
            _session = session;
            _keywordType = (KeywordType)keywordType;
            _value = _keywordType.CreateKeywordValue( session );
        }

        /// <summary>
        /// Whether or not this keyset value is blank
        /// </summary>
        public bool IsBlank
        {
            get { return _value.IsBlank; }
        }

        /// <summary>
        /// Whether or not this keyset value is encrypted
        /// </summary>
        public bool IsEncrypted
        {
            get
            {
                // Cached on first read; later changes to the system setting or to the keyword
                // type's encryption flag do not affect this instance.
                if (_isEncrypted == null)
                {
                    var systemProperties = SystemProperties.GetSystemProperties( _session.DataSourceName );
                    _isEncrypted = systemProperties.EnableEncryptedAutofills && this._keywordType.IsEncrypted;
                }

                return _isEncrypted.Value;
            }
        }

        /// <summary>
        /// The keyword type for this keset value
        /// </summary>
        public KeywordType KeywordType
        {
            get
            {
                return this._keywordType;
            }
        }

        IKeywordType IKeysetValue.KeywordType => _keywordType;

        /// <summary>
        /// Instance ID of the Keyset
        /// </summary>
        public long KeysetInstanceID
        {
            get { return _value.KeysetInstanceID; }
            set { _value.KeysetInstanceID = value; }
        }


        /// <summary>
        /// Normalized Keyword Value
        /// </summary>
        /// <returns></returns>
        public string GetNormalizedString()
        {
            return _value.GetNormalizedString( Meldanix.Keywords.ForceSecurityMask.SecurityMask );

        }// GetNormalizedString()

        /// <summary>
        /// Whether or not a currency format is being used
        /// </summary>
        public bool HasCurrencyFormat
        {
            get { return _value.HasCurrencyFormat; }
        }

        /// <summary>
        /// The currency format ID being used
        /// </summary>
        public long CurrencyFormatID
        {
            get { return _value.CurrencyFormat.ID; }
        }

        /// <summary>
        /// The localized value of the keyword.
        /// </summary>
        /// <returns></returns>
        public string GetLocalizedString()
		{
            return this.GetLocalizedString( false );
        }

		public string GetLocalizedString( bool blankIfSecurityMasked )
		{
			// Values of masked types come back blank to users lacking the unmask-autofill
			// privilege, but only when the caller asks for it.
			if (blankIfSecurityMasked && _keywordType.IsSecurityMasked 
				                      && User.AccessPermissions( _session, ClientPrivilege.UnmaskAutofillKeywords ) == false)
			{
				return string.Empty;
			}

			return _value.GetLocalizedString( Meldanix.Keywords.ForceSecurityMask.SecurityMask );

        }// GetLocalizedString()

        /// <summary>
        /// Sets the localized value of the keyword.
        /// </summary>
        /// <param name="value"></param>
        public void SetLocalizedString( string value )
        {
            // Marks dirty only when the set reports success; bad input throws instead of
            // returning.
            if (_value.TrySetLocalizedValue( value, FailureOptions.ThrowException ))
            {
                this.IsDirty = true;
            }

        }// SetLocalizedString()

        /// <summary>
        /// Sets the normalized value of the keyword.
        /// </summary>
        /// <param name="value"></param>
        public void SetNormalizedString( string value )
        {
            if (_value.TrySetNormalizedValue( value, FailureOptions.ThrowException ))
            {
                this.IsDirty = true;
            }
        }// SetNormalizedString()

        /// <summary>
        /// Sets the localized value of the keyword.
        /// </summary>
        /// <param name="value"></param>
        public bool TrySetLocalizedString( string value )
        {
            if (_value.TrySetLocalizedValue( value, FailureOptions.ReturnFalse ))
            {
                this.IsDirty = true;
                return true;
            }
            return false;
        }// TrySetLocalizedString()

        /// <summary>
        /// Sets the normalized value of the keyword.
        /// </summary>
        /// <param name="value"></param>
        public bool TrySetNormalizedString( string value )
        {
            if (_value.TrySetNormalizedValue( value, FailureOptions.ReturnFalse ))
            {
                this.IsDirty = true;
                return true;
            }
            return false;
        }// TrySetNormalizedString()

        /// <summary>
        /// Gets the type safe value of the keyword value.
        /// </summary>
        public T GetValue<T>()
        {
            IKeywordValue<T> keywordValue = _value as IKeywordValue<T>;
            if( keywordValue == null ) 
            {
                throw new InvalidOperationException( string.Format( "DataType {0} cannot convert its value to {1}.", _keywordType.DataType, typeof( T ).Name ) );
            }
            return keywordValue.Value;
        }

        /// <summary>
        /// Sets the type safe value of the keyword value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        public void SetValue<T>( T value ) 
        {
            if (!TrySetValue( value ))
            {
                throw new InvalidOperationException( string.Format( "DataType {0} cannot convert its value to {1}.", _keywordType.DataType, typeof( T ).Name ) );
            }
        }

        private bool TrySetValue<T>( T value )
        {
            IKeywordValue<T> keywordValue = _value as IKeywordValue<T>;
            if (keywordValue == null)
            {
                return false;
            }

            if (keywordValue.TrySetValue( value, Meldanix.FailureOptions.ReturnFalse ))
            {
                this.IsDirty = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The generic keyword value accessor.
        /// </summary>
        internal IKeywordValue Value
        {
            get { return _value; }
        }
		
		public void CopyValueFromKeyword( Keyword keyword )
		{
            // The keyword's value is cloned so later edits to either side don't reach the other;
            // its keyset instance ID is not copied separately.
            _value = (keyword.Value as ICloneable).Clone() as IKeywordValue;
            _isDirty = true;
        }

		void IKeysetValue.CopyValueFromKeyword( IKeyword keyword ) => this.CopyValueFromKeyword( (Keyword)keyword );

		public bool CopyValueToKeyword( Keyword keyword )
		{
            if (keyword.TryCopyValueFrom( _value ))
            {
                // The keyset instance ID travels only when the value copy succeeds.
                keyword.KeysetInstanceID = this._value.KeysetInstanceID;
                return true;
            }
            return false;
        }
		
		bool IKeysetValue.CopyValueToKeyword( IKeyword keyword ) => this.CopyValueToKeyword( (Keyword)keyword );
        
		public long CompareToKeyword( Keyword keyword )
		{
			return _value.CompareTo( keyword.Value );
		}

		long IKeysetValue.CompareToKeyword( IKeyword keyword ) => this.CompareToKeyword( (Keyword)keyword );
		
        /// <summary>
        /// Create a copy of this value into a keyword.
        /// </summary>
        /// <returns>The created keyword</returns>
        public Keyword CreateKeyword()
		{
            return this.CreateKeyword( true );
		}

		/// <summary>
		/// A masked value is swapped for a new blank value of the same type so no masked data
		/// reaches a keyword the user couldn't unmask.
		/// </summary>
		public Keyword CreateKeyword( bool blankIfSecurityMasked )
		{
            IKeywordValue value;
            if (blankIfSecurityMasked && _keywordType.IsSecurityMasked 
				                      && User.AccessPermissions( this._session, ClientPrivilege.UnmaskAutofillKeywords ) == false)
            {
				value = this._keywordType.CreateKeywordValue( this._session );
				value.TrySetLocalizedValue( string.Empty );
			}
			else
			{
				value = this._value;
			}

			Keyword keyword = this._keywordType.CreateKeyword(_session, value );
            keyword.KeysetInstanceID = this.KeysetInstanceID;
            return keyword;
		}

		IKeyword IKeysetValue.CreateKeyword( bool blankIfSecurityMasked ) => this.CreateKeyword( blankIfSecurityMasked );

        
		#region IDataState Members

		/// <summary>
		/// Has this keyset value ever been saved to the database.
		/// </summary>
		public bool IsNew
        {
            get { return _isNew; }
            set { _isNew = value; }
        }

        /// <summary>
        /// Has this keyset value been modified.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        #endregion

        #region IEquatable<KeywordValue> Members

        /// <summary>
        /// Two values are equal only with the same keyword type ID and equal values. GetHashCode is
        /// not overridden, so the HashSet in RemoveDuplicates groups by reference and only drops
        /// repeated references of one instance.
        /// </summary>
        public bool Equals( KeysetValue other ) 
		{
			if (this._keywordType.ID != other._keywordType.ID)
			{
				return false;
			}
			return this._value.Equals( other._value );
		}

        #endregion

    }// class KeysetValue



    /// <summary>
    /// This class is used for KeysetExpansionStrategy there is a bit more specific behavior than just a list.
    /// </summary>
    public class KeysetValueList : List<KeysetValue>, IEquatable<KeysetValueList>
    {
        /// <summary>
        /// Adds a keyset value to the list. If a value of the same keyword type exists it is replaced.
        /// </summary>
        /// <param name="item">The KeysetValue to add.</param>
        public new void Add( KeysetValue item )
        {
            bool isUpdated = false;

            for (int i = 0; i < this.Count; ++i)
            {
                KeysetValue value = this[i];
                if (value.KeywordType != null && item.KeywordType != null && value.KeywordType.ID == item.KeywordType.ID)
                {
                    isUpdated = true;
                    this[i] = item;
                    break;
                }
            }

            if (isUpdated == false)
            {
                base.Add( item );
            }
        }

        /// <summary>
        /// Removes duplicate keyset values using Equals.
        /// </summary>
        public void RemoveDuplicates()
        {
            HashSet<KeysetValue> existingValues = new HashSet<KeysetValue>();

            // Duplicates are gathered first because the list can't be changed while it is being
            // enumerated. base.Remove drops the first equal entry, which is the earlier one.
            KeysetValueList removalList = new KeysetValueList();
            foreach (KeysetValue keysetValue in this)
            {
                if (existingValues.Contains( keysetValue ))
                {
                    removalList.Add( keysetValue );
                    continue;
                }

                existingValues.Add( keysetValue );
            }// foreach

            foreach (KeysetValue item in removalList)
            {
                base.Remove( item );
            }
        }

        /// <summary>
        /// Finds a specific KeysetValue based on its KeywordType.
        /// </summary>
        /// <param name="keyTypeID">The ID of the KeywordType.</param>
        /// <returns>The KeysetValue that matches the KeywordType ID.</returns>
        public KeysetValue Find( long keyTypeID )
        {
            KeysetValue results = null;
            foreach (KeysetValue item in this)
            {
                if (item.KeywordType != null && item.KeywordType.ID == keyTypeID)
                {
                    results = item;
                    break;
                }
            }
            return results;
        }// Find()

        // IEquatable implementation
        #region IEquatable<KeysetValueList> Members

        // returns true if the values in the list remain the same.
        /// <summary>
        /// Determines whether the provided KeysetValueList is equal to this instance.
        /// </summary>
        /// <param name="other">The KeysetValueList to compare against.</param>
        /// <returns>True if the lists are the same, false otherwise.</returns>
        public bool Equals( KeysetValueList other )
        {
            // Order matters: equal values in a different order make the lists unequal.
            if (other.Count == this.Count)
            {
                for (int i = 0; i < this.Count; ++i)
                {
                    if (other[i].Equals( this[i] ) == false)
                    {
                        return false;
                    }
                }// for
                return true;
            }
            return false;
        }

        #endregion
    }
}

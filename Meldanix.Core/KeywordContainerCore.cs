using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Utility;
using Meldanix.Common.Core;
using System.Linq;
using IKeywordContainer = Meldanix.Keywords.IKeywordContainer;
using System.Data;

namespace Meldanix.Core {
    /// <summary>
    /// This class implements the base level methods needed by the Keyword container objects
    /// for maintaining their relationships to Keywords.  This does NOT represent a user
    /// level API.  This class should be abstract because it does not actually implement a
    /// sufficient base container.
    /// </summary>
    public abstract partial class KeywordContainerCore<TDataObject> : DataObjectContainer<TDataObject>, IKeywordContainer, IKeywordContainerDataProvider, ICoreSessionState
        where TDataObject : DataObject, IDataState, new() {

        #region members

        /// <summary>
        /// Replaceable through both SessionObject and Session, so the session used for later
        /// lookups can change after construction.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Created lazily on first write; reads before any write return null rather than
        /// allocating.
        /// </summary>
        private Dictionary<object, object> _propertyBag;
        #endregion

        #region abstract
        /// <summary>
        /// Return the current object ID.
        /// </summary>
        public abstract long ID { get; internal set; }
        /// <summary>
        /// Return the current object name.
        /// </summary>
        public abstract string Name { get; internal set; }
        /// <summary>
        /// Return the current Object keyword type.
        /// </summary>
        public abstract IKeywordTypeContainer KeywordTypeContainer { get; }

        /// <summary>
        /// Supplied by each concrete container; this class only declares it.
        /// </summary>
        public abstract DateTime KeywordModifiedDate { get; }
        /// <summary>
        /// Enables and disables logging when keywords are changed.
        /// </summary>
        public abstract bool LogKeywordChanges {
            get;
            set;
        }
        /// <summary>
        /// Creates a new keyword package callback instance.
        /// </summary>
        public abstract IKeywordPackageCallback CreateNewCallbackInstance();
        /// <summary>
        /// Occurs before any type of keyword operation occurs.
        /// </summary>
        /// <param name="operationType"></param>
        protected virtual void OnBeforeKeywordOperation(KeywordOperationType operationType) {

        }
        #endregion

        #region public enum
        /// <summary>
        /// Passed to OnBeforeKeywordOperation so derived containers can act before each kind of
        /// keyword access.
        /// </summary>
        public enum KeywordOperationType {
            /// <summary>
            /// The keyword will be added.
            /// </summary>
            AddKeyword,
            /// <summary>
            /// The keyword will be removed.
            /// </summary>
            RemoveKeyword,
            /// <summary>
            /// The keyword will be fetched.
            /// </summary>
            GetKeyword,
            /// <summary>
            /// An existing keyword will be set.
            /// </summary>
            SetKeyword
        }
        #endregion

        #region ctor
        /// <summary>
        /// The backing container takes this instance, so it can call back into the abstract members
        /// declared here.
        /// </summary>
        protected KeywordContainerCore(Session session) {
            this._session = session;
            _backingContainer = new KeywordContainerCommon(session, this);
        }
        #endregion

        /// <summary>
        /// Every keyword read and write in this class goes through this object.
        /// </summary>
        private readonly KeywordContainerCommon _backingContainer;

        protected bool IsKeywordPackageLoaded {
            get {
                return _backingContainer.IsKeywordPackageLoaded;
            }
        }

        /// <summary>
        /// Discards the loaded keyword package; the next access through the backing container works
        /// from a fresh package.
        /// </summary>
        protected void InvalidatePackage() {
            _backingContainer.InvalidatePackage();
        }

        /// <summary>
        /// The hook runs before the delete so a derived container can prepare, for example by
        /// loading its package.
        /// </summary>
        protected void DeleteKeywordsOnDocumentByType(IKeywordTypeContainer otherType, bool deleteFromDatabase) {
            OnBeforeKeywordOperation(KeywordOperationType.RemoveKeyword);
            _backingContainer.KeywordPackage.DeleteKeywordsOnDocumentByType(otherType, deleteFromDatabase);
        }

        /// <summary>
        /// Gets the Keyword values for the specified KeywordType name.
        /// </summary>
        /// <remarks>
        /// <para>The return type varies depending on the query results and the data type of the KeywordType.</para>
        /// </remarks>
        /// <param name="valueName">The name of the KeywordType to get values for.</param>
        /// <returns>A strongly typed array containing the Keyword values.  <see langword="Null"/> if a KeywordType is not found with the specified name.</returns>
        public Object GetMetadataValue(
            String valueName) {
            // Default to a null return value.
            Object returnValue = null;

            // Find the KeywordType to search for instances of.
            KeywordType searchKeyType = (KeywordType)KeywordTypeContainer.KeywordTypes.Find(valueName);

            // Verify that we found a KeywordType to look for.
            if (searchKeyType != null) {
                // Get all of the KeywordRecords in the current container.
                KeywordRecordList keyRecords = this.KeywordRecords;

                // Create a staging list to hold found keyword values.
                List<Object> keyValueList = new List<Object>();

                // Get the KeywordRecordType that references the specified KeywordType.
                IKeywordRecordType referencingKeyRecordType;
                // If no record type references the keyword type, nothing is collected and the
                // method returns null.
                if (KeywordRecordType.GetKeywordRecordTypeForKeywordType(KeywordTypeContainer.KeywordRecordTypes, searchKeyType, out referencingKeyRecordType)) {
                    // Loop through each record in the current list.
                    foreach (KeywordRecord curRecord in keyRecords) {
                        // Find the instances of the target KeywordType.
                        KeywordList keysOfType = curRecord.Keywords.GetKeywordsOfType(searchKeyType);

                        // Process each instance found.
                        foreach (Keyword curKeyword in keysOfType) {
                            // Check if the instance's value is blank (thus indicating a null value).
                            if (!curKeyword.IsBlank) {
                                // Add the value to our list.
                                keyValueList.Add(curKeyword.RawValue);
                            }
                        }


                        // Is this a multikeyword set instance and has no keywords?
                        if (referencingKeyRecordType.Type == KeywordStorageType.KeywordRecordMultiDistinct &&
                            keysOfType.Count == 0 && curRecord.ID == referencingKeyRecordType.ID) {
                            // If so, then add a null to the results so the consumer knows that there was a value.
                            keyValueList.Add(null);
                        }
                    }
                }

                // Check how many values we found.
                if (keyValueList.Count == 1) {
                    // If only one, then return the singular value.
                    returnValue = keyValueList[0];
                } else if (keyValueList.Count > 1)
                {
                    // Copy the found values to an array for further processing.
                    object[] valueArray = keyValueList.ToArray();

                    // Convert results to a strongly typed array
                    switch (searchKeyType.DataType) {
                        // Two or more values are converted to an array whose element type follows
                        // the keyword data type; a single value is returned unboxed and
                        // unconverted.
                        case KeywordDataType.Integer:
                            returnValue = ArrayUtility.ConvertToTypedArray(valueArray, typeof(Int64));
                            break;
                        case KeywordDataType.MoneyField:
                        case KeywordDataType.Currency:
                        case KeywordDataType.Decimal:
                            returnValue = ArrayUtility.ConvertToTypedArray(valueArray, typeof(Decimal));
                            break;
                        case KeywordDataType.Date:
                        case KeywordDataType.XMLTime:
                            returnValue = ArrayUtility.ConvertToTypedArray(valueArray, typeof(DateTime));
                            break;
                        case KeywordDataType.FloatingPoint:
                            returnValue = ArrayUtility.ConvertToTypedArray(valueArray, typeof(Double));
                            break;
                        // Boolean values are returned as strings, the same as the text types.
                        case KeywordDataType.AlphaNumeric:
                        case KeywordDataType.SingleLine:
                        case KeywordDataType.BlockText:
                        case KeywordDataType.Boolean:
                            returnValue = ArrayUtility.ConvertToTypedArray(valueArray, typeof(String));
                            break;
                        default:
                            // A data type not listed here fails rather than returning an untyped
                            // array.
                            throw new InvalidOperationException("Unexpected data type: " + searchKeyType.DataType);
                    }
                }
            }

            // Return the obtained result.
            return returnValue;
        }

        /// <summary>
        /// Fails by exception; the bool result of the try form is discarded.
        /// </summary>
        public void AddKeyword<T>(long keyTypeID, T value) {
            this.TryAddKeyword(keyTypeID, value, KeywordCopyOptions.Default, FailureOptions.Exception);
        }

        public bool TryAddKeyword<T>(long keyTypeID, T value) {
            return this.TryAddKeyword(keyTypeID, value, KeywordCopyOptions.Default, FailureOptions.None);
        }

        /// <summary>
        /// The type is looked up among all keyword types of the data source, not only those of this
        /// container.
        /// </summary>
        public bool TryAddKeyword<T>(long keyTypeID, T value, KeywordCopyOptions copyOptions, FailureOptions options) {
            KeywordType temp = KeywordType.GetKeywordTypes(_session.DataSourceName).Find(keyTypeID);

            // With FailureOptions.None the guard does not throw and false is returned; with
            // Exception it throws.
            if (temp == null) {
                CommonCoreGuard.ThrowOptionalApplicationException("Cannot find keyword type#(" + keyTypeID.ToString() + ").",
                    options);
                return false;
            } else {
                Keyword key = temp.CreateKeyword(_session);
                // The value is set before the add so the copy options apply to a populated
                // keyword.
                key.SetValue(value);
                return TryAddKeyword(key, copyOptions, options);
            }
        }

        public void AddKeyword<T>(string keyTypeName, T value) {
            this.TryAddKeyword(keyTypeName, value, KeywordCopyOptions.Default, FailureOptions.Exception);
        }

        public bool TryAddKeyword<T>(string keyTypeName, T value) {
            return this.TryAddKeyword(keyTypeName, value, KeywordCopyOptions.Default, FailureOptions.None);
        }

        /// <summary>
        /// Same as the ID overload, but the type is found by name.
        /// </summary>
        public bool TryAddKeyword<T>(string keyTypeName, T value, KeywordCopyOptions copyOptions, FailureOptions options) {
            KeywordType temp = KeywordType.GetKeywordTypes(_session.DataSourceName).Find(keyTypeName);

            if (temp == null) {
                CommonCoreGuard.ThrowOptionalApplicationException("Cannot find keyword type (" + keyTypeName + ").",
                    options);
                return false;
            } else {
                Keyword key = temp.CreateKeyword(_session);
                key.SetValue(value);
                return TryAddKeyword(key, copyOptions, options);
            }
        }

        internal void SetKeywords(KeywordList keywords) {
            TrySetKeywords(keywords, KeywordCopyOptions.Default, FailureOptions.Exception);
        }

        /// <summary>
        /// Replaces current keywords: the package is cleared first, so a failure midway leaves only
        /// the keywords added so far.
        /// </summary>
        internal virtual bool TrySetKeywords(KeywordList keywords, KeywordCopyOptions copyOptions, FailureOptions options) {
            this.OnBeforeKeywordOperation(KeywordOperationType.SetKeyword);
            // A null list fails before anything is cleared.
            if (keywords == null) {
                CommonCoreGuard.ThrowOptionalInvalidOperationException("KeywordList is null.", options);
                return false;
            } else {
                _backingContainer.KeywordPackage.ClearCurrent();

                KeywordTypeList typeList = (KeywordTypeList)this.KeywordTypeContainer.KeywordTypes;

                // Keywords whose type is not on this container are skipped silently rather than
                // failing the whole set.
                foreach (Keyword curKey in keywords) {
                    // This "if" is important, because in a document, if I try to add a keyword to a
                    // field other than that defined by the document field container, the keyword
                    // will not be removed and will be added to the current keyword container
                    KeywordType kwt = (KeywordType)typeList.Find(curKey.KeywordType.ID);
                    // Stops at the first failed add and returns false without restoring cleared
                    // keywords.
                    if (kwt != null && !this.TryAddKeyword(curKey, copyOptions, options)) {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Unlike SetKeywords, this form reports failure by return value instead of throwing.
        /// </summary>
        internal bool TrySetKeywords(KeywordList keywords) {
            return TrySetKeywords(keywords, KeywordCopyOptions.Default, FailureOptions.None);
        }

        public void AddKeywordLocalized(string keyType, string value) {
            this.TryAddKeywordLocalized(keyType, value, KeywordCopyOptions.Default, FailureOptions.Exception);
        }

        /// <summary>
        /// This try form still uses FailureOptions.Exception, so a bad type or value throws instead
        /// of returning false.
        /// </summary>
        public bool TryAddKeywordLocalized(string keyType, string value) {
            return this.TryAddKeywordLocalized(keyType, value, KeywordCopyOptions.Default,  FailureOptions.Exception);
        }

        /// <summary>
        /// Parses the text using the localized format of the keyword's type before adding it.
        /// </summary>
        public bool TryAddKeywordLocalized(string keyType, string value, KeywordCopyOptions copyOptions, FailureOptions options) {
            KeywordType kwt = KeywordType.GetKeywordTypes(_session.DataSourceName).Find(keyType);

            if (kwt == null) {
                CommonCoreGuard.ThrowOptionalApplicationException("Cannot find keyword type(" + keyType + ").", options);
                return false;
            } else {
                Keyword key = kwt.CreateKeyword(_session);
                // Parse failure is reported under the same failure options as a missing type.
                if (!key.TrySetLocalizedString(value, options)) {
                    CommonCoreGuard.ThrowOptionalApplicationException("Could not parse value '" + value + "' for type name: " + keyType, options);
                    return false;
                }
                return TryAddKeyword(key, copyOptions, options);
            }
        }

        public void AddKeywordLocalized(long keyTypeID, string value) {
            this.TryAddKeywordLocalized(keyTypeID, value, KeywordCopyOptions.Default, FailureOptions.Exception);
        }

        /// <summary>
        /// As with the name overload, failures here throw despite the try name.
        /// </summary>
        public bool TryAddKeywordLocalized(long keyTypeID, string value) {
            return this.TryAddKeywordLocalized(keyTypeID, value, KeywordCopyOptions.Default, FailureOptions.Exception);
        }

        public bool TryAddKeywordLocalized(long keyTypeID, string value, KeywordCopyOptions copyOptions, FailureOptions options) {
            KeywordType kwt = KeywordType.GetKeywordTypes(_session.DataSourceName).Find(keyTypeID);
            if (kwt == null) {
                CommonCoreGuard.ThrowOptionalApplicationException("Cannot find keyword type#(" + keyTypeID.ToString() + ").", options);
                return false;
            } else {
                Keyword key = kwt.CreateKeyword(_session);
                if (!key.TrySetLocalizedString(value, options)) {
                    CommonCoreGuard.ThrowOptionalApplicationException("Could not parse value '" + value + "' for type ID: " + keyTypeID.ToString(), options);
                    return false;
                }
                return TryAddKeyword(key, copyOptions, options);
            }
        }

        /// <summary>
        /// Merges directly into the package; OnBeforeKeywordOperation is not raised here.
        /// </summary>
        public void MergeKeywordRecords(KeywordRecordList keywordRecords) {
            _backingContainer.KeywordPackage.MergeKeywordRecords(keywordRecords, KeywordCopyOptions.Default);
        }

        #region IPropertyContainer Members
        /// <summary>
        /// A value that is not a Session sets the session to null rather than throwing.
        /// </summary>
        public object SessionObject {
            get {
                return _session;
            }
            set {
                _session = value as Session;
            }
        }

        public Session Session {
            get {
                return _session;
            }
            set {
                _session = value;
            }
        }

        /// <summary>
        /// An absent key and a key stored with a null value both read as null.
        /// </summary>
        public object this[object key] {
            get {
                if (_propertyBag == null) {
                    return null;
                }

                object value;
                if (_propertyBag.TryGetValue(key, out value)) {
                    return value;
                }

                return null;
            }
            set {
                if (_propertyBag == null) {
                    _propertyBag = new Dictionary<object, object>();
                }

                // Assigning to an existing key overwrites it.
                _propertyBag[key] = value;
            }
        }
        #endregion

        #region IKeywordContainer Members

        public virtual KeywordRecordList KeywordRecords {
            get {
                return _backingContainer.KeywordRecords;
            }
        }

        /// <summary>
        /// Explicit implementation returning the same list as the public KeywordRecords property.
        /// </summary>
        ICoreObjectList<Meldanix.Keywords.IKeywordRecord> Keywords.IKeywordContainer.KeywordRecords {
            get {
                return _backingContainer.KeywordRecords;
            }
        }

        public bool SaveKeywordPackageChanges(KeywordValidationProperties properties) {
            return this._backingContainer.SaveKeywordPackageChanges(properties);
        }

        /// <summary>
        /// Null is rejected here before the add, so the failure options never see a null keyword.
        /// </summary>
        public void AddKeyword(IKeyword keyword) {
            Meldanix.Common.Guard.VerifyArgumentNotNull(keyword, "keyword");
            TryAddKeyword(keyword, KeywordCopyOptions.Default, FailureOptions.Exception);
        }

        public bool TryAddKeyword(IKeyword keyword) {
            Meldanix.Common.Guard.VerifyArgumentNotNull(keyword, "keyword");
            return TryAddKeyword(keyword, KeywordCopyOptions.Default, FailureOptions.None);
        }

        /// <summary>
        /// All add overloads end here, so an override sees every single-keyword add.
        /// </summary>
        public virtual bool TryAddKeyword(IKeyword keyword, KeywordCopyOptions options, FailureOptions failureOptions) {
            this.OnBeforeKeywordOperation(KeywordOperationType.AddKeyword);
            return this._backingContainer.TryAddKeyword(keyword, options, failureOptions);
        }


        public bool TryRemoveKeyword(IKeyword keyword) {
            this.OnBeforeKeywordOperation(KeywordOperationType.RemoveKeyword);
            return this._backingContainer.TryRemoveKeyword(keyword);
        }

        public bool TryRemoveKeywordRecord(IKeywordRecord keywordRecord) {
            this.OnBeforeKeywordOperation(KeywordOperationType.RemoveKeyword);
            return this._backingContainer.TryRemoveKeywordRecord(keywordRecord);
        }

        public void ApplyKeywordRecords(IEnumerable<IKeywordRecord> keywordRecords) {
            this.ApplyKeywordRecords(keywordRecords, KeywordCopyOptions.Default);
        }

        /// <summary>
        /// Both ApplyKeywordRecords overloads pass through here and raise the SetKeyword hook.
        /// </summary>
        public virtual void ApplyKeywordRecords(IEnumerable<IKeywordRecord> keywordRecords, KeywordCopyOptions options) {
            this.OnBeforeKeywordOperation(KeywordOperationType.SetKeyword);
            this._backingContainer.ApplyKeywordRecords(keywordRecords, options);
        }

        public void AddKeywordRecord(IKeywordRecord keywordRecord) {
            TryAddKeywordRecord(keywordRecord, KeywordCopyOptions.Default, FailureOptions.Exception);
        }

        public void AddKeywordRecord(IKeywordRecord keywordRecord, KeywordCopyOptions options) {
            TryAddKeywordRecord(keywordRecord, options, FailureOptions.Exception);
        }

        /// <summary>
        /// Throws on failure like AddKeywordRecord; the true/false result only reflects a
        /// non-throwing outcome.
        /// </summary>
        public bool TryAddKeywordRecord(IKeywordRecord keywordRecord) {
            return TryAddKeywordRecord(keywordRecord, KeywordCopyOptions.Default, FailureOptions.Exception);
        }

        public virtual bool TryAddKeywordRecord(IKeywordRecord keywordRecord, KeywordCopyOptions options, FailureOptions failureOptions) {
            this.OnBeforeKeywordOperation(KeywordOperationType.AddKeyword);
            return this._backingContainer.TryAddKeywordRecord(keywordRecord, options, failureOptions);
        }

        public virtual bool TryGetKeywordRecord(IKeywordRecordType keywordRecordType, Int64 instanceID, out KeywordRecord keywordRecord) {
            this.OnBeforeKeywordOperation(KeywordOperationType.GetKeyword);
            return this._backingContainer.TryGetKeywordRecord(keywordRecordType, instanceID, out keywordRecord);
        }

        /// <summary>
        /// Adapts the concrete record to the interface type; on failure the out value is set to
        /// null.
        /// </summary>
        bool Keywords.IKeywordContainer.TryGetKeywordRecord(IKeywordRecordType keywordRecordType, long instanceID, out IKeywordRecord keywordRecord) {
            KeywordRecord temp;
            if (this.TryGetKeywordRecord(keywordRecordType, instanceID, out temp)) {
                keywordRecord = temp;
                return true;
            } else {
                keywordRecord = null;
                return false;
            }
        }

        /// <summary>
        /// Uses FailureOptions.None, so a failed lookup returns false instead of throwing.
        /// </summary>
        public bool TryGetKeywords(IKeywordType keywordType, out IEnumerable<Keyword> keywordList) {
            return TryGetKeywords(keywordType, FailureOptions.None, out keywordList);
        }

        bool Keywords.IKeywordContainer.TryGetKeywords(IKeywordType keywordType, out IEnumerable<IKeyword> keywordList) {
            IEnumerable<Keyword> keywords;
            if (this.TryGetKeywords(keywordType, out keywords)) {
                keywordList = keywords;
                return true;
            } else {
                keywordList = null;
                return false;
            }
        }

        public virtual bool TryGetKeywords(IKeywordType keywordType, FailureOptions options, out IEnumerable<Keyword> keywordList) {
            this.OnBeforeKeywordOperation(KeywordOperationType.GetKeyword);
            return this._backingContainer.TryGetKeywords(keywordType, options, out keywordList);
        }

        bool Keywords.IKeywordContainer.TryGetKeywords(IKeywordType keywordType, FailureOptions options, out IEnumerable<IKeyword> keywordList) {
            IEnumerable<Keyword> keywords;
            if (this.TryGetKeywords(keywordType, options, out keywords)) {
                keywordList = keywords;
                return true;
            } else {
                keywordList = null;
                return false;
            }
            
        }

        /// <summary>
        /// Returns the first non-blank keyword; blank instances are passed over.
        /// </summary>
        public bool TryGetFirstKeyword(IKeywordType keywordType, out Keyword keyword) {
            return KeywordContainerCommon.TryGetFirstNonBlankKeyword(this.GetKeywordsOfType(keywordType), out keyword);
        }

        bool Keywords.IKeywordContainer.TryGetFirstKeyword(IKeywordType keywordType, out IKeyword keyword) {
            Keyword temp;
            if (this.TryGetFirstKeyword(keywordType, out temp)) {
                keyword = temp;
                return true;
            } else {
                keyword = null;
                return false;
            }
        }

        /// <summary>
        /// Gets the KeywordRecords for a list of KeywordRecordTypes
        /// </summary>
        /// <param name="keywordRecordType">KeywordRecordTypes for which KeywordRecords are desired</param>
        public KeywordRecordList GetKeywordRecordsOfType(IKeywordRecordType keywordRecordType) {
            this.OnBeforeKeywordOperation(KeywordOperationType.GetKeyword);
            return this._backingContainer.GetKeywordRecordsOfType(keywordRecordType);
        }

        ICoreObjectList<IKeywordRecord> Keywords.IKeywordContainer.GetKeywordRecordsOfType(IKeywordRecordType keywordRecordType) {
            return this.GetKeywordRecordsOfType(keywordRecordType);
        }

        /// <summary>
        /// Does not raise OnBeforeKeywordOperation, unlike TryGetKeywords.
        /// </summary>
        public virtual IEnumerable<Keyword> GetKeywordsOfType(IEnumerable<IKeywordType> requestedKeywordTypes) {
            return this._backingContainer.GetKeywordsOfType(requestedKeywordTypes);
        }

        IEnumerable<IKeyword> Keywords.IKeywordContainer.GetKeywordsOfType(IEnumerable<IKeywordType> requestedKeywordTypes) {
            return this.GetKeywordsOfType(requestedKeywordTypes);
        }

        /// <summary>
        /// The type must be a KeywordType, because of the cast to build the single-entry list.
        /// </summary>
        public IEnumerable<Keyword> GetKeywordsOfType(IKeywordType requestedKeywordType) {
            Meldanix.Common.Guard.VerifyArgumentNotNull(requestedKeywordType, "KeywordType");

            KeywordTypeList kwTypes = new KeywordTypeList();
            kwTypes.Add((KeywordType)requestedKeywordType);
            return this.GetKeywordsOfType(kwTypes);
        }

        IEnumerable<IKeyword> Keywords.IKeywordContainer.GetKeywordsOfType(IKeywordType requestedKeywordType) {
            return this.GetKeywordsOfType(requestedKeywordType);
        }

        /// <summary>
        /// The session is passed in, not taken from this container.
        /// </summary>
        public ICoreObjectList<IKeyword> GetSecurityKeywords(ISession session, SecurityKeywordType type) {
            return this._backingContainer.GetSecurityKeywords(session, type);
        }

        #endregion IKeyValues Members

        #region Institution

        /// <summary>
        /// The institution the container belongs to, 0 for none.
        /// </summary>
        public virtual long Institution { get; protected set; }

        /// <summary>
        /// Called once the institution is applied, so that a container can carry it into values it
        /// keeps elsewhere; a container that keeps none does nothing.
        /// </summary>
        public virtual void SetInstitutionalValues()
        {
        }

        /// <summary>
        /// If Institutions are turned on, apply the proper institution ID to the given keyword container
        /// via a system keyword (if the keywordtype for system is already in the container) or apply it
        /// via a KeywordRecord (if the keywordtype for system is not already in the container).
        /// </summary>
        ///<param name="institutionToApplyForSuperUser"></param>
        protected internal void applyInstitutionalData(long? institutionToApplyForSuperUser = null) {
            //Check to see if the InstitutionLevel is turned on
            if ((long)SystemProperties.GetSystemProperties(this.Session.DataSourceName).InstitutionLevel > 1) {
                //The object will need to keep track of the keywords found.  Any that exist for the system keywordType
                //that are not the institution Id or blank are to be set to blank
                long? institution = null;
                // Set when an existing system keyword already holds the institution, so no new one
                // is added below.
                bool found = false;
                
                // The found list is used only when the container's type actually includes the
                // system keyword type.
                bool keywordSet = this.TryGetKeywords(KeywordType.GetSystemKeywordType(this.Session.DataSourceName,
                    SystemKeywordTypes.SystemKeyword), out IEnumerable<Keyword> systemKeywords);

                bool systemKeywordType = this.KeywordTypeContainer.KeywordTypes.Find((long)SystemKeywordTypes.SystemKeyword) != null;
                if (systemKeywordType && keywordSet) {
                    foreach (Keyword systemKeyword in systemKeywords) {
                        // The first non-blank, non-zero value wins; every other system keyword,
                        // including later non-zero ones, is blanked so one institution remains.
                        if (!institution.HasValue && !systemKeyword.IsBlank && systemKeyword.GetValue<long>() != 0) {
                            institution = systemKeyword.GetValue<long>();
                            found = true;
                        }else {
                            systemKeyword.SetBlank();
                        }
                    }
                }

                ///Figure out what the new value will be for the system keyword.  NOTE: If the user is the Super User
                ///then don't set the system keyword to an institutionId that the user doesn't belong to unless it's a
                ///new folder
                if (!institution.HasValue) {
                    // Only reached when no existing keyword supplied an institution.
                    User user = this.Session.User;
                    // A super user gets the passed institution only; with none given it stays
                    // empty and becomes 0.
                    if (user.Settings.InstitutionalSuperUser) {
                        if (institutionToApplyForSuperUser.HasValue)
                            institution = institutionToApplyForSuperUser.Value;
                    } else {
                        institution = user.InstitutionID;
                    }
                }

                // Zero stands for no institution when none could be resolved.
                Institution = institution.HasValue ? institution.Value : 0;

                //If the system keywordType is found on the document type, but it was never set, then set it here
                if (systemKeywordType && !found) {
                    // The new keyword is built from the data source's system keyword type, which
                    // is known to be on this container here.
                    Keyword key = KeywordType.GetKeywordTypes(Session.DataSourceName).Find((long)SystemKeywordTypes.SystemKeyword).CreateKeyword(Session);
                    key.SetValue(Institution);
                    // MergeReplace and Exception: a failed add throws rather than leaving the
                    // institution unset.
                    TryAddKeyword(key, KeywordCopyOptions.MergeReplace, FailureOptions.Exception);
                }

                // Runs after Institution is assigned so it sees the resolved value.
                SetInstitutionalValues();
            }
        }
        #endregion
    }
}

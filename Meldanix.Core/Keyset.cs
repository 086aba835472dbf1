/*
 * Wraps one stored keyset row and exposes its name, ID and flag bits, lazily cached keyword types,
 * and the data operations that depend on those flags. Keyset lists are loaded per data source
 * through KeysetDataAccess, and per session by passing that list to the user keyset loader. The
 * ExpandKeysets overloads each build a strategy suited to their input, copy the expansion
 * properties onto it and run it. Storing and creating keyset data is allowed only for Standard
 * keysets, while searching and counting pick a KeysetDataAccess call by the medical record, chart,
 * master patient index and external flags, checked in that order.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Threading;

using Meldanix.Data.Legacy;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Common.Core.Data;
using Meldanix.Core.Keysets;
using Meldanix.Core.PlatformRuntimeServicesExtensions;
using Meldanix.PlatformRuntimeServices;
using Meldanix.StateStore.Abstractions;
using FenteLor;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// Every property reads from the inherited dataObject, a keywordset row, so a Keyset reflects
    /// the row it was built from; only the keyword type list and the reverse lookup answer are
    /// cached on the instance.
    /// </summary>
    public class Keyset : CoreDataObjectContainerDataSourceBased<keywordset>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById,
        IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, IKeysetDataObject, ICoreDataObject, INameLocalized,
        Meldanix.Keywords.IKeywordTypeContainer, ILockable, IKeyset, ICoreObject
    {
        /// <summary>
        /// Static loader handed to CoreUtility.GetDatasourceCollection by GetKeysets(string); it
        /// calls load with the data source name to build the list.
        /// </summary>
        private static DatasourceLoader<KeysetList> _loader =
            new DatasourceLoader<KeysetList>(load);
        /// <summary>
        /// Static loader handed to CoreUtility.GetSessionCollection by GetKeysets(Session); it
        /// calls sessionLoader with the session.
        /// </summary>
        private static SessionLoader<KeysetList> _sessionLoader =
            new SessionLoader<KeysetList>(sessionLoader);


        /// <summary>
        /// Cache for the KeywordTypes getter, filled on first read under _syncRoot and reused after
        /// that.
        /// </summary>
        private Meldanix.Common.Core.Keywords.KeywordTypeList _keywordTypes;
        private object _syncRoot = new object();

        /// <summary>
        /// Values are single bits that combine in the stored flags column. For example, a stored
        /// value of 2052 is 2048 + 4, so RespectSecurityKeywords and AllowMultipleSelect are both
        /// true, while Standard is still true because none of its excluded bits is set.
        /// </summary>
        [Flags]
        public enum KeysetFlags : long
        {
            Institutional = 1,
            UniquePrimary = 2,
            MultiSelect = 4,
            ReadOnlySecondaries = 8,
            KeygroupNullable = 16,
            External = 32,
            KeygroupDocumentDateIncluded = 64,
            ChartBased = 128,
            ExpandAllMatches = 512,
            DBViewBased = 1024,
            RespectSecurityKeywords = 2048,
            ReplaceExistingKeywords = 4096,
            MedicalRecordBased = 8192,
            MasterPatientIndexBased = 16384,
            FHIRBased = 32768,
        }

        /// <summary>
        /// This is not a flags enum; each value is one choice. Update and Insert are aliases, so
        /// Update equals RowUpdate (1) and Insert equals AddOnly (3), and either name can be passed
        /// to StoreData.
        /// </summary>
        public enum StoreDataType : long
        {
            RowUpdate = 1,
            ColumnUpdate = 2,
            AddOnly = 3,
            ExternalTable = 4,
            FailIfAlreadyExists = 5,
            KeysetTable = 6,
            None = 0,
            // The workflow keyset tasks' names for updating an existing row and adding a new one.
            Update = RowUpdate,
            Insert = AddOnly,
        }

        /// <summary>
        /// Marked obsolete with the error flag, so any source that calls new Keyset() fails to
        /// compile.
        /// </summary>
        [Obsolete("Do not use.", true)]
        public Keyset()
        { 
        }

        /// <summary>
        /// The datasource-wide list, obtained through CoreUtility under CacheKey.KeysetList, with
        /// load supplied as the way to build it.
        /// </summary>
        public static Core.KeysetList GetKeysets(string datasource)
        {
            return CoreUtility.GetDatasourceCollection<KeysetList>(datasource, _loader, CacheKey.KeysetList);
        }
        /// <summary>
        /// Same cache key as the data source overload, but routed through the session collection
        /// and sessionLoader, so the result can differ per user.
        /// </summary>
        public static Core.KeysetList GetKeysets(Session session)
        {
            return CoreUtility.GetSessionCollection<KeysetList>(session, _sessionLoader, CacheKey.KeysetList);
        }

        /// <summary>
        /// Reads every keyset for the data source through KeysetDataAccess.
        /// </summary>
        private static KeysetList load(string datasource)
        {
            KeysetDataAccess ksdObj = new KeysetDataAccess(datasource);
            return ksdObj.GetKeysets();
        }
        /// <summary>
        /// Starts from the datasource-wide list for the session's data source, then lets
        /// User.LoadAndGetUserKeysets produce the session's list from it.
        /// </summary>
        private static KeysetList sessionLoader(Session session)
        {
            KeysetList kl = GetKeysets(session.DataSourceName);
            return User.LoadAndGetUserKeysets(session, kl);
        }

        /// <summary>
        /// Looks up a translation by data source, Keyset configuration type and ID; when none
        /// exists, the plain Name is returned instead of null.
        /// </summary>
        public string NameLocalized
        {
            get
            {
                LocalizedConfigItem localizedName = LocalizedConfigItem.GetLocalizedName(DataSourceName, ConfigurationItemType.Keyset, ID);
                if (localizedName == null)
                {
                    return Name;
                }
                return localizedName.TranslatedValue;
            }
        }

        /// <summary>
        /// All ExpandKeysets overloads end in expand, which copies the properties onto the strategy
        /// before calling Expand; this one works directly on keyword records.
        /// </summary>
        public static void ExpandKeysets(
            Session session,
            Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecords,
            KeysetExpansionProperties properties)
        {
            expand(
                new KeywordRecordExpansionStrategy(session, keywordRecords),
                properties);
        }

        public static void ExpandKeysets(
            Session session,
            KeywordList keywords,
            KeysetExpansionProperties properties)
        {
            // Expansion runs inside the list's WritableContext, and the using block disposes that
            // context whether expand returns or throws.
            using (keywords.WritableContext())
            {
                expand(new KeywordExpansionStrategy(session, keywords), properties);
            }
        }

        public static void ExpandKeysets(
            Session session,
            IDocumentType documentType,
            Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecords,
            KeysetExpansionProperties keysetExpansionProps)
        {
            // The strategy gets state store access from the session's platform services, keyed by
            // a new Guid, so each call starts with its own key.
            IStateStore stateStore = PlatformRuntimeServicesFactory.Instance.GetServices(session.AsAuthContext()).StateStore;
            DocumentTypeExpansionStrategy strategy = new DocumentTypeExpansionStrategy(session, new KeysetValueListStateStoreAccess(stateStore, Guid.NewGuid()), documentType, keywordRecords);
            expand(strategy, keysetExpansionProps);
        }

        /// <summary>
        /// Takes a strategy the caller already built, for example one already passed to
        /// KeysetExpanded, and runs the same copy-then-Expand sequence.
        /// </summary>
        public static void ExpandKeysets(DocumentTypeExpansionStrategy strategy, KeysetExpansionProperties keysetExpansionProps)
        {
            expand(strategy, keysetExpansionProps);
        }

        /// <summary>
        /// Copies the properties first so the check sees the same keyset ID, instances and options
        /// that Expand would use; it only asks the strategy and never calls Expand.
        /// </summary>
        public static bool KeysetExpanded(DocumentTypeExpansionStrategy strategy, KeysetExpansionProperties properties)
        {
            copyExpansionPropertiesToStrategy(strategy, properties);
            return strategy.KeysetExpanded();
        }

        public static void ExpandKeysets(
            Session session,
            Document document,
            KeysetExpansionProperties properties)
        {
            // Same state store setup as the document type overload: a fresh Guid per call for the
            // value list access.
            IStateStore stateStore = PlatformRuntimeServicesFactory.Instance.GetServices(session.AsAuthContext()).StateStore;
            expand(new DocumentExpansionStrategy(session, new KeysetValueListStateStoreAccess(stateStore, Guid.NewGuid()), document), properties);
        }

        /// <summary>
        /// Every strategy setting comes from here, so a new field on KeysetExpansionProperties has
        /// no effect until it is copied. Some names differ: KeysetRecordInstance goes to
        /// KeywordRecordInstanceID and AllowMultipleExpansion goes to AllowMultipleExpansions.
        /// </summary>
        private static void copyExpansionPropertiesToStrategy(
            KeysetExpansionStrategy strategy,
            KeysetExpansionProperties properties)
        {
            strategy.KeysetID = properties.KeysetID;
            strategy.KeywordRecordInstanceID = properties.KeysetRecordInstance;
            strategy.KeysetExpansionOptions = properties.KeysetExpansionOptions;
            strategy.KeysetDataInstanceID = properties.KeysetDataInstanceID;
            strategy.RemoveBlanks = properties.RemoveBlanks;
            strategy.RemoveDuplicates = properties.RemoveDuplicates;
            strategy.AllowMultipleExpansions = properties.AllowMultipleExpansion;
            strategy.DoMultiKeyReplacementForDefaultStrategy = properties.DoMultiKeyReplacementForDefaultStrategy;
        }

        /// <summary>
        /// Copying must come before Expand, because the strategy reads these values while
        /// expanding.
        /// </summary>
        private static void expand(
            KeysetExpansionStrategy strategy,
            KeysetExpansionProperties properties)
        {
            copyExpansionPropertiesToStrategy(strategy, properties);
            strategy.Expand();
        }

        #region Properties

        /// <summary>
        /// Raw stored name; NameLocalized is the translated form.
        /// </summary>
        public string Name
        {
            get { return dataObject.keysetname; }
        }

        /// <summary>
        /// The keysettablenum column; it also serves as LockKeyID, as the key in the reverse lookup
        /// match, and in the CreateKeysetData error message.
        /// </summary>
        public long ID
        {
            get
            {
                return dataObject.keysettablenum;
            }
        }

        /// <summary>
        /// Any nonzero value in tablecreated counts as true, not only 1.
        /// </summary>
        public bool TableCreated
        {
            get
            {
                if (dataObject.tablecreated != 0)
                    return true;
                else
                    return false;

            }
        }

        /// <summary>
        /// Direct cast of the stored long, so bits without a named member are kept and stay visible
        /// to bitwise tests.
        /// </summary>
        public KeysetFlags Flags
        {
            get { return (KeysetFlags)dataObject.flags; }
        }

        /// <summary>
        /// Read from its own column, separate from the Flags bits.
        /// </summary>
        public Meldanix.Keywords.ExternalKeysetType KeysetType
        {
            get { return (Meldanix.Keywords.ExternalKeysetType)dataObject.keywordsettype; }
        }

        /// <summary>
        /// Each flag property masks one bit and compares it with that bit, so other bits in the
        /// value do not change the answer.
        /// </summary>
        public bool AllowMultipleSelect
        {
            get
            {
                return (Flags & KeysetFlags.MultiSelect) == KeysetFlags.MultiSelect;
            }
        }

        public bool MedicalRecordBased
        {
            get
            {
                return (Flags & KeysetFlags.MedicalRecordBased) == KeysetFlags.MedicalRecordBased;
            }
        }

        public bool FHIRBased
        {
            get
            {
                return (Flags & KeysetFlags.FHIRBased) == KeysetFlags.FHIRBased;
            }
        }

        public bool ChartBased
        {
            get
            {
                return (Flags & KeysetFlags.ChartBased) == KeysetFlags.ChartBased;
            }
        }

        public bool MasterPatientIndexBased
        {
            get
            {
                return (Flags & KeysetFlags.MasterPatientIndexBased) == KeysetFlags.MasterPatientIndexBased;
            }
        }

        public bool ExpandAllMatches
        {
            get
            {
                return (Flags & KeysetFlags.ExpandAllMatches) == KeysetFlags.ExpandAllMatches;
            }
        }

        public bool ReadOnlySecondaries
        {
            get
            {
                return (Flags & KeysetFlags.ReadOnlySecondaries) == KeysetFlags.ReadOnlySecondaries;
            }
        }

        public bool ReplaceExistingKeywords
        {
            get
            {
                return (Flags & KeysetFlags.ReplaceExistingKeywords) == KeysetFlags.ReplaceExistingKeywords;
            }
        }

        public bool Institutional
        {
            get
            {
                return (Flags & KeysetFlags.Institutional) == KeysetFlags.Institutional;
            }
        }

        public bool External
        {
            get { return (Flags & KeysetFlags.External) == KeysetFlags.External; }
        }

        public bool RespectSecurityKeywords
        {
            get
            {
                return (Flags & KeysetFlags.RespectSecurityKeywords) == KeysetFlags.RespectSecurityKeywords;
            }
        }

        public bool DatabaseViewBased
        {
            get { return (Flags & KeysetFlags.DBViewBased) == KeysetFlags.DBViewBased; }
        }

        /// <summary>
        /// True only when none of the External, MedicalRecordBased, ChartBased, DBViewBased and
        /// MasterPatientIndexBased bits are set; MultiSelect, FHIRBased and the rest are ignored.
        /// For example, flags 4 gives true and flags 36 (32 + 4) gives false. StoreData,
        /// StoreDataIfItDoesntExist and TryCreateKeysetData all require it.
        /// </summary>
        public bool Standard
        {
            get
            {
                return
                 !External &&
                 !MedicalRecordBased &&
                 !ChartBased &&
                 !DatabaseViewBased &&
                 !MasterPatientIndexBased;
            }
        }


        /// <summary>
        /// True when any of the chart, medical record or master patient index bits is set; database
        /// view and external keysets are not included.
        /// </summary>
        public bool MedicalBased
        {
            get
            {
                return ChartBased || MedicalRecordBased || MasterPatientIndexBased;
            }
        }


        /// <summary>
        /// A list of KeywordTypes associated with this Keyset.
        /// </summary>
        public Meldanix.Common.Core.Keywords.KeywordTypeList KeywordTypes
        {
            // Double-checked locking: the outer null test avoids taking the lock once the list
            // exists, and the inner test stops a second thread from fetching again after waiting.
            // Interlocked.Exchange assigns the reference atomically. The list comes from the
            // datasource-wide KeysetXKeywordType mapping, filtered to this keyset.
            get
            {
                if (_keywordTypes == null)
                {
                    lock (_syncRoot)
                    {
                        if (_keywordTypes == null)
                        {
                            Interlocked.Exchange(ref _keywordTypes, KeysetXKeywordType.GetKeysetXKeywordTypes(DataSourceName).GetKeywordTypesForKeyset(DataSourceName, this));
                        }
                    }
                }
                return _keywordTypes;
            }
        }

        /// <summary>
        /// Both explicit interface members return the same cached list as the public KeywordTypes
        /// property.
        /// </summary>
        Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordType> Meldanix.Keywords.IKeywordTypeContainer.KeywordTypes
        {
            get { return KeywordTypes; }
        }

        Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordType> IKeyset.KeywordTypes
        {
            get { return KeywordTypes; }
        }

        /// <summary>
        /// The ID of the primary keyword type associated with this Keyset.
        /// </summary>
        public long PrimaryKeywordTypeID
        {
            // The first entry of KeywordTypes is treated as the primary type, so list order
            // decides it; with no keyword types the result is -1, never an exception.
            get
            {
                long id = -1;
                if (KeywordTypes.Count > 0)
                {
                    id = KeywordTypes[0].ID;
                }

                return id;
            }
        }

        /// <summary>
        /// The stored filterid; the external search in FindData passes the same column.
        /// </summary>
        public long WorkviewFilterID
        {
            get
            {
                return this.dataObject.filterid;
            }
        }

        /// <summary>
        /// The primary keyword type associated with this Keyset.
        /// </summary>
        public KeywordType PrimaryKeywordType
        {
            // Same first-entry rule as PrimaryKeywordTypeID, but null rather than -1 when the list
            // is empty; FindData(string) relies on that null.
            get { return KeywordTypes.Count > 0 ? KeywordTypes[0] : null; }
        }
        /// <summary>
        /// A null value means not yet computed; after the first read it holds true or false for the
        /// life of the instance.
        /// </summary>
        private bool? _isReverseEnabled;

        /// <summary>
        /// Retreives whether or not this Keyset is enabled for reverse keyset lookup.
        /// </summary>
        public bool IsReverseKeysetEnabled
        {
            // Computed once under a lock on the instance: it is true if any reverse lookup
            // configuration for the data source has PrimaryKeysetID equal to this ID, and the scan
            // stops at the first match. Otherwise it is set to false, so configurations changed
            // later are not seen by this instance.
            get
            {
                if (_isReverseEnabled == null)
                {
                    lock (this)
                    {
                        if (_isReverseEnabled == null)
                        {
                            foreach (ReverseKeysetLookupConfiguration config in
                               ReverseKeysetLookupConfiguration.GetReverseKeysetLookupConfigurations(DataSourceName))
                            {
                                if (config.PrimaryKeysetID == this.ID)
                                {
                                    _isReverseEnabled = true;
                                    break;
                                }
                            }

                            if (_isReverseEnabled == null)
                            {
                                _isReverseEnabled = false;
                            }
                        }
                    }
                }

                return (bool)_isReverseEnabled;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Retrieves all KeysetData objects to which this keyset has access,
        /// based upon the supplied Session.
        /// </summary>
        /// <returns></returns>
        public KeysetDataResults GetKeysetData(Session session)
        {
            // External keysets return empty results without any data access; others query with an
            // empty keyword list and wildcards off.
            if (!External)
            {
                KeysetDataAccess ksd = new KeysetDataAccess(session);
                return ksd.GetResults(this, new KeywordList(), false);
            }
            return new KeysetDataResults();
        }

        /// <summary>
        /// Stores the KeysetData for this Keyset.
        /// </summary>
        /// <param name="data">The contain ksd to be stored.</param>
        /// <param name="storeType">The kind of update to perform when storing.</param>
        /// <returns>
        ///		true for success
        ///		false for failure
        /// </returns>
        public bool StoreData(Session session, KeysetData data, StoreDataType storeType)
        {
            // Non-Standard keysets return false and leave data unchanged. For Standard ones the
            // StoreType is always assigned, but Save runs only when data is dirty; true is
            // returned even when nothing was saved.
            if (Standard)
            {
                data.StoreType = storeType;
                if (data.IsDirty)
                {
                    KeysetDataAccess ksd = new KeysetDataAccess(session);
                    ksd.Save(data);
                    // After saving, the dirty and new markers on each value and the new marker on
                    // the data are cleared, so a second StoreData with no edits skips Save.
                    foreach (KeysetValue ksdKw in data.KeysetValues)
                    {
                        ksdKw.IsDirty = false;
                        ksdKw.IsNew = false;
                    }
                    data.IsNew = false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Stores a row built from the keywords only when no equal row exists. It returns false
        /// when the keyset is not Standard, the lock is not obtained, the keywords cannot be mapped
        /// to values, or a duplicate is found; otherwise it returns StoreData's result.
        /// </summary>
        public bool StoreDataIfItDoesntExist(Session session, KeywordList data)
        {
            if (!Standard)
            {
                return false;
            }

            LockManager lockManager = new LockManager(session);
            LockableItem returnedLock = null;
            try
            {
                // Short-circuit evaluation means returnedLock's status is checked only after
                // TryLock succeeds; an item returned in any state other than Locked also ends the
                // call with false.
                if (lockManager.TryLock(new LockableItem(session, (ILockable)this),
                        out returnedLock) == false
                    || returnedLock.LockStatus != Meldanix.Common.Core.LockStatus.Locked)
                {
                    return false;
                }

                // Cannot throw here, because CreateKeysetData fails only for non-Standard keysets
                // and those were rejected above.
                KeysetData ksd = CreateKeysetData(session);

                if (ksd == null || (ksd.SetKeysetValuesFromKeywords(data) == false))
                {
                    return false;
                }

                // The search runs with the keyset security keyword check overridden, so rows the
                // session could not otherwise see still count as existing; the override ends
                // before the store.
                using (session.Security.OverrideKeysetSecurtyKeywordCheck())
                {
                    KeysetDataAccess ksd2 = new KeysetDataAccess(session);
                    foreach (KeysetData data2 in ksd2.GetResults(this, data, false))
                    {
                        // KeysetData.Equals decides what counts as a duplicate; one match stops
                        // the search and returns false.
                        if (data2.Equals(ksd))
                        {
                            return false;
                        }
                    }
                }

                // The store happens while the keyset lock is still held, so the check and the
                // write run under the same lock.
                return StoreData(session, ksd, StoreDataType.RowUpdate);
            }
            finally
            {
                // The finally block releases the lock only when one was actually obtained, on
                // every return path and on exceptions.
                if (returnedLock != null && returnedLock.LockStatus == Meldanix.Common.Core.LockStatus.Locked)
                {
                    lockManager.TryUnlock(returnedLock);
                }
            }
        }

        /// <summary>
        /// Deletes the instance of KeysetData from persistent storage.
        /// </summary>
        /// <param name="ksd">The KeysetData instance to be deleted.</param>
        public bool DeleteKeysetData(
            Session session,
            KeysetData ksd)
        {
            // There is no Standard check here; deletion is handed straight to KeysetDataAccess.
            KeysetDataAccess ksda = new KeysetDataAccess(session);
            return ksda.Delete(ksd);
        }

        /// <summary>
        /// Casts the interface arguments to the concrete types, so any other ISession or
        /// IKeysetData implementation causes an InvalidCastException.
        /// </summary>
        bool IKeyset.DeleteKeysetData(
            ISession session,
            Meldanix.IKeysetData ksd)
        {
            return DeleteKeysetData(
                (Session)session,
                (KeysetData)ksd);
        }

        /// <summary>
        /// Throwing wrapper over TryCreateKeysetData; for a non-Standard keyset with ID 12 the
        /// message reads "Could not create KeysetData for Keyset: 12".
        /// </summary>
        public KeysetData CreateKeysetData(Session session)
        {
            KeysetData ksd;
            if (TryCreateKeysetData(session, out ksd))
            {
                return ksd;
            }

            throw new System.InvalidOperationException("Could not create KeysetData for Keyset: " + ID);
        }

        /// <summary>
        /// The session is checked for null before the cast, so a null session fails in Guard rather
        /// than later.
        /// </summary>
        IKeysetData IKeyset.CreateKeysetData(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            return CreateKeysetData((Session)session);
        }

        /// <summary>
        /// Creates a new, unpersisted instance of KeysetData.
        /// </summary>
        /// <returns></returns>
        public bool TryCreateKeysetData(
            Session session,
            out KeysetData ksd)
        {
            // IsNew is set so the data is treated as unpersisted; StoreData clears it after a
            // successful save.
            if (Standard)
            {
                ksd = new KeysetData(session, this);
                ksd.IsNew = true;
                return true;
            }
            // The out value is null whenever false is returned.
            ksd = null;
            return false;
        }

        /// <summary>
        /// Finds all records stored in the database that match the Keyset.
        /// </summary>
        public KeysetDataResults FindData(Session session, string value)
        {
            // Defaults: no wildcards and no institution filter.
            return FindData(session, value, false, null);
        }

        IKeysetDataResults IKeyset.FindData(ISession session, string value)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            return FindData((Session)session, value);
        }

        IKeysetDataResults IKeyset.FindData(ISession session, IEnumerable<Meldanix.Keywords.IKeyword> keywordList, bool useWildCards)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(keywordList, "keywordList");
            // Each IKeyword is cast to Keyword, so the list must hold Keyword instances; the
            // search uses the KeywordList overload with permission checks on.
            return FindData((Session)session, new KeywordList(System.Linq.Enumerable.Cast<Keyword>(keywordList)), useWildCards);
        }

        public KeysetDataResults FindData(Session session, Keyword keyword)
        {
            return FindData(session, keyword, false, null);
        }

        IKeysetDataResults IKeyset.FindData(ISession session, Meldanix.Keywords.IKeyword keyword)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(keyword, "keyword");
            return FindData((Session)session, (Keyword)keyword);
        }

        /// <summary>
        /// Finds all records stored in the database that match the Keyset.  Allows the setting
        /// of Wildcard flag for open queries if active.
        /// </summary>
        public KeysetDataResults FindData(
            Session session,
            string value,
            bool useWildCards,
            long? institutionID
            )
        {
            // PrimaryKeywordType is null when the keyset has no keyword types; that, or an empty
            // or null value, gives empty results.
            KeywordType primaryType = PrimaryKeywordType;
            Keyword keyword = primaryType == null ? null : primaryType.CreateKeyword((ISession)session);
            if (keyword == null || string.IsNullOrEmpty(value))
            {
                return new KeysetDataResults();
            }
            else
            {
                // The value is stored on a keyword of the primary type, so a string search always
                // matches against the primary keyword type.
                keyword.SetNormalizedString(value);
                return FindData(session, keyword, useWildCards, institutionID);
            }
        }

        public KeysetDataResults FindData(Session session, Keyword keyword, bool useWildCards, long? institutionID)
        {
            // A blank keyword returns empty results before any external or database access.
            if (keyword.IsBlank)
            {
                return new KeysetDataResults();
            }

            if (External)
            {
                // For external keysets the connection value is decrypted from the row's
                // cryptotype, initvectordata and connectstring, using a CryptoHelper for this data
                // source in the External context. The query then gets the keyword's normalized
                // string, vbscriptnum, the decrypted value, selectstring, unityopernum and
                // filterid from the row.
                Data.CryptoDataAccessProvider dataAccessProvider = (Data.CryptoDataAccessProvider)DataSourceName;
                CryptoHelper helper = CryptoHelper.CreateCryptoHelper(dataAccessProvider, CryptoContext.External);

                CryptoProperties cp = new CryptoProperties();
                cp.AlgorithmID = this.dataObject.cryptotype;
                cp.Entropy = this.dataObject.initvectordata;
                cp.EncryptedValue = this.dataObject.connectstring;

                string unencryptedValue = helper.Decrypt(cp);
                KeysetDataAccess ksdAccess = new KeysetDataAccess(session);
                return ksdAccess.GetExternalResults(this, keyword.NormalizedString, this.dataObject.vbscriptnum, unencryptedValue,
                    this.dataObject.selectstring, this.dataObject.unityopernum, this.dataObject.filterid);
            }
            else
            {
                // Non-external searches build a keyword list. When an institution ID is given, an
                // Institution system keyword is added with the ID as text, so 42 becomes "42" and
                // both keywords go into the query.
                KeywordList keywordList = new KeywordList();
                keywordList.Add(keyword);
                if (institutionID.HasValue)
                {
                    Keyword institutionKeyword = KeywordType.FromID(session.DataSourceName, (long)Meldanix.Keywords.SystemKeywordTypes.Institution).CreateKeyword(session);
                    institutionKeyword.SetNormalizedString(institutionID.Value.ToString());
                    keywordList.Add(institutionKeyword);
                }
                return FindData(session, keywordList, useWildCards);
            }
        }

        /// <summary>
        /// Interface entry point: the session is checked for null, then cast to Session.
        /// </summary>
        public IKeysetDataResults FindData(
            ISession session,
            long keysetDataNum)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            return FindData((Session)session, keysetDataNum);
        }

        /// <summary>
        /// Determines which method to call in KeysetAccess to query using
        /// the Keyset data num.
        /// </summary>
        /// <param name="session">The Session object with which to execute the query.</param>
        /// <param name="keysetDataNum">The Keyset data num to use for the query.</param>
        /// <returns>A KeysetDataResults of the matching objects.</returns>
        public KeysetDataResults FindData(
            Session session,
            long keysetDataNum)
        {
            // The flags are checked in a fixed order: medical record, then chart, then master
            // patient index, then the general query. A keyset with both the medical record and
            // chart bits takes the medical record path. External has no branch here, unlike the
            // KeywordList overload.
            KeysetDataAccess ksdAccess = new KeysetDataAccess(session);
            KeysetDataResults resList;

            if (MedicalRecordBased)
            {
                resList = ksdAccess.GetResultsMedicalRecordBasedKeyset(this, keysetDataNum);
            }
            else if (ChartBased)
            {
                resList = ksdAccess.GetResultsChartBasedKeyset(this, keysetDataNum);
            }
            else if (MasterPatientIndexBased)
            {
                resList = ksdAccess.GetResultsMasterPatientIndexBasedKeyset(this, keysetDataNum);
            }
            else
            {
                resList = ksdAccess.GetResults(this, keysetDataNum);
            }

            return resList;
        }

        /// <summary>
        /// Determines which method to call in KeysetAccess to execute the query based
        /// on the properties of the keyset.
        /// </summary>
        /// <param name="session">The Session object with which to execute the query.</param>
        /// <param name="keywords">The keywords to use for the query.</param>
        /// <param name="useWildCards">Whether wildcards are allowed.</param>
        /// <param name="checkPermissions">False reads chart based keysets without security checks.</param>
        /// <returns>A KeysetDataResults of the matching objects.</returns>
        public KeysetDataResults FindData(
            Session session,
            KeywordList keywords,
            bool useWildCards = false,
            bool checkPermissions = true)
        {
            // An empty keyword list returns empty results before any flag is checked. External
            // keysets also return empty results here, but only after the three medical branches,
            // and database view keysets fall through to the general query.
            KeysetDataAccess ksdAccess = new KeysetDataAccess(session);
            KeysetDataResults resList = null;

            if (keywords.Count == 0)
            {
                resList = new KeysetDataResults();
            }
            else if (MedicalRecordBased)
            {
                resList = ksdAccess.GetResultsMedicalRecordBasedKeyset(this, keywords, useWildCards);
            }
            else if (ChartBased)
            {
                // checkPermissions is inverted because the chart call takes a flag that means skip
                // the checks; the other branches ignore the parameter.
                resList = ksdAccess.GetResultsChartBasedKeyset(this, keywords, useWildCards, !checkPermissions);
            }
            else if (MasterPatientIndexBased)
            {
                resList = ksdAccess.GetResultsMasterPatientIndexBasedKeyset(this, keywords, useWildCards);
            }
            else if (External)
            {
                resList = new KeysetDataResults();
            }
            else
            {
                resList = ksdAccess.GetResults(this, keywords, useWildCards);
            }

            return resList;
        }

        /// <summary>
        /// Same branch order as FindData, but with no empty-list or External short-circuit, so
        /// every call reaches a count query.
        /// </summary>
        public long CountResults(
            Session session,
            KeywordList keywords,
            bool useWildCards)
        {
            KeysetDataAccess ksdAccess = new KeysetDataAccess(session);
            if (MedicalRecordBased)
            {
                return ksdAccess.GetMedicalRecordBasedKeysetResultCount(this, keywords, useWildCards);
            }
            else if (ChartBased)
            {
                return ksdAccess.GetChartBasedKeysetResultCount(this, keywords, useWildCards);
            }
            else if (MasterPatientIndexBased)
            {
                return ksdAccess.GetMasterPatientIndexBasedKeysetResultCount(this, keywords, useWildCards);
            }
            else
            {
                return ksdAccess.GetResultsCount(this, keywords, useWildCards);
            }
        }

        /// <summary>
        /// Only one keyword record type per keyset is possible.  Always return a KeywordRecordType with an ID of 0
        /// </summary>
        public Meldanix.Common.Core.Keywords.KeywordRecordType GetKeywordRecordType()
        {
            // A new record type is built on each call, always with ID 0 and the name "Standalone",
            // and it carries the keyset's KeywordTypes list.
            return new Meldanix.Common.Core.Keywords.KeywordRecordType(0, "Standalone", KeywordTypes);
        }

        #endregion

        #region IKeysetDataObject interface methods.

        /// <summary>
        /// The setters write into the data row, so setting keysettablenum also changes ID and
        /// LockKeyID on this instance.
        /// </summary>
        long IKeysetDataObject.keysettablenum
        {
            get { return dataObject.keysettablenum; }
            set { dataObject.keysettablenum = value; }
        }

        string IKeysetDataObject.keysetname
        {
            get { return dataObject.keysetname; }
            set { dataObject.keysetname = value; }
        }

        /// <summary>
        /// Read-only and derived from KeywordTypes, so it is -1 when the keyset has no keyword
        /// types.
        /// </summary>
        long IKeysetDataObject.primarykeywordtypeid
        {
            get { return PrimaryKeywordTypeID; }
        }

        #endregion

        #region IKeywordTypeContainer stubbed methods

        public Meldanix.Common.Core.Keywords.KeywordTypeList AutoDisplayKeywordTypes
        {
            get { throw new NotImplementedException(); }
        }
        Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordType> Meldanix.Keywords.IKeywordTypeContainer.AutoDisplayKeywordTypes
        {
            get { return AutoDisplayKeywordTypes; }
        }

        /// <summary>
        /// A new one-entry list is built on each read, holding GetKeywordRecordType's result.
        /// </summary>
        public Meldanix.Common.Core.Keywords.KeywordRecordTypeList KeywordRecordTypes
        {
            get
            {
                Meldanix.Common.Core.Keywords.KeywordRecordTypeList theList = new Meldanix.Common.Core.Keywords.KeywordRecordTypeList();
                theList.Add(GetKeywordRecordType());
                return theList;
            }
        }
        Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordRecordType> Meldanix.Keywords.IKeywordTypeContainer.KeywordRecordTypes
        {
            get { return KeywordRecordTypes; }
        }

        public Meldanix.Keywords.KeyQueryType KeywordQueryType
        {
            get { throw new NotImplementedException(); }
        }

        public Meldanix.Common.Core.Keywords.KeywordTypeList ReadOnlyKeywordTypes
        {
            get { throw new NotImplementedException(); }
        }
        Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordType> Meldanix.Keywords.IKeywordTypeContainer.ReadOnlyKeywordTypes
        {
            get { return ReadOnlyKeywordTypes; }
        }

        public Meldanix.Common.Core.Keywords.KeywordTypeList HiddenKeywordTypes
        {
            get { throw new NotImplementedException(); }
        }
        Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordType> Meldanix.Keywords.IKeywordTypeContainer.HiddenKeywordTypes
        {
            get { return HiddenKeywordTypes; }
        }

        public Meldanix.Common.Core.Keywords.KeywordTypeList SecurityMaskedKeywordTypes
        {
            get { throw new NotImplementedException(); }
        }
        Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordType> Meldanix.Keywords.IKeywordTypeContainer.SecurityMaskedKeywordTypes
        {
            get { return SecurityMaskedKeywordTypes; }
        }

        public Meldanix.Common.Core.Keywords.KeywordTypeList GetHiddenKeywordTypes(ISession session)
        {
            throw new NotImplementedException();
        }

        Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordType> Meldanix.Keywords.IKeywordTypeContainer.GetHiddenKeywordTypes(ISession session)
        {
            return GetHiddenKeywordTypes(session);
        }

        public Meldanix.Common.Core.Keywords.KeywordTypeList GetReadOnlyKeywordTypes(ISession session)
        {
            throw new NotImplementedException();
        }
        Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordType> Meldanix.Keywords.IKeywordTypeContainer.GetReadOnlyKeywordTypes(ISession session)
        {
            return GetReadOnlyKeywordTypes(session);
        }

        public Meldanix.Common.Core.Keywords.KeywordTypeList GetSecurityMaskedKeywordTypes(ISession session)
        {
            throw new NotImplementedException();
        }

        Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordType> Meldanix.Keywords.IKeywordTypeContainer.GetSecurityMaskedKeywordTypes(ISession session)
        {
            return GetSecurityMaskedKeywordTypes(session);
        }

        public bool IsKeywordTypeHiddenForSession(ISession session, Meldanix.Keywords.IKeywordType keywordType)
        {
            throw new NotImplementedException();
        }

        public bool IsKeywordTypeReadOnlyForSession(ISession session, Meldanix.Keywords.IKeywordType keywordType)
        {
            throw new NotImplementedException();
        }

        public bool IsKeywordTypeSecurityMaskedForSession(ISession session, Meldanix.Keywords.IKeywordType keywordType)
        {
            throw new NotImplementedException();
        }

        public bool GetKeywordRecordTypeForKeywordType(KeywordType keywordType, out Meldanix.Common.Core.Keywords.KeywordRecordType keywordGroupType)
        {
            throw new NotImplementedException();
        }
        bool Meldanix.Keywords.IKeywordTypeContainer.GetKeywordRecordTypeForKeywordType(Meldanix.Keywords.IKeywordType keywordType, out Meldanix.Keywords.IKeywordRecordType keywordGroupType)
        {
            throw new NotImplementedException();
          }

        #endregion
        #region ILockable interface methods.
        /// <summary>
        /// LockManager identifies the lock by this key together with the Keyset LockType, as
        /// StoreDataIfItDoesntExist uses them.
        /// </summary>
        public long LockKeyID
        {
            get { return ID; }
        }

        public Meldanix.Common.Core.LockType LockType
        {
            get { return Meldanix.Common.Core.LockType.Keyset; }
        }

        /// <summary>
        /// Returns the current local time on every read, not a stored value.
        /// </summary>
        public DateTime LockTime
        {
            get { return System.DateTime.Now; }
        }

        #endregion
    }
}

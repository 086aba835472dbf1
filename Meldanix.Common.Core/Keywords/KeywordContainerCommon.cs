/*
 * Keeps one container's keywords behind IKeywordContainer. Reads and changes go to a
 * KeywordPackage that is built from a fresh provider callback the first time it is needed and kept
 * until InvalidatePackage drops it. Identity and settings such as ID, Name, the type container,
 * the modified date and the logging flag pass straight through to the provider. An add first
 * checks the keyword type against the callback's keyword types. A removal looks for the same
 * object first and only then for an equal one. The shorter overloads fill in the default copy
 * options and a fixed failure mode, and the explicit interface members hand the typed results back
 * as interface types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    // The keyword container members take the platform-wide Meldanix.FailureOptions.
    using FailureOptions = global::Meldanix.FailureOptions;

    /// <summary>
    /// Keeps the keywords of one container (document or folder) for it: reads and changes go to
    /// the container's <see cref="KeywordPackage"/>, loaded on first use and dropped by
    /// <see cref="InvalidatePackage"/>. A container class may derive from it to be the
    /// <see cref="IKeywordContainer"/> of its keywords.
    /// </summary>
    public class KeywordContainerCommon : IKeywordContainer
    {
        private readonly ISession _session;
        private readonly IKeywordContainerDataProvider _provider;
        /// <summary>
        /// Null until the KeywordPackage getter builds it; any member that reads records or checks
        /// a type goes through that getter, so it loads the package.
        /// </summary>
        private KeywordPackage _package;

        public KeywordContainerCommon(ISession session, IKeywordContainerDataProvider provider)
        {
            _session = session;
            _provider = provider;
        }

        public long ID
        {
            get { return _provider.ID; }
        }

        public string Name
        {
            get { return _provider.Name; }
        }

        public IKeywordTypeContainer KeywordTypeContainer
        {
            get { return _provider.KeywordTypeContainer; }
        }

        public DateTime KeywordModifiedDate
        {
            get { return _provider.KeywordModifiedDate; }
        }

        public bool LogKeywordChanges
        {
            get { return _provider.LogKeywordChanges; }
            set { _provider.LogKeywordChanges = value; }
        }

        /// <summary>
        /// True only if the package was touched since construction or the last InvalidatePackage.
        /// </summary>
        public bool IsKeywordPackageLoaded
        {
            get { return _package != null; }
        }

        public KeywordPackage KeywordPackage
        {
            get
            {
                if (_package == null)
                {
                    // Each new package gets a new callback instance from the provider, so a
                    // package built after InvalidatePackage starts from freshly created state.
                    _package = new KeywordPackage(_provider.CreateNewCallbackInstance());
                }
                return _package;
            }
        }

        public KeywordRecordList KeywordRecords
        {
            get { return KeywordPackage.Records; }
        }

        public void InvalidatePackage()
        {
            // Changes in the dropped package that were not saved are not written later:
            // SaveKeywordPackageChanges sees null and returns true.
            _package = null;
        }

        /// <summary>
        /// Writes the package's changes; with no package loaded nothing changed.
        /// </summary>
        public bool SaveKeywordPackageChanges(KeywordValidationProperties properties)
        {
            // Short-circuits, so an unloaded package is neither created nor saved.
            return _package == null || _package.SaveChanges(properties);
        }

        public bool TryAddKeyword(IKeyword keyword, KeywordCopyOptions options, FailureOptions failureOptions)
        {
            Keyword key = keyword as Keyword;
            // A keyword that is not a core Keyword returns false without going through
            // failureOptions; only a type missing from the container can throw.
            if (key == null || !IsTypeOnContainer(key.KeywordType, failureOptions))
            {
                return false;
            }
            if (Copies(options))
            {
                // Cloned unless NoCopy or NoClone is set, so by default the container never holds
                // the caller's object.
                key = key.Clone();
            }
            KeywordRecordType recordType = KeywordPackage.GetRecordTypeOf(key.KeywordType);
            if (recordType.Type == KeywordStorageType.StandAlone)
            {
                KeywordRecord standAlone = KeywordPackage.StandAloneRecord;
                // An equal keyword that is already present counts as success, and no duplicate is
                // added.
                return standAlone.Keywords.IsKeywordPresent(key) || standAlone.AddKeyword(key);
            }
            // A keyword of a group goes into the first record of its group, made when there is none.
            KeywordRecord record = KeywordRecords.FirstOrDefault<KeywordRecord>(candidate => candidate.KeywordRecordTypeID == recordType.ID);
            if (record == null)
            {
                // The new record is added to the list before SetKeyword runs.
                record = recordType.CreateKeywordRecord(_session);
                KeywordRecords.Add(record);
            }
            return record.SetKeyword(key);
        }

        public bool TryRemoveKeyword(IKeyword keyword)
        {
            Keyword key = keyword as Keyword;
            if (key == null)
            {
                return false;
            }
            // Records are scanned in order and the reference match is tried per record. If record
            // A holds a keyword equal to k and record B holds k itself, the one in A is removed.
            // At most one keyword is removed.
            foreach (KeywordRecord record in KeywordRecords)
            {
                Keyword present = record.Keywords.FirstOrDefault<Keyword>(candidate => ReferenceEquals(candidate, key))
                    ?? record.Keywords.FirstOrDefault<Keyword>(candidate => candidate.Equals(key));
                if (present != null)
                {
                    record.Keywords.RemoveExact(present);
                    return true;
                }
            }
            return false;
        }

        public bool TryAddKeywordRecord(IKeywordRecord keywordRecord, KeywordCopyOptions options, FailureOptions failureOptions)
        {
            KeywordRecord record = keywordRecord as KeywordRecord;
            if (record == null)
            {
                // A record that is not a core KeywordRecord is reported through failureOptions.
                CommonCoreGuard.ThrowOptionalArgumentException("The keyword record is not a core keyword record.", failureOptions);
                return false;
            }
            foreach (Keyword keyword in record.Keywords)
            {
                // Every keyword's type is checked before anything is merged. One failure leaves
                // the container unchanged, and a record with no keywords passes.
                if (!IsTypeOnContainer(keyword.KeywordType, failureOptions))
                {
                    return false;
                }
            }
            KeywordPackage.MergeKeywordRecords(new KeywordRecordList(new[] { record }), options);
            return true;
        }

        public bool TryRemoveKeywordRecord(IKeywordRecord keywordRecord)
        {
            KeywordRecord record = keywordRecord as KeywordRecord;
            if (record == null)
            {
                return false;
            }
            KeywordRecordList records = KeywordRecords;
            // A new record can only match by reference; an existing one also matches a record with
            // the same record type and ID.
            KeywordRecord present = records.FirstOrDefault<KeywordRecord>(candidate => ReferenceEquals(candidate, record))
                ?? records.FirstOrDefault<KeywordRecord>(candidate => !record.IsNew && candidate.KeywordRecordTypeID == record.KeywordRecordTypeID && candidate.ID == record.ID);
            if (present == null)
            {
                return false;
            }
            if (present.Type == KeywordStorageType.StandAlone)
            {
                // The stand-alone record is emptied, not removed, so the package keeps its
                // stand-alone record.
                present.Keywords.Clear();
            }
            else
            {
                records.RemoveExact(present);
            }
            return true;
        }

        /// <summary>
        /// Puts the records in place of the container's records of the same record types; for the
        /// stand-alone record, its keywords replace those of the same keyword types.
        /// </summary>
        public void ApplyKeywordRecords(IEnumerable<IKeywordRecord> keywordRecords, KeywordCopyOptions options)
        {
            if (keywordRecords == null)
            {
                return;
            }
            // Items that are not core KeywordRecord objects are dropped here without an error.
            List<KeywordRecord> applied = keywordRecords.OfType<KeywordRecord>().ToList();
            KeywordRecordList records = KeywordRecords;
            KeywordRecord standAlone = KeywordPackage.StandAloneRecord;
            HashSet<long> appliedKeywordTypes = new HashSet<long>(applied.Where(record => record.Type == KeywordStorageType.StandAlone).SelectMany<KeywordRecord, Keyword>(record => record.Keywords).Select(keyword => keyword.KeywordType.ID));
            // Copied with ToList before removing so the list is not changed while being
            // enumerated. Example: applied stand-alone keywords of type 5, and the container's
            // stand-alone holds types 5 and 7; the type 5 keywords go, type 7 stays, then the
            // merge adds the applied ones.
            foreach (Keyword keyword in standAlone.Keywords.Where<Keyword>(keyword => appliedKeywordTypes.Contains(keyword.KeywordType.ID)).ToList())
            {
                standAlone.Keywords.RemoveExact(keyword);
            }
            HashSet<long> appliedRecordTypes = new HashSet<long>(applied.Where(record => record.Type != KeywordStorageType.StandAlone).Select(record => record.KeywordRecordTypeID));
            // Every existing record of an applied record type is removed, even if fewer records of
            // that type are applied.
            foreach (KeywordRecord record in records.Where<KeywordRecord>(record => appliedRecordTypes.Contains(record.KeywordRecordTypeID)).ToList())
            {
                records.RemoveExact(record);
            }
            KeywordPackage.MergeKeywordRecords(new KeywordRecordList(applied), options);
        }

        public bool TryGetKeywordRecord(IKeywordRecordType keywordRecordType, long instanceID, out KeywordRecord keywordRecord)
        {
            // A null record type gives false and a null record.
            keywordRecord = keywordRecordType == null ? null
                : KeywordRecords.FirstOrDefault<KeywordRecord>(record => record.KeywordRecordTypeID == keywordRecordType.ID && record.ID == instanceID);
            return keywordRecord != null;
        }

        public KeywordRecordList GetKeywordRecordsOfType(IKeywordRecordType keywordRecordType)
        {
            return keywordRecordType == null ? new KeywordRecordList() : KeywordRecords.GetRecordsForGroup(keywordRecordType.ID);
        }

        public IEnumerable<Keyword> GetKeywordsOfType(IEnumerable<IKeywordType> requestedKeywordTypes)
        {
            // Null types give an empty set and so an empty result. The result is materialized,
            // ordered by record and then by keyword within each record.
            HashSet<long> requested = new HashSet<long>((requestedKeywordTypes ?? Enumerable.Empty<IKeywordType>()).Select(keywordType => keywordType.ID));
            return KeywordRecords.SelectMany<KeywordRecord, Keyword>(record => record.Keywords).Where(keyword => requested.Contains(keyword.KeywordType.ID)).ToList();
        }

        public bool TryGetKeywords(IKeywordType keywordType, FailureOptions options, out IEnumerable<Keyword> keywordList)
        {
            keywordList = null;
            // A null type returns false without going through options; a type not on the container
            // goes through them.
            if (keywordType == null || !IsTypeOnContainer(keywordType, options))
            {
                return false;
            }
            keywordList = GetKeywordsOfType(new[] { keywordType });
            return true;
        }

        /// <summary>
        /// The container's keywords that security keywords test: the security check matches them
        /// by keyword type against the user's security keywords of the type, so every keyword of the
        /// container is given.
        /// </summary>
        public ICoreObjectList<IKeyword> GetSecurityKeywords(ISession session, SecurityKeywordType type)
        {
            return KeywordRecords.Keywords;
        }

        public static bool TryGetFirstNonBlankKeyword(IEnumerable<Keyword> keywords, out Keyword keyword)
        {
            // Null entries and blank keywords are skipped; a null sequence gives false.
            keyword = keywords == null ? null : keywords.FirstOrDefault(candidate => candidate != null && !candidate.IsBlank);
            return keyword != null;
        }

        public void AddKeyword(IKeyword keyword)
        {
            global::Meldanix.Common.Guard.VerifyArgumentNotNull(keyword, "keyword");
            // Non-core keywords, and stand-alone keywords already present, return without error;
            // type failures go through the exception mode.
            TryAddKeyword(keyword, KeywordCopyOptions.Default, FailureOptions.Exception);
        }

        public bool TryAddKeyword(IKeyword keyword)
        {
            // A null keyword still throws here, even though this is the Try form.
            global::Meldanix.Common.Guard.VerifyArgumentNotNull(keyword, "keyword");
            return TryAddKeyword(keyword, KeywordCopyOptions.Default, FailureOptions.None);
        }

        public void ApplyKeywordRecords(IEnumerable<IKeywordRecord> keywordRecords)
        {
            ApplyKeywordRecords(keywordRecords, KeywordCopyOptions.Default);
        }

        public void AddKeywordRecord(IKeywordRecord keywordRecord)
        {
            TryAddKeywordRecord(keywordRecord, KeywordCopyOptions.Default, FailureOptions.Exception);
        }

        public void AddKeywordRecord(IKeywordRecord keywordRecord, KeywordCopyOptions options)
        {
            TryAddKeywordRecord(keywordRecord, options, FailureOptions.Exception);
        }

        public bool TryAddKeywordRecord(IKeywordRecord keywordRecord)
        {
            // Passes the exception failure mode, not None, to the record checks.
            return TryAddKeywordRecord(keywordRecord, KeywordCopyOptions.Default, FailureOptions.Exception);
        }

        public IEnumerable<Keyword> GetKeywordsOfType(IKeywordType requestedKeywordType)
        {
            // Unlike the list overload, a null type throws instead of giving an empty result.
            global::Meldanix.Common.Guard.VerifyArgumentNotNull(requestedKeywordType, "KeywordType");
            return GetKeywordsOfType(new[] { requestedKeywordType });
        }

        ICoreObjectList<IKeywordRecord> IKeywordContainer.KeywordRecords
        {
            get { return KeywordRecords; }
        }

        bool IKeywordContainer.TryGetKeywords(IKeywordType keywordType, out IEnumerable<IKeyword> keywordList)
        {
            // The form without options uses FailureOptions.None, so a type not on the container
            // gives false.
            return ((IKeywordContainer)this).TryGetKeywords(keywordType, FailureOptions.None, out keywordList);
        }

        bool IKeywordContainer.TryGetKeywords(IKeywordType keywordType, FailureOptions options, out IEnumerable<IKeyword> keywordList)
        {
            IEnumerable<Keyword> keywords;
            bool found = TryGetKeywords(keywordType, options, out keywords);
            // The out value is null whenever the lookup fails.
            keywordList = found ? keywords : null;
            return found;
        }

        bool IKeywordContainer.TryGetKeywordRecord(IKeywordRecordType keywordRecordType, long instanceID, out IKeywordRecord keywordRecord)
        {
            KeywordRecord record;
            bool found = TryGetKeywordRecord(keywordRecordType, instanceID, out record);
            keywordRecord = record;
            return found;
        }

        bool IKeywordContainer.TryGetFirstKeyword(IKeywordType keywordType, out IKeyword keyword)
        {
            Keyword first;
            // Goes through the single-type overload, so a null type throws. If the type only has
            // blank keywords, the result is false.
            bool found = TryGetFirstNonBlankKeyword(GetKeywordsOfType(keywordType), out first);
            keyword = first;
            return found;
        }

        ICoreObjectList<IKeywordRecord> IKeywordContainer.GetKeywordRecordsOfType(IKeywordRecordType keywordRecordType)
        {
            return GetKeywordRecordsOfType(keywordRecordType);
        }

        IEnumerable<IKeyword> IKeywordContainer.GetKeywordsOfType(IEnumerable<IKeywordType> requestedKeywordTypes)
        {
            return GetKeywordsOfType(requestedKeywordTypes);
        }

        IEnumerable<IKeyword> IKeywordContainer.GetKeywordsOfType(IKeywordType requestedKeywordType)
        {
            return GetKeywordsOfType(requestedKeywordType);
        }

        private static bool Copies(KeywordCopyOptions options)
        {
            // Example: NoClone alone gives false and the keyword is added as given; Default, with
            // neither flag, gives true.
            return (options & (KeywordCopyOptions.NoCopy | KeywordCopyOptions.NoClone)) == 0;
        }

        private bool IsTypeOnContainer(IKeywordType keywordType, FailureOptions options)
        {
            KeywordTypeList keywordTypes = KeywordPackage.Callback.KeywordTypes;
            // Types match by ID only. A null type list from the callback makes every type fail.
            if (keywordType != null && keywordTypes != null && keywordTypes.Any<KeywordType>(candidate => candidate.ID == keywordType.ID))
            {
                return true;
            }
            CommonCoreGuard.ThrowOptionalInvalidOperationException(
                string.Format("Keyword type '{0}' is not on {1} '{2}'.", keywordType == null ? string.Empty : keywordType.Name, KeywordPackage.Callback.ContainerName, _provider.Name), options);
            return false;
        }
    }
}

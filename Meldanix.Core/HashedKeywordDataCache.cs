/*
 * Keeps keyword snapshots in an IStateStore under GUID keys, so that keyword values a client sends
 * back can be checked against what the server handed out. It stores two kinds of entries. One is a
 * plain hash string. The other is a JSON-serialized TrackedKeywordData holding hidden and
 * read-only keyword records, plus a bypass form whose RequireTracking is false. Reads go through
 * GetKeywordHash, which by default deletes the entry it returns, so most checks are one-shot and
 * each caller writes fresh data back under the same key. Document type changes validate first,
 * then check restriction compatibility, park keywords the destination cannot hold, fill defaults
 * and re-store.
 */
using System;
using System.Runtime.Caching;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Common.Core;
using System.Collections.Generic;
using System.Linq;
using Meldanix.StateStore.Abstractions;
using System.Text;
using Newtonsoft.Json;

namespace Meldanix.Core
{
    [Obsolete("Use the preferred implementation KeywordDataCache.")]
    public class HashedKeywordDataCache
    {
        private readonly Session _session;
        private readonly IStateStore _stateStore;
        /// <summary>
        /// Map from document type ID to that type's long-to-string instance ID map. It stays null
        /// until GetDefaultMIKGInstanceIDs loads it from the shared cache entry, and
        /// CreateAndStoreDefaultKeywordData serializes it back to that entry.
        /// </summary>
        private Dictionary<long, Dictionary<long, string>> defaultMIKGIdMap = null;

        /// <summary>
        /// Both dependencies are required; a null argument throws ArgumentNullException before any
        /// field is set.
        /// </summary>
        public HashedKeywordDataCache(Session session, IStateStore stateStore)
        {
            _session = session ?? throw new ArgumentNullException("session");
            _stateStore = stateStore ?? throw new ArgumentNullException("stateStore");
        }

        /// <summary>
        /// Each call picks a fresh GUID key and stores the UTF-8 bytes of the computed hash string
        /// with the shared timeout. The returned key is what a caller later passes to
        /// ValidateKeywordData.
        /// </summary>
        public string CreateAndStoreHashedKeywordData (IKeywordTypeContainer documentType, KeywordRecordList records, HashedKeywordDataOptions options)
        {
            string keywordDataKey = Guid.NewGuid().ToString();
            string hashedKeywordData = HashedKeywordDataUtility.CreateHashedKeywordData (_session, documentType, records, options);
            _stateStore.SetValue(keywordDataKey, Encoding.UTF8.GetBytes(hashedKeywordData), HashedKeywordDataCacheSettings.KeywordCacheTimeOut);
            return keywordDataKey;
        }

        /// <summary>
        /// Overwrites the entry under an existing key instead of creating one. This is needed after
        /// ValidateKeywordData, which deletes the entry when it reads it.
        /// </summary>
        public void UpdateAndStoreHashedKeywordData(string uuid, IKeywordTypeContainer documentType, KeywordRecordList records, HashedKeywordDataOptions options)
        {
            string hashedKeywordData = HashedKeywordDataUtility.CreateHashedKeywordData(_session, documentType, records, options);
            _stateStore.SetValue(uuid, Encoding.UTF8.GetBytes(hashedKeywordData), HashedKeywordDataCacheSettings.KeywordCacheTimeOut);
        }

        /// <summary>
        /// GetKeywordHash is called with its default removal, so a stored hash can be checked only
        /// once per store. The fresh hash is built from the received records with the same options
        /// and compared using invariant-culture string comparison.
        /// </summary>
        public bool ValidateKeywordData(string uuid, DocumentType documentType, KeywordRecordList records, HashedKeywordDataOptions options = HashedKeywordDataOptions.SaveKeywordRecords)
        {
            string ldHashedKeywordData = GetKeywordHash(uuid);
            string newHashedKeywordData = HashedKeywordDataUtility.CreateHashedKeywordData(_session, documentType, records, options);
            return string.Equals(ldHashedKeywordData, newHashedKeywordData, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Returns true at once when the session may access restricted keywords on both types, or
        /// when either type has no keyword types. Otherwise every target keyword type that also
        /// exists on the source must have the same hidden and read-only state on both. For example,
        /// source shows type 5 as hidden and target shows it visible, so the result is false.
        /// </summary>
        public bool TempCanChangeDocType(DocumentType sourceDocumentType, DocumentType targetDocumentType)
        {
            bool hasRestrictedKwPriv = _session.PrivilegeProvider.CanAccessRestrictedKeywords(sourceDocumentType);
            bool targetHasRestrictedKwPriv = _session.PrivilegeProvider.CanAccessRestrictedKeywords(targetDocumentType);

            // This flag is overwritten on each loop pass, and the loop breaks as soon as it turns
            // false. It therefore ends true only if no shared keyword type mismatches.
            bool restrictedKeywordTypeRestrictionSettingsValid = (hasRestrictedKwPriv && targetHasRestrictedKwPriv) || sourceDocumentType.KeywordTypes.Count == 0 || targetDocumentType.KeywordTypes.Count == 0;
            if (!restrictedKeywordTypeRestrictionSettingsValid)
            {
                foreach (var targetKWT in targetDocumentType.KeywordTypes)
                {
                    // Keyword types are matched by ID, not by reference.
                    KeywordType kwType = sourceDocumentType.KeywordTypes.Find(srcRestrictedType => targetKWT.ID == srcRestrictedType.ID);
                    if (kwType != null)
                    {
                        bool targetHidden = targetKWT.IsHidden(targetDocumentType);
                        bool sourceHidden = kwType.IsHidden(sourceDocumentType);
                        bool targetReadonly = targetKWT.IsReadOnly(targetDocumentType);
                        bool sourceReadonly = kwType.IsReadOnly(sourceDocumentType);
                        restrictedKeywordTypeRestrictionSettingsValid = targetHidden == sourceHidden && targetReadonly == sourceReadonly;
                    }
                    else
                    {
                        // A target keyword type that does not exist on the source imposes no
                        // constraint.
                        restrictedKeywordTypeRestrictionSettingsValid = true;
                    }

                    if (!restrictedKeywordTypeRestrictionSettingsValid)
                    {
                        break;
                    }
                }
            }

            return restrictedKeywordTypeRestrictionSettingsValid;
        }

        /// <summary>
        /// Starts tracking with no earlier tracked data (null), under a brand new key that is
        /// returned to the caller.
        /// </summary>
        public string CreateAndStoreRestrictedKeywordData(IKeywordTypeContainer documentType, KeywordRecordList records, long documentID)
        {
            string keywordDataKey = Guid.NewGuid().ToString();
            insertOrUpdateRestrictedKeywordDataCache(keywordDataKey, HashedKeywordDataUtility.TrackRestrictedKeywordData(_session, documentType, records, documentID, null));
            return keywordDataKey;
        }

        /// <summary>
        /// Rebuilds tracked data from the received records, using originalTrackedData as the base.
        /// Pending processing-file-name records are pruned before the result is written under the
        /// same key.
        /// </summary>
        public void UpdateAndStoreTrackedKeywordData(string uuid, IKeywordTypeContainer documentType, KeywordRecordList records, long documentID, TrackedKeywordData originalTrackedData)
        {
            TrackedKeywordData trackedKeywordData = HashedKeywordDataUtility.TrackRestrictedKeywordData(_session, documentType, records, documentID, originalTrackedData);
            if (trackedKeywordData.SpecialCachedKeywords.ProcessingFileNameKeywords.Count > 0)
            {
                removeOverwrittenProcessingFileNameKeywordsFromTracking(trackedKeywordData);
            }
            insertOrUpdateRestrictedKeywordDataCache(uuid, trackedKeywordData);
        }

        /// <summary>
        /// For each tracked processing-file-name record, finds its matching read-only record.
        /// Values no longer present there (same keyword type ID and same value) are dropped. A
        /// record that ends up empty, or that has no match at all, leaves the processing list.
        /// Example: processing values (7,"A"),(8,"B") against read-only values (7,"A"),(8,"C")
        /// keeps only (7,"A"). Removals are collected first and applied after each loop, so no list
        /// changes while it is being enumerated.
        /// </summary>
        private void removeOverwrittenProcessingFileNameKeywordsFromTracking(TrackedKeywordData cachedData)
        {
            List<RestrictedKeywordRecords> keywordRecordsMarkedForRemoval = new List<RestrictedKeywordRecords>();
            foreach (RestrictedKeywordRecords processingKeywordRecord in cachedData.SpecialCachedKeywords.ProcessingFileNameKeywords)
            {
                List<RestrictedKeyword> keywordsMarkedForRemoval = new List<RestrictedKeyword>();
                // See if the keyword records the bulk imported file has were overwritten by a keyword parser. If it did,
                // remove the overwritten values from our tracking object
                RestrictedKeywordRecords overwrittingKeywordRecord = HashedKeywordDataUtility.findMatchingRestrictedKeywordRecordInList(processingKeywordRecord, cachedData.ReadOnlyKeywordRecords);
                if (overwrittingKeywordRecord != null)
                {
                    foreach (RestrictedKeyword restrictedKeyword in processingKeywordRecord.KeywordValues)
                    {
                        // A value survives only when both its keyword type ID and its exact string
                        // value appear in the overwriting record.
                        if (!overwrittingKeywordRecord.KeywordValues.Exists(kw => kw.KeywordTypeID == restrictedKeyword.KeywordTypeID && kw.KeywordValue == restrictedKeyword.KeywordValue))
                        {
                            keywordsMarkedForRemoval.Add(restrictedKeyword);
                        }
                    }
                    foreach (RestrictedKeyword restrictedKeyword in keywordsMarkedForRemoval)
                    {
                        processingKeywordRecord.KeywordValues.Remove(restrictedKeyword);
                    }
                    // Ensure keep track of empty records so we can (possibly) remove them later.
                    if (processingKeywordRecord.KeywordValues.Count == 0)
                    {
                        keywordRecordsMarkedForRemoval.Add(processingKeywordRecord);
                    }
                }
                else
                {
                    // No matching read-only record remains, so this record is no longer tracked.
                    keywordRecordsMarkedForRemoval.Add(processingKeywordRecord);
                }
            }
            // This takes care of the scenario where we had one or more processing file name keywords belonging to the keyword record
            // and we either removed the occurrences of those kw's or another round of processing file name keywords overwrote the
            // values completely.
            foreach (RestrictedKeywordRecords restrictedKeywordRecord in keywordRecordsMarkedForRemoval)
            {
                cachedData.SpecialCachedKeywords.ProcessingFileNameKeywords.Remove(restrictedKeywordRecord);
            }
        }

        /// <summary>
        /// The entry is read with removal and then written back with the extra records added. If no
        /// entry exists, only an error is logged and nothing is stored.
        /// </summary>
        public void AddRestrictedKeywordsToExistingKeywordDataCache(string uuid, IKeywordTypeContainer documentType, KeywordRecordList records)
        {
            TrackedKeywordData cachedData = getTrackedKeywords (uuid, true);
            if (cachedData != null)
            {
                HashedKeywordDataUtility.AddAdditionalRestrictedRecordsToTrackedKeywordData(cachedData, documentType, records, _session);
                insertOrUpdateRestrictedKeywordDataCache (uuid, cachedData);
            }
            else
            {
                DiagnosticsLogger.WriteErrorMessage (string.Format ("Unable to retrieve tracked restricted keyword data for ID {0}", uuid));
            }
        }

        /// <summary>
        /// Same read-with-removal and write-back pattern as the method above, but the change is the
        /// removal of default mail keywords from the tracked data.
        /// </summary>
        public void RemoveDefaultMailKeywordsFromExistingKeywordDataCache (string uuid)
        {
            TrackedKeywordData cachedData = getTrackedKeywords (uuid, true);
            if (cachedData != null)
            {
                HashedKeywordDataUtility.RemoveDefaultMailKeywordsFromTrackedKeywordData (cachedData);
                insertOrUpdateRestrictedKeywordDataCache (uuid, cachedData);
            }
            else
            {
                DiagnosticsLogger.WriteErrorMessage (string.Format ("Unable to retrieve tracked restricted keyword data for ID {0}", uuid));
            }
        }

        /// <summary>
        /// Reads without removing the entry. On the early return or the throw below, the stored
        /// data therefore stays as it was.
        /// </summary>
        public void AddReadOnlyProcessFileNameKeywords (string uuid, IKeywordTypeContainer documentType, KeywordRecordList records)
        {
            TrackedKeywordData cachedData = getTrackedKeywords (uuid, false);
            if (cachedData != null)
            {
                // Since we remove processing file name keywords from the data cache after the first round of
                // validation we should never apply additional processing file name keywords during subsequent
                // validations. As a precaution though, if we detect that we're applying processing file name
                // keywords outside of the context of a import/index we're going to not allow the process to
                // continue.
                // Note: Processing file name keywords can only be read-only and are also processed during a bulk import/index
                if (cachedData.DocumentID != -1 || cachedData.RootContainerID != -1)
                {
                    DiagnosticsLogger.WriteErrorMessage("Read-only processing file name keywords were added from an unexpected context. Keywords were not added to the data cache.");
                    return;
                }
                // Every non-blank keyword must be of a ProcessFileName type that is read-only and
                // not hidden for this session on the document type. A single violation throws
                // before anything is added, so the write below happens only when all keywords
                // pass.
                foreach (KeywordRecord record in records)
                {
                    foreach (Keyword keyword in record.Keywords)
                    {
                        if (StringUtils.IsNotNullOrEmpty(keyword.NormalizedString))
                        {
                            KeywordType kwType = keyword.KeywordType;
                            if (!kwType.ProcessFileName || !documentType.IsKeywordTypeReadOnlyForSession(_session, kwType) || documentType.IsKeywordTypeHiddenForSession(_session, kwType))
                            {
                                DiagnosticsLogger.WriteErrorMessage("An attempt was made to add a keyword which was hidden, not read-only, or not a processing file name keyword to the keyword data cache as a read-only processing file name keyword.");
                                throw new Exception("An unauthorized action was attempted.");
                            }
                        }
                    }
                }
                // The records go into the general tracked data and also into the
                // processing-file-name list. That list is what
                // removeOverwrittenProcessingFileNameKeywordsFromTracking and
                // ClearReadOnlyProcessingFileNameKeywords later work from.
                HashedKeywordDataUtility.AddAdditionalRestrictedRecordsToTrackedKeywordData(cachedData, documentType, records, _session);
                HashedKeywordDataUtility.AddAdditionalRestrictedRecordsToRestrictedKeywordsRecordsList(cachedData.SpecialCachedKeywords.ProcessingFileNameKeywords, records);
                insertOrUpdateRestrictedKeywordDataCache(uuid, cachedData);
            }
            else
            {
                DiagnosticsLogger.WriteErrorMessage (string.Format ("Unable to retrieve tracked restricted keyword data for ID {0}", uuid));
            }
        }

        /// <summary>
        /// Applies the same -1 guard as AddReadOnlyProcessFileNameKeywords. It then strips every
        /// tracked read-only value whose keyword type has ProcessFileName set, deletes records left
        /// empty, empties the processing list and writes the result back under the same key.
        /// </summary>
        public void ClearReadOnlyProcessingFileNameKeywords(string uuid)
        {
            TrackedKeywordData cachedData = getTrackedKeywords(uuid, false);
            if (cachedData != null)
            {
                // Since we remove processing file name keywords from the data cache after the first round of
                // validation we should never remove processing file name keywords during subsequent
                // validations. As a precaution though, if we detect that we're removing processing file name
                // keywords outside of the context of a import/index we're going to not allow the process to
                // continue.
                // Note: Processing file name keywords can only be read-only and are also processed during a bulk import/index
                if (cachedData.DocumentID != -1 || cachedData.RootContainerID != -1)
                {
                    DiagnosticsLogger.WriteErrorMessage("Read-only processing file name keywords were added from an unexpected context. Keywords were not added to the data cache.");
                    return;
                }

                List<RestrictedKeywordRecords> keywordRecordsMarkedForRemoval = new List<RestrictedKeywordRecords>();

                foreach (RestrictedKeywordRecords restrictedKeywordRecords in cachedData.ReadOnlyKeywordRecords)
                {
                    List<RestrictedKeyword> keywordsMarkedForRemoval = new List<RestrictedKeyword>();
                    foreach (RestrictedKeyword restrictedKeyword in restrictedKeywordRecords.KeywordValues)
                    {
                        // A keyword type ID that FromID cannot resolve gives null, and its value
                        // is kept.
                        KeywordType keywordType = KeywordType.FromID(_session.DataSourceName, restrictedKeyword.KeywordTypeID);
                        if (keywordType != null && keywordType.ProcessFileName)
                        {
                            keywordsMarkedForRemoval.Add(restrictedKeyword);
                        }
                    }
                    // Remove any tracked readonly keywords which were marked as processing file name
                    foreach (RestrictedKeyword keywordMarkedForRemoval in keywordsMarkedForRemoval)
                    {
                        restrictedKeywordRecords.KeywordValues.Remove(keywordMarkedForRemoval);
                    }
                    // Ensure keep track of empty records so we can remove them later.
                    if (restrictedKeywordRecords.KeywordValues.Count == 0)
                    {
                        keywordRecordsMarkedForRemoval.Add(restrictedKeywordRecords);
                    }
                }
                // Removing the restricted keyword records has to be done after the previous iteration over the record set
                // because removing an item within an iteration is known to produce unpredicatable results
                foreach (RestrictedKeywordRecords restrictedKeywordRecords in keywordRecordsMarkedForRemoval)
                {
                    cachedData.ReadOnlyKeywordRecords.Remove(restrictedKeywordRecords);
                }

                // Replaced with a new empty list rather than pruned, so none of the
                // processing-file-name records stay tracked.
                cachedData.SpecialCachedKeywords.ProcessingFileNameKeywords = new List<RestrictedKeywordRecords>();
                insertOrUpdateRestrictedKeywordDataCache(uuid, cachedData);
            }
            else
            {
                DiagnosticsLogger.WriteErrorMessage(string.Format("Unable to retrieve tracked restricted keyword data for ID {0}", uuid));
            }
        }

        /// <summary>
        /// If a previous GUID is given, its tracked data is consumed (read with removal) and used
        /// as the base for the default-value tracking. A null document type skips tracking entirely
        /// and returns a bypass token instead. Otherwise the result is a new key.
        /// </summary>
        public string CreateAndStoreDefaultKeywordData(string keywordGUID, IKeywordTypeContainer documentType)
        {
            string keywordDataKey = string.Empty;
            TrackedKeywordData cachedData = null;

            if (StringUtils.IsNotNullOrEmpty(keywordGUID))
            {
                cachedData = getTrackedKeywords (keywordGUID, true);
            }
            if (documentType != null)
            {
                keywordDataKey = Guid.NewGuid().ToString();
                // This call also reloads defaultMIKGIdMap from the shared entry. The returned map
                // is the same object held inside defaultMIKGIdMap, so anything added to it below
                // is included when the field is serialized back.
                Dictionary<long, string> instanceIdMap = GetDefaultMIKGInstanceIDs(documentType.ID);
                insertOrUpdateRestrictedKeywordDataCache(keywordDataKey,
                    HashedKeywordDataUtility.TrackDefaultValueData(_session, documentType, instanceIdMap, cachedData));
                if (defaultMIKGIdMap != null && defaultMIKGIdMap.Count > 0)
                {
                    // Writes the whole document-type-to-instance-ID map back under a single shared
                    // key, named by the enum member's name ("G" format). The next load in any
                    // instance then sees the entries for every document type.
                    _stateStore.SetValue(CacheKey.HashedDataDefaultKeywordCache.ToString("G"), Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(defaultMIKGIdMap)), HashedKeywordDataCacheSettings.KeywordCacheTimeOut);
                }
            }
            else
            {
                // Default value handler may not have been invoked due to a default value being specified by a
                // server side default keyword processor. In this case we need to return a bypass validation token
                // so KeywordValidator does not throw an exception during validation and keyword validation is not performed
                keywordDataKey = CreateValidationBypassToken();
            }
            return keywordDataKey;
        }

        /// <summary>
        /// Stores an empty TrackedKeywordData whose RequireTracking is false.
        /// ValidateRestrictedKeywordData accepts such an entry without any checks, and
        /// HasValidationBypassToken consumes it. An existing key may be passed to overwrite its
        /// entry; a null or empty key gets a new GUID.
        /// </summary>
        public string CreateValidationBypassToken(string uuid = null)
        {
            if (StringUtils.IsNullOrEmpty(uuid))
            {
                uuid = Guid.NewGuid().ToString();
            }
            TrackedKeywordData keywordData = new TrackedKeywordData();
            keywordData.RequireTracking = false;
            insertOrUpdateRestrictedKeywordDataCache(uuid, keywordData);
            return uuid;
        }

        /// <summary>
        /// Reads the shared entry without removing it and replaces defaultMIKGIdMap with its
        /// contents, or with an empty map when the entry is absent. If document type 12 is in the
        /// stored map, its inner map is returned. If 15 is absent, a new empty map is added under
        /// 15 and returned, but it is saved only when a caller writes the field back.
        /// </summary>
        public Dictionary<long, string> GetDefaultMIKGInstanceIDs(long documentTypeID)
        {
            Dictionary<long, string> instanceIdMap = null;
            string cachedInstanceIdMapJSON = GetKeywordHash(CacheKey.HashedDataDefaultKeywordCache.ToString("G"), false);
            if (cachedInstanceIdMapJSON == string.Empty)
            {
                defaultMIKGIdMap = new Dictionary<long, Dictionary<long, string>>();
            }
            else
            {
                defaultMIKGIdMap = JsonConvert.DeserializeObject<Dictionary<long, Dictionary<long, string>>>(cachedInstanceIdMapJSON);
            }
            if (defaultMIKGIdMap != null && defaultMIKGIdMap.ContainsKey(documentTypeID))
            {
                instanceIdMap = defaultMIKGIdMap[documentTypeID];
            }
            else
            {
                instanceIdMap = new Dictionary<long, string>();
                defaultMIKGIdMap.Add(documentTypeID, instanceIdMap);
            }
            return instanceIdMap;
        }

        /// <summary>
        /// Reads without removal. Only a bypass entry (RequireTracking false) is then overwritten
        /// with empty data, which later reads as missing, so each token answers true once. Normal
        /// tracked data is left untouched and the result is false.
        /// </summary>
        public bool HasValidationBypassToken (string uuid)
        {
            bool hasToken = false;
            TrackedKeywordData data = getTrackedKeywords (uuid, false);
            if (data != null && !data.RequireTracking)
            {
                hasToken = true;
                insertOrUpdateRestrictedKeywordDataCache (uuid, null);
            }
            return hasToken;
        }

        /// <summary>
        /// Same check with the tracked data output discarded. The stored entry is still removed, so
        /// the caller must store new data itself if it needs one.
        /// </summary>
        public bool ValidateRestrictedKeywordData(string uuid, DocumentType documentType,
            KeywordRecordList receivedRecords, long documentID)
        {
            TrackedKeywordData unused;
            return ValidateRestrictedKeywordData(uuid, documentType, receivedRecords, documentID, out unused);
        }

        /// <summary>
        /// Removes the entry while reading it. A missing entry gives false, and a bypass entry
        /// gives true with no further checks. For tracked data, the received records are re-tracked
        /// against the old data. When valid, the tracked hidden values are written into
        /// receivedRecords itself, so the caller ends up holding values the client never saw. The
        /// updated data is returned through the out parameter for the caller to re-store.
        /// </summary>
        public bool ValidateRestrictedKeywordData(string uuid, DocumentType documentType,
            KeywordRecordList receivedRecords, long documentID, out TrackedKeywordData trackedKeywordData)
        {
            trackedKeywordData = getTrackedKeywords(uuid, true);
            bool isValid = trackedKeywordData != null;
            // If we have keyword data associated with an ID, always do some restricted keyword tracking; do not trust tokens from the client or anywhere else for authentication
            if (isValid && trackedKeywordData.RequireTracking)
            {
                // A document ID mismatch fails only when restricted values are tracked. Example:
                // with a hidden record tracked for document 100, a call for document 200 returns
                // false before any rebuild.
                if ((trackedKeywordData.HiddenKeywordRecords.Count > 0 || trackedKeywordData.ReadOnlyKeywordRecords.Count > 0)
                    && documentID != trackedKeywordData.DocumentID)
                {
                    return false;
                }

                TrackedKeywordData updatedKeywordData = HashedKeywordDataUtility.TrackRestrictedKeywordData (_session, documentType, receivedRecords, documentID, trackedKeywordData);

                // A different KeywordContainerID between the old and rebuilt data is how a
                // document type change is detected. A change the restriction configuration does
                // not allow throws rather than returning false.
                bool docTypeChanged = trackedKeywordData.KeywordContainerID != updatedKeywordData.KeywordContainerID;
                if (docTypeChanged && RestrictedKeywordConfigValidation.InvalidConfigsAfterDocTypeChange(_session, trackedKeywordData.KeywordContainerID, documentType))
                {
                    throw new InvalidOperationException("An unauthorized attempt to modify or create a hidden and/or read-only keyword has been made. This user session does not have the required Access Restricted Keyword privilege.");
                }

                // After a type change, the old read-only records are first remapped onto the new
                // type's read-only keyword types, so that only values that still apply are
                // compared.
                List<RestrictedKeywordRecords> tempReadOnlyKwList = docTypeChanged ? persistCommonKeywords(trackedKeywordData, documentType, false) : trackedKeywordData.ReadOnlyKeywordRecords;

                // Valid only when the rebuilt data holds no hidden records and the read-only
                // values pass ValidateReadOnlyKeywords against the old or remapped list.
                isValid = updatedKeywordData.HiddenKeywordRecords.Count == 0 &&
                HashedKeywordDataUtility.ValidateReadOnlyKeywords(tempReadOnlyKwList, updatedKeywordData.ReadOnlyKeywordRecords);

                if (isValid)
                {
                    List<RestrictedKeywordRecords> tempHiddenKwList = new List<RestrictedKeywordRecords>();
                    if (docTypeChanged)
                    {
                        tempHiddenKwList = persistCommonKeywords(trackedKeywordData, documentType, true);
                    }
                    else
                    {
                        tempHiddenKwList = trackedKeywordData.HiddenKeywordRecords;
                    }

                    KeywordRecordTypeList configuredRecordTypes = documentType.KeywordRecordTypes;
                    // For each tracked hidden record, the matching received record is found, or a
                    // new one is created and appended, and then the hidden values are added to it.
                    foreach (RestrictedKeywordRecords trackedRecord in tempHiddenKwList)
                    {
                        KeywordRecord receivedRecord = findKeywordRecord(receivedRecords, trackedRecord);
                        if (receivedRecord == null)
                        {
                            receivedRecord = createMissingKeywordRecord(configuredRecordTypes, trackedRecord.KeywordRecordTypeId, trackedRecord);
                            receivedRecords.Add(receivedRecord);
                        }
                        addRestrictedKeywords(configuredRecordTypes, trackedRecord, receivedRecord);
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// A missing or zero-length value comes back as an empty string. The key is deleted only
        /// when a non-empty value was read and removeItem is true, which is the default.
        /// </summary>
        public string GetKeywordHash (string uuid, bool removeItem = true)
        {
            var rawData = _stateStore.GetValue(uuid);
            string ldData = rawData == null || rawData.Length == 0 ? string.Empty : Encoding.UTF8.GetString(rawData);
            if (removeItem && StringUtils.IsNotNullOrEmpty(ldData))
            {
                _stateStore.RemoveKey(uuid);
            }
            return ldData;
        }

        /// <summary>
        /// Reads without removal, so the source entry survives. RootContainerID is set to the
        /// source DocumentID only if it is still unset, so chained copies keep the first root.
        /// Example: DocumentID 42 with root -1 copies to root 42 and document -1, and a copy of
        /// that copy still has root 42. Returns null when no data exists.
        /// </summary>
        public string CopyTrackedKeywordDataForNewDocument(string uuid)
        {
            string copiedDataKey = null;
            TrackedKeywordData cachedData = getTrackedKeywords(uuid, false);
            if (cachedData != null)
            {
                if (cachedData.RootContainerID == -1 )
                {
                    cachedData.RootContainerID = cachedData.DocumentID;
                }
                // -1 marks the copy as a not-yet-saved document. This is the state the -1 guards
                // in the processing-file-name methods and the docID == -1 branch of the transfer
                // expect.
                cachedData.DocumentID = -1;
                cachedData.SpecialCachedKeywords.DocTypeChangeKeywords = new DTChangeKeywordRecords();
                copiedDataKey = Guid.NewGuid().ToString();
                insertOrUpdateRestrictedKeywordDataCache(copiedDataKey, cachedData);
            }
            return copiedDataKey;
        }

        /// <summary>
        /// A null argument stores empty bytes instead of deleting the key. GetKeywordHash then
        /// reads that as empty, and getTrackedKeywords treats it as missing.
        /// </summary>
        private void insertOrUpdateRestrictedKeywordDataCache(string key, TrackedKeywordData trackedKeywordData)
        {
            string serializedTrackedKeywordData = trackedKeywordData == null ? string.Empty : serializeTrackedData(trackedKeywordData);
            _stateStore.SetValue(key, Encoding.UTF8.GetBytes(serializedTrackedKeywordData), HashedKeywordDataCacheSettings.KeywordCacheTimeOut);
        }

        private string serializeTrackedData(TrackedKeywordData trackedKeywordData)
        {
            return JsonConvert.SerializeObject(trackedKeywordData);
        }

        /// <summary>
        /// Empty text yields null instead of being handed to the JSON deserializer.
        /// </summary>
        private TrackedKeywordData deserializeTrackedData(string trackedKeywordData)
        {
            TrackedKeywordData data = null;
            if (trackedKeywordData != string.Empty)
            {
                data = JsonConvert.DeserializeObject<TrackedKeywordData>(trackedKeywordData);
            }
            return data;
        }

        /// <summary>
        /// Removes the entry by default. Empty or missing data is logged with the key and returned
        /// as null, and callers handle null themselves.
        /// </summary>
        private TrackedKeywordData getTrackedKeywords(string uuid, bool removeItem=true)
        {
            string ldHashedKeywordData = GetKeywordHash (uuid, removeItem);
            TrackedKeywordData trackedKeywordData = null;
            if (StringUtils.IsNotNullOrEmpty(ldHashedKeywordData))
            {
                trackedKeywordData = deserializeTrackedData (ldHashedKeywordData);
            }
            else
            {
                DiagnosticsLogger.WriteErrorMessage(string.Format("Unable to retrieve tracked keyword data for ID {0}", uuid));
            }

            return trackedKeywordData;
        }

        /// <summary>
        /// Builds the tracked hidden (or read-only) records that apply to the destination's hidden
        /// (or read-only) keyword types. The outer loop walks destination keyword types and the
        /// inner loop walks the old records, so one old record may be visited once per keyword
        /// type. The returned list can therefore reuse old record objects and also contain newly
        /// built ones.
        /// </summary>
        private List<RestrictedKeywordRecords> persistCommonKeywords(TrackedKeywordData trackedKeywordData, DocumentType documentType, bool isHiddenType)
        {
            var oldKwList = isHiddenType ? trackedKeywordData.HiddenKeywordRecords : trackedKeywordData.ReadOnlyKeywordRecords;
            var list = new List<RestrictedKeywordRecords>();

            foreach (var keywordType in isHiddenType ? documentType.HiddenKeywordTypes : documentType.ReadOnlyKeywordTypes)
            {
                var recordType = KeywordRecordType.GetKeywordRecordTypeForKeywordType(documentType, keywordType.ID);
                foreach (var restrictedRec in oldKwList)
                {
                    // If the keyword type's record type is standalone or single-instance and the
                    // old record's ID is 0 or -1, only values of this keyword type are copied.
                    // Such records then skip the instance-based branch below.
                    if ((recordType.IsStandAlone() || recordType.IsSingleInstance()) && (restrictedRec.KeywordRecordId == 0 || restrictedRec.KeywordRecordId == -1))
                    {
                        foreach (var kw in restrictedRec.KeywordValues)
                        {
                            long kwTypeId = kw.KeywordTypeID;
                            if (kwTypeId == keywordType.ID)
                            {
                                var restrictedKwRecord = list.Find(rec => rec.KeywordRecordTypeId == recordType.ID);
                                if (restrictedKwRecord == null)
                                {
                                    // One merged record is kept per record type, with ID 0 for
                                    // single-instance and -1 for standalone. Example: old ID-0
                                    // values (9,"x"),(9,"y") in single-instance record type 4
                                    // produce record (0, 4) holding only (9,"x").
                                    restrictedKwRecord = new RestrictedKeywordRecords(recordType.IsSingleInstance() ? 0 : -1, recordType.ID);
                                    list.Add(restrictedKwRecord);
                                }
                                // An ID-0 record keeps just the first value per keyword type,
                                // while an ID -1 record accepts repeats.
                                if (restrictedKwRecord.KeywordRecordId == -1 || !restrictedKwRecord.KeywordValues.Exists(newkeyword => newkeyword.KeywordTypeID == kw.KeywordTypeID))
                                {
                                    restrictedKwRecord.KeywordValues.Add(new RestrictedKeyword(kwTypeId, kw.KeywordValue));
                                }
                            }
                        }
                        continue;
                    }

                    // Other records are kept whole when their record type matches, unless a record
                    // with the same InstanceID is already in the list.
                    if (recordType.ID == restrictedRec.KeywordRecordTypeId && list.Find(rec => rec.InstanceID == restrictedRec.InstanceID) == null)
                    {
                        list.Add(restrictedRec);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Picks the matching received record by tracked KeywordRecordId. For ID 0, it is the first
        /// received record of the same record type. For ID -1, it is the first received record
        /// whose ID is -1, matched on ID alone. For any other ID, it is the record of that type
        /// whose InstanceID matches. Returns null when nothing matches.
        /// </summary>
        private KeywordRecord findKeywordRecord(KeywordRecordList receivedRecords, RestrictedKeywordRecords trackedRecord)
        {
            long recordId = trackedRecord.KeywordRecordId;
            long recordTypeId = trackedRecord.KeywordRecordTypeId;
            KeywordRecord receivedRecord = null;

            // KeywordRecord is a standalone or single instance record
            if (recordId == 0)
            {
               receivedRecord = receivedRecords.Find(i => i.KeywordRecordTypeID == recordTypeId);
            }
            // KeywordRecord is a multi instance keyword record with default values (created server side)
            else if (recordId == -1)
            {
                receivedRecord = receivedRecords.Find(i => i.ID == recordId);
            }
            // KeywordRecord is an actual multi instance keyword record (already has and ID assigned from the database and has at least one keyword)
            else
            {
                // Iterate over all the KeywordRecords having the KeywordRecordTypeId of the record we're looking for
                IList<KeywordRecord> recordList = receivedRecords.FindAll(i => i.KeywordRecordTypeID == recordTypeId);
                if (recordList != null)
                {
                    // Candidates are cast to MultiInstanceKeywordRecord. Guid.ToString gives the
                    // lowercase hyphenated form, so the tracked InstanceID must be stored in that
                    // exact form to match.
                    foreach (MultiInstanceKeywordRecord candidateRecord in recordList)
                    {
                        // We've found the record we're looking for...break out!
                        if (candidateRecord.InstanceID.ToString() == trackedRecord.InstanceID)
                        {
                            receivedRecord = candidateRecord;
                            break;
                        }
                    }
                }
            }
            return receivedRecord;
        }

        /// <summary>
        /// Creates an empty record of the configured record type. For multi-instance types it
        /// copies the tracked InstanceID, falling back to Guid.Empty when that text does not parse,
        /// and adds one blank keyword per tracked value. addRestrictedKeywords then appends the
        /// real values. Other record types come back without keywords.
        /// </summary>
        private KeywordRecord createMissingKeywordRecord(KeywordRecordTypeList configuredRecordTypes, long KeywordRecordTypeId, RestrictedKeywordRecords trackedRecord)
        {
            KeywordRecordType configuredRecordType = configuredRecordTypes.Find(KeywordRecordTypeId);
            KeywordRecord receivedRecord = KeywordRecordType.CreateKeywordRecord(configuredRecordType, _session);
            if (configuredRecordType.IsMultiInstance())
            {
                Guid tmp = Guid.Empty;
                Guid.TryParse(trackedRecord.InstanceID, out tmp);
                receivedRecord.InstanceID = tmp;
                foreach (RestrictedKeyword hiddenKw in trackedRecord.KeywordValues)
                {
                    Keyword blankKw = configuredRecordType.KeywordTypes.Find(hiddenKw.KeywordTypeID).CreateKeyword(_session);
                    blankKw.SetBlank();
                    receivedRecord.AddKeyword(blankKw);
                }
            }
            return receivedRecord;
        }

        /// <summary>
        /// Each tracked value becomes a keyword of its type, looked up through the configured
        /// record type, with the value set as its normalized string and appended to the record.
        /// Keywords already on the record are left as they are.
        /// </summary>
        private void addRestrictedKeywords(KeywordRecordTypeList configuredRecordTypes, RestrictedKeywordRecords trackedRecord, KeywordRecord receivedRecord)
        {
            foreach (RestrictedKeyword kw in trackedRecord.KeywordValues)
            {
                Keyword hiddenKeyword = configuredRecordTypes.Find(trackedRecord.KeywordRecordTypeId).KeywordTypes.Find(kw.KeywordTypeID).CreateKeyword(_session);
                hiddenKeyword.SetNormalizedString(kw.KeywordValue);
                receivedRecord.AddKeyword(hiddenKeyword);
            }
        }

        /// <summary>
        /// Reads without removal, so the tracked entry stays in the store for later validation.
        /// </summary>
        public long GetTrackedDocumentTypeID(string uuid)
        {
            return getTrackedKeywords(uuid, false).KeywordContainerID;
        }

        /// <summary>
        /// When both types have the same ID, nothing is transferred. The records are validated,
        /// given defaults and re-tracked in place, and the same list object is returned. Otherwise
        /// the full transfer runs and returns a new list.
        /// </summary>
        public KeywordRecordList SwitchDocumentType(string uuid, KeywordRecordList keywordRecords, DocumentType sourceDocType, DocumentType destinationDocType, long documentID)
        {
            //if currently active document type and the new document type are the same, no transfering occurs, just make sure all default values are in place
            if (sourceDocType.ID == destinationDocType.ID)
            {
                AddDefaultValuesToCache(sourceDocType, documentID, keywordRecords, uuid);
                return keywordRecords;
            }
            return TransferKeywordRecordsBetweenDocTypes(uuid, keywordRecords, sourceDocType, destinationDocType, documentID);
        }

        /// <summary>
        /// Validation removes the stored entry, and the only write back is the final
        /// UpdateAndStoreTrackedKeywordData, so any throw in between leaves no entry under uuid.
        /// Validation has already added the hidden values to records before duplicates are removed
        /// and the source check runs.
        /// </summary>
        public KeywordRecordList TransferKeywordRecordsBetweenDocTypes(string uuid, KeywordRecordList records, DocumentType sourceDocType, DocumentType destinationDocType, long docID)
        {
            TrackedKeywordData trackedKwData;
            //Validate restricted keywords first
            bool keywordsValid = ValidateRestrictedKeywordData(uuid, sourceDocType, records, docID, out trackedKwData);
            if (!keywordsValid)
            {
                throw new InvalidOperationException("An unauthorized attempt to modify or create a hidden and/or read-only keyword has been made. This user session does not have the required Access Restricted Keyword privilege.");
            }
            //remove any duplicate keywords
            records.RemoveDuplicates();

            throwIfReceivedKeywordDoesntExistOnSource(records, sourceDocType);

            // This system property decides whether a restriction mismatch only logs a warning or
            // stops the transfer with an exception.
            bool restrictedKeywordmismatchOverrideEnabled = SystemProperties.GetSystemProperties(_session.DataSourceName).EnableRestrictedKeywordsDocTypeChangeOverride;
            long? docTypeToLog = null;
            // restrictedKeywordSettingsValid == false represents a failure state
            if (!restrictedKeywordSettingsValid(sourceDocType, destinationDocType, trackedKwData, out docTypeToLog))
            {
                if (restrictedKeywordmismatchOverrideEnabled)
                {
                    // With no conflicting type recorded, the source type's name is used; otherwise
                    // that type is looked up by its ID.
                    string conflictingDocTypeName = !docTypeToLog.HasValue ? sourceDocType.Name : DocumentType.FromID(_session.DataSourceName, docTypeToLog.Value).Name;
                    // For a new document (-1), the conflict is tied to the root container saved by
                    // CopyTrackedKeywordDataForNewDocument. The warning is written only if that
                    // document can be loaded, and otherwise the method throws.
                    if (docID == -1)
                    {
                        // This is a new document, so the conflicting restricted keywords are on the incoming batch document
                        long batchDocumentId = trackedKwData.RootContainerID;
                        Document batchDoc = Document.FromID(_session, batchDocumentId);
                        // Issue a warning if the user has access to the batch document
                        if (batchDoc != null)
                        {
                            Meldanix.Logging.DiagnosticsLogger.WriteWarning("An action was taken on a document which inherits keywords from Document " + batchDocumentId +
                                " that may expose Restricted Keywords to unauthorized user(s). Keyword type restriction levels between " + conflictingDocTypeName +
                                " and " + destinationDocType.Name + " do not match.");
                        }
                        else
                        {
                            throw new InvalidOperationException(string.Format("Document {0} does not exist, or the user cannot access it.", batchDocumentId));
                        }
                    }
                    else
                    {
                        Meldanix.Logging.DiagnosticsLogger.WriteWarning("Keyword type restriction levels between " + conflictingDocTypeName +
                            " and " + destinationDocType.Name + " for Document " + docID + " do not match.  It's possible users can view or modify previously restricted keywords.");
                    }
                }
                else
                {
                    throw new InvalidOperationException("Document Types' Keyword Type Configurations are incompatible for this operation.");
                }
            }
            // If there are keywords in the data cache which belong to keyword records
            // attached to the destination doctype...handle them...
            if (trackedKwData.SpecialCachedKeywords.DocTypeChangeKeywords.Mikgs.Count > 0 ||
                trackedKwData.SpecialCachedKeywords.DocTypeChangeKeywords.SakgAndSikg.Count > 0)
            {
                addCachedRecordsToRecordList(trackedKwData.SpecialCachedKeywords.DocTypeChangeKeywords, destinationDocType, records);
            }
            KeywordRecordList keywordsNotTransferred = new KeywordRecordList();
            // TransferKeywordRecords fills keywordsNotTransferred. Those values are parked in the
            // tracked data so a later change to a fitting type can restore them.
            KeywordRecordList newKeywordRecords = KeywordRecordUtility.TransferKeywordRecords(_session, destinationDocType, records, keywordsNotTransferred);
            addKeywordsNotTransferredToCacheList(trackedKwData.SpecialCachedKeywords.DocTypeChangeKeywords, keywordsNotTransferred);
            addDefaultValuesToRecords(destinationDocType, newKeywordRecords);
            // trackedKwData carries the in-place changes to parked keywords and restriction
            // history into the stored data, which is now tracked against the destination type.
            UpdateAndStoreTrackedKeywordData(uuid, destinationDocType, newKeywordRecords, docID, trackedKwData);
            return newKeywordRecords;
        }

        /// <summary>
        /// Fails on the first received record whose record type is not on the source type, or the
        /// first keyword whose type is not on that record type. An empty list passes.
        /// </summary>
        private bool receivedRecordsExistOnSource(KeywordRecordList records, DocumentType sourceDocType)
        {
            foreach (var kr in records)
            {
                var recType = sourceDocType.KeywordRecordTypes.Find(candidateType => candidateType.ID == kr.KeywordRecordTypeID);
                if (recType == null)
                {
                    return false;
                }
                foreach (Keyword kw in kr.Keywords)
                {
                    if (!recType.IsKeywordTypePresent(kw.KeywordType))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The log names the source document type, while the exception carries only a generic
        /// message.
        /// </summary>
        private void throwIfReceivedKeywordDoesntExistOnSource(KeywordRecordList records, DocumentType sourceDocType)
        {
            if (!receivedRecordsExistOnSource(records, sourceDocType))
            {
                DiagnosticsLogger.WriteErrorMessage(string.Format("User attempted to transfer a keyword type from source document type {0} which does not exist on that document type.", sourceDocType.Name));
                throw new InvalidOperationException("Invalid Operation");
            }
        }

        /// <summary>
        /// The first pass covers every source keyword type. A shared type fails if it is hidden on
        /// the source but not on the destination, or read-only on the source but neither read-only
        /// nor hidden on the destination, because hidden counts as at least as strict. Only the
        /// first such failure sets docTypeToLog. Each hidden or read-only source type also records
        /// the source type ID in the history stored with the tracked data, which builds up across
        /// successive changes.
        /// </summary>
        private bool restrictedKeywordSettingsValid(DocumentType sourceDocType, DocumentType destinationDocType, TrackedKeywordData kwTrackingData, out long? docTypeToLog)
        {
            docTypeToLog = null;
            Dictionary<long, HistoricalRestrictedConfigTracker> cachedKwTypeRestrictionLevels = kwTrackingData.SpecialCachedKeywords.DocTypeChangeKeywords.KeywordTypeRestrictionLevels;
            bool restrictedKeywordTypeRestrictionSettingsValid = true;

            // A copy of the destination's keyword types; source types are removed from it below,
            // so the second pass sees only types new on the destination.
            KeywordTypeList removingDocTypeKwTypes = new KeywordTypeList(destinationDocType.KeywordTypes);

            foreach (KeywordType srcDocKwType in sourceDocType.KeywordTypes)
            {
                bool existingKwType = destinationDocType.KeywordTypes.Contains(srcDocKwType);
                bool destinationHidden = false;
                bool destinationReadOnly = false;
                if (existingKwType)
                {
                    removingDocTypeKwTypes.Remove(srcDocKwType);
                    destinationHidden = destinationDocType.IsKeywordTypeHiddenForSession(_session, srcDocKwType);
                    destinationReadOnly = destinationDocType.IsKeywordTypeReadOnlyForSession(_session, srcDocKwType);
                }
                bool sourceHidden = sourceDocType.IsKeywordTypeHiddenForSession(_session, srcDocKwType);
                bool sourceReadOnly = sourceDocType.IsKeywordTypeReadOnlyForSession(_session, srcDocKwType);
                /* Check if restricted keyword type restrictions are:
                 a) compatible with the new doc type
                 b) compatible with previous types
                 If they are compatible (destination kw is hidden when the source kw is hidden) or (destination kw is read only when the source kw is read only) then transfering keywords remains unaffected.
                 If they are incompatible, this means user intentionally changed configuration after creating the document or that different document type owner has priviledge access while another one does not
                 in this case there are two ways to proceed (for an admin or different document type owner).
                 1) allow keywords to be accessible by anyone (by changing keyword configuration)
                 2) continue to change doc type with the possibility that restricted keyword record will become accessible by unauthorized user.
                */
                if (restrictedKeywordTypeRestrictionSettingsValid && existingKwType)
                {
                    if ((sourceHidden && !destinationHidden) || (sourceReadOnly && !(destinationReadOnly || destinationHidden)))
                    {
                        restrictedKeywordTypeRestrictionSettingsValid = false;
                        docTypeToLog = sourceDocType.ID;
                    }
                }
                HistoricalRestrictedConfigTracker restriction;
                bool haveCachedRestriction = cachedKwTypeRestrictionLevels.TryGetValue(srcDocKwType.ID, out restriction);
                if (sourceHidden || sourceReadOnly)
                {
                    if (!haveCachedRestriction)
                    {
                        cachedKwTypeRestrictionLevels.Add(srcDocKwType.ID, new HistoricalRestrictedConfigTracker());
                        restriction = cachedKwTypeRestrictionLevels[srcDocKwType.ID];
                    }
                    if (sourceHidden)
                    {
                        // Hidden takes precedence, so a type that is both hidden and read-only is
                        // recorded only as hidden.
                        restriction.IsHiddenOn.Add(sourceDocType.ID);
                    }
                    else if (sourceReadOnly)
                    {
                        restriction.IsReadOnlyOn.Add(sourceDocType.ID);
                    }
                }
            }

            // For destination-only types, history decides. Hidden on some earlier type but not
            // hidden now fails, and so does read-only earlier but not read-only now. The first
            // recorded type ID is logged, hidden first, and it can replace the first pass's value.
            // Example: type 5 was hidden on type 10 and is visible on destination 12, so the
            // result is false and 10 is logged.
            foreach (KeywordType kwType in removingDocTypeKwTypes)
            {
                HistoricalRestrictedConfigTracker restriction;
                bool haveCachedRestriction = cachedKwTypeRestrictionLevels.TryGetValue(kwType.ID, out restriction);
                bool hasCachedHiddenHistory = haveCachedRestriction ? restriction.IsHiddenOn.Count > 0 : false;
                bool hasCachedReadOnlyHistory = haveCachedRestriction ? restriction.IsReadOnlyOn.Count > 0 : false;

                bool isCurrentlyHidden = destinationDocType.IsKeywordTypeHiddenForSession(_session, kwType);
                bool isCurrentlyReadOnly = destinationDocType.IsKeywordTypeReadOnlyForSession(_session, kwType);

                bool hiddenHistoryExists = !isCurrentlyHidden && hasCachedHiddenHistory;
                bool readOnlyHistoryExists = !isCurrentlyReadOnly && hasCachedReadOnlyHistory;

                if (hiddenHistoryExists || readOnlyHistoryExists)
                {
                    restrictedKeywordTypeRestrictionSettingsValid = false;
                    if (hiddenHistoryExists)
                    {
                        docTypeToLog = restriction.IsHiddenOn.First();
                        break;
                    }
                    docTypeToLog = restriction.IsReadOnlyOn.First();
                    break;
                }
            }

            return restrictedKeywordTypeRestrictionSettingsValid;
        }

        /// <summary>
        /// Parked multi-instance records whose record type exists on the destination become new
        /// records holding their values. Parked single values whose keyword type exists on the
        /// destination go into the list's standalone record, which is created if missing. Each item
        /// used is removed from the cache after its loop, and the rest stay parked.
        /// </summary>
        private void addCachedRecordsToRecordList (DTChangeKeywordRecords cachedKeywords, DocumentType destinationDocType, KeywordRecordList recordList)
        {
            // First remove all of the MIKGs which produce keyword records which we can add to the keyword record list
            List<RestrictedKeywordRecords> recordsToRemove = new List<RestrictedKeywordRecords>();
            foreach (RestrictedKeywordRecords restrictedKeywordRecords in cachedKeywords.Mikgs)
            {
                var recType = destinationDocType.KeywordRecordTypes.Find(restrictedKeywordRecords.KeywordRecordTypeId);
                if (recType != null)
                {
                    KeywordRecord record = KeywordRecordType.CreateKeywordRecord(recType, _session);
                    foreach (RestrictedKeyword cachedKw in restrictedKeywordRecords.KeywordValues)
                    {
                        Keyword keyword = KeywordType.FromID(_session.DataSourceName, cachedKw.KeywordTypeID).CreateKeyword(_session);
                        keyword.SetNormalizedString(cachedKw.KeywordValue);
                        record.AddKeyword(keyword);
                    }
                    recordList.Add(record);
                    recordsToRemove.Add(restrictedKeywordRecords);
                }
            }
            foreach (RestrictedKeywordRecords recordToRemove in recordsToRemove)
            {
                cachedKeywords.Mikgs.Remove(recordToRemove);
            }

            // Second remove any of the SAKGs or SIKGs from the cached data which can be added to SAKG/SIKG keyword records in the keyword record list
            List<RestrictedKeyword> kwsToRemove = new List<RestrictedKeyword>();
            foreach (RestrictedKeyword cachedKeyword in cachedKeywords.SakgAndSikg)
            {
                KeywordType kwType = destinationDocType.KeywordTypes.Find(rec => rec.ID == cachedKeyword.KeywordTypeID);
                if (kwType != null)
                {
                    Keyword keyword = kwType.CreateKeyword(_session);
                    keyword.SetNormalizedString(cachedKeyword.KeywordValue);
                    KeywordRecord record = recordList.GetStandAloneRecord();
                    // If there is no existing standalone record, create one...
                    if (record == null)
                    {
                        record = KeywordRecordType.CreateKeywordRecord(KeywordRecordType.StandaloneKeywordRecordType, _session);
                        recordList.Add(record);
                    }
                    record.AddKeyword(keyword);
                    kwsToRemove.Add(cachedKeyword);
                }
            }
            foreach (RestrictedKeyword kwToRemove in kwsToRemove)
            {
                cachedKeywords.SakgAndSikg.Remove(kwToRemove);
            }
        }

        /// <summary>
        /// Non-blank multi-instance records are parked whole, keeping their record ID and record
        /// type. Any other record contributes each non-blank keyword separately. Blank records and
        /// blank keywords are not parked.
        /// </summary>
        private void addKeywordsNotTransferredToCacheList(DTChangeKeywordRecords cacheList, KeywordRecordList keywordsNotTransferred)
        {
            foreach (var kwRecord in keywordsNotTransferred)
            {
                if (kwRecord.Type == KeywordStorageType.MultipleKeywordType)
                {
                    if (!kwRecord.IsBlank)
                    {
                        RestrictedKeywordRecords restrictedKwRecords = new RestrictedKeywordRecords(kwRecord.ID, kwRecord.KeywordRecordTypeID);
                        foreach (Keyword kw in kwRecord.Keywords)
                        {
                            RestrictedKeyword cachedKw = new RestrictedKeyword(kw.KeywordType.ID, kw.NormalizedString);
                            restrictedKwRecords.KeywordValues.Add(cachedKw);
                        }
                        cacheList.Mikgs.Add(restrictedKwRecords);
                    }
                }
                else
                {
                    foreach (Keyword kw in kwRecord.Keywords)
                    {
                        if (!kw.IsBlank)
                        {
                            RestrictedKeyword cachedKw = new RestrictedKeyword(kw.KeywordType.ID, kw.NormalizedString);
                            cacheList.SakgAndSikg.Add(cachedKw);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each record type of the document type, records are either created or tidied. With no
        /// record, one is created only if at least one keyword type has a default, and it holds
        /// just the defaulted keywords. With existing records, blanks are trimmed and defaults fill
        /// what is left.
        /// </summary>
        private void addDefaultValuesToRecords(DocumentType docType, KeywordRecordList keywordRecords)
        {
            foreach (KeywordRecordType krType in docType.KeywordRecordTypes)
            {
                KeywordRecordList existingRecords = keywordRecords.GetRecordsForGroup(krType);
                long existingRecordCount = existingRecords.Count;
                // If there are no records of this type in keyword records list, create a blank one and apply default(s) to it.
                if (existingRecordCount == 0)
                {
                    KeywordRecord newRecord = null;
                    foreach (KeywordType kwType in krType.KeywordTypes)
                    {
                        if (StringUtils.IsNotNullOrEmpty(kwType.DefaultValue(_session, docType)))
                        {
                            if (newRecord == null)
                            {
                                newRecord = KeywordRecordType.CreateKeywordRecord(krType, _session);
                                keywordRecords.Add(newRecord);
                            }
                            Keyword kw = kwType.CreateKeyword(_session);
                            kw.SetNormalizedString(kwType.DefaultValue(_session, docType));
                            newRecord.AddKeyword(kw);
                        }
                    }
                }
                else // There are existing records for the current keyword record, process them...
                {
                    foreach (KeywordRecord record in existingRecords)
                    {
                        if (krType.Type == KeywordStorageType.MultipleKeywordType || krType.Type == KeywordStorageType.SingleKeywordType)
                        {
                            // Blank multi-instance or single-instance records are dropped while
                            // more than one record of the type remains. Example: with [blank,
                            // blank], the first is removed and the second gets defaults. With
                            // [filled, blank], the blank one is removed because the count is still
                            // 2 when it is reached.
                            if (existingRecordCount > 1 && record.IsBlank)
                            {
                                keywordRecords.Remove(record);
                                existingRecordCount--;
                            }
                            else if (record.IsBlank)
                            {
                                // This record has all defaultable types, so if it's blank, apply the default value, if one exists; else do nothing
                                foreach (KeywordType kwType in record.KeywordRecordType.KeywordTypes)
                                {
                                    if (StringUtils.IsNotNullOrEmpty(kwType.DefaultValue(_session, docType)))
                                    {
                                        Keyword existingKeyword = record.Keywords.Find(kw => kw.KeywordType.ID == kwType.ID);
                                        if (existingKeyword != null)
                                        {
                                            existingKeyword.SetNormalizedString(kwType.DefaultValue(_session, docType));
                                        }
                                        else
                                        {
                                            Keyword kw = kwType.CreateKeyword(_session);
                                            kw.SetNormalizedString(kwType.DefaultValue(_session, docType));
                                            record.AddKeyword(kw);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For other storage types the work is per keyword type. A default is
                            // added when no keyword of that type exists, blank extras are removed
                            // while more than one remains, and a remaining blank keyword gets the
                            // default if there is one.
                            foreach (KeywordType kwType in krType.KeywordTypes)
                            {
                                string defaultValue = kwType.DefaultValue(_session, docType);
                                KeywordList existingKwTypes = record.Keywords.GetKeywordsOfType(kwType);
                                long existingKwTypeCount = existingKwTypes.Count;
                                if (existingKwTypeCount == 0)
                                {
                                    if (StringUtils.IsNotNullOrEmpty(defaultValue))
                                    {
                                        Keyword kw = kwType.CreateKeyword(_session);
                                        kw.SetNormalizedString(kwType.DefaultValue(_session, docType));
                                        record.AddKeyword(kw);
                                    }
                                }
                                else
                                {
                                    foreach (Keyword kw in existingKwTypes)
                                    {
                                        if (kw.IsBlank && existingKwTypeCount > 1)
                                        {
                                            record.RemoveKeyword(kw);
                                            existingKwTypeCount--;
                                        }
                                        else if (kw.IsBlank && StringUtils.IsNotNullOrEmpty(defaultValue))
                                        {
                                            kw.SetNormalizedString(defaultValue);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The source check runs before validation, so a failure there leaves the stored entry in
        /// place. Validation then consumes the entry, and defaults are applied to records in place
        /// before the data is stored again under the same key.
        /// </summary>
        public void AddDefaultValuesToCache(DocumentType docType, long documentID, KeywordRecordList records, string uuid)
        {
            throwIfReceivedKeywordDoesntExistOnSource(records, docType);

            TrackedKeywordData trackedKwData;
            //Validate restricted keywords first
            bool keywordsValid = ValidateRestrictedKeywordData(uuid, docType, records, documentID, out trackedKwData);
            if (!keywordsValid)
            {
                throw new InvalidOperationException("An unauthorized attempt to modify or create a hidden and/or read-only keyword has been made. This user session does not have the required Access Restricted Keyword privilege.");
            }
            addDefaultValuesToRecords(docType, records);
            UpdateAndStoreTrackedKeywordData(uuid, docType, records, documentID, trackedKwData);
        }
    }
}

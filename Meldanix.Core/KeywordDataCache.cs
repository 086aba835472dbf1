/*
 * Keeps a snapshot of a document's restricted (hidden and read-only) keyword values in a key-value
 * state store, under a random GUID key, so that keyword records sent back later can be checked
 * against it and have their hidden values put back. A snapshot is built by the injected utility,
 * serialized to UTF-8 JSON, and written with the timeout read by KeywordDataCacheSettings; reading
 * it back decodes and deserializes it and may remove the entry. ValidateRestrictedKeywordData
 * compares incoming records with the snapshot and adds the tracked hidden records to the caller's
 * list. SwitchDocumentType runs that validation and then either fills in defaults or moves records
 * to another document type. After either path it rewrites the snapshot under the same key.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Security;
using Meldanix.StateStore.Abstractions;
using Meldanix.Types;
using Newtonsoft.Json;
using Meldanix.Data.Legacy;
using System.Text;
using System.Linq;
using Meldanix.Localization;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Core
{
    /// <summary>
    /// Every public method takes the GUID key returned by CreateAndStoreRestrictedKeywordData; the
    /// same key is overwritten by UpdateAndStoreTrackedKeywordData and SwitchDocumentType.
    /// </summary>
    public class KeywordDataCache : IKeywordDataCache
    {
        /// <summary>
        /// The session is used to create keywords and records and to ask whether a keyword type is
        /// hidden or read-only for the current user; the state store holds the serialized
        /// snapshots; the utility builds the snapshots that get stored.
        /// </summary>
        private readonly ISession _session;
        private readonly IStateStore _stateStore;
        private readonly IKeywordDataUtility _utility;

        public KeywordDataCache(ISession session, IStateStore stateStore, IKeywordDataUtility utility)
        {
            _session = session;
            _stateStore = stateStore;
            _utility = utility;
        }

        /// <summary>
        /// Makes a new random key, stores the snapshot of the given records and document under it,
        /// and returns the key so later calls can find the entry.
        /// </summary>
        public string CreateAndStoreRestrictedKeywordData(ICoreObjectList<IKeywordRecord> keywordRecords, IDocument document)
        {
            var uuid = Guid.NewGuid().ToString();
            insertOrUpdateRestrictedKeywordDataCache(uuid, _utility.TrackRestrictedKeywordData(keywordRecords, document, null));
            return uuid;
        }

        /// <summary>
        /// Overwrites the entry at an existing key with a new snapshot built from the current
        /// records, the target document type and the earlier snapshot.
        /// </summary>
        public void UpdateAndStoreTrackedKeywordData(string uuid, ICoreObjectList<IKeywordRecord> keywordRecords, IDocumentType documentType,
            long? docId, ITrackedKeywordData previouslyTrackedData)
        {
            insertOrUpdateRestrictedKeywordDataCache(uuid, _utility.TrackRestrictedKeywordData(keywordRecords, documentType, docId, previouslyTrackedData));
        }

        /// <summary>
        /// Returns false if no snapshot is stored under the key, if the tracked document id
        /// differs, if the incoming records carry hidden keywords, or if read-only values differ
        /// from the snapshot. On success the caller's list gets the tracked hidden values added
        /// back. When removeDataFromCache is true the entry is deleted as it is read, so a second
        /// call with the same key fails.
        /// </summary>
        public bool ValidateRestrictedKeywordData(string uuid, IDocumentType documentType, ICoreObjectList<IKeywordRecord> keywordRecords,
            long? documentId, bool removeDataFromCache, IDocumentTypeModule documentTypeModule, out ITrackedKeywordData trackedKeywordData)
        {
            // Current records are snapshotted with a new KeywordDataUtility built on the session,
            // not with the injected _utility.
            var keywordUtil = new Common.Core.Keywords.KeywordDataUtility(_session);
            // A null result also means the entry was missing or stored empty; the read is logged
            // in that case.
            trackedKeywordData = getTrackedKeywords(uuid, removeDataFromCache);
            // When the snapshot exists but RequireTracking is false, none of the checks below run
            // and the method returns true.
            var isValid = trackedKeywordData != null;

            // If a subset of Document Types share configurations for their Keyword Types, and a tracking ID is passed in from another one of those Document
            // Types, just keywords from the current Document Type in its current state will be ok in this step, since no restrictive permission changes have
            // occurred on Keyword Type Settings.
            if (isValid && trackedKeywordData.RequireTracking)
            {
                // A track ID for a new item may have been reused from existing file. Ensure it is valid.
                if (documentId != trackedKeywordData.DocumentId)
                    return false;

                // The earlier snapshot is passed in so the new snapshot of the incoming records is
                // built against it.
                var currentKeywordData = keywordUtil.TrackRestrictedKeywordData(keywordRecords, documentType, documentId, trackedKeywordData);
                // Any hidden record in the fresh snapshot means the incoming records carry values
                // for keyword types this user may not see, so they are rejected.
                if (currentKeywordData.HiddenKeywordRecords.Count != 0)
                    return false;

                // Keyword Types that have had their security settings changed should not be tracked, since the comparison will fail if the client even attempts to change
                // or reset it, so they are excluded from this step and the current data is used as authoritative
                var skipReadOnly = trackedKeywordData.DocumentTypeId != currentKeywordData.DocumentTypeId;

                // Check for invalid RestrictedKeywordConfig permissions and return false if any are found
                if (skipReadOnly && RestrictedKeywordConfigValidation.InvalidConfigsAfterDocTypeChange(_session, documentType, trackedKeywordData.DocumentTypeId, documentTypeModule))
                    return false;

                // When the tracked document type differs from the current one, only tracked
                // read-only records whose keyword types are read-only on the current type are
                // compared; otherwise all tracked read-only records are.
                var trackedKeywords = skipReadOnly ? persistCommonKeywords(trackedKeywordData, documentType, false) : trackedKeywordData.ReadOnlyKeywordRecords;
                // The incoming read-only values must match the tracked ones, because the user
                // could not legitimately have changed them.
                isValid = keywordUtil.ValidateReadOnlyKeywords(trackedKeywords, currentKeywordData.ReadOnlyKeywordRecords);

                // Hidden values are put back only after the read-only check passes, so a rejected
                // request leaves the caller's list unchanged.
                if (isValid)
                {
                    // Keyword Types that have had their security settings changed should not be tracked, since the comparison will fail if the client even attempts to change
                    // or reset it, so they are excluded from this step and the current data is used as authoritative
                    var hiddenRecords = skipReadOnly ? persistCommonKeywords(trackedKeywordData, documentType, true) : trackedKeywordData.HiddenKeywordRecords;
                    // Each tracked hidden record is matched to an incoming record, or a new one is
                    // created, and its tracked keyword values are added to that record.
                    foreach (var trackedRecord in hiddenRecords)
                    {
                        // Lookup rules depend on the tracked record id; see findKeywordRecord.
                        var record = findKeywordRecord(keywordRecords, trackedRecord);
                        if (record is null)
                        {
                            // The tracked record type must be configured on documentType, or the
                            // created record has no type to build from.
                            record = createMissingKeywordRecord(documentType.KeywordRecordTypes, trackedRecord.KeywordRecordTypeId, trackedRecord);
                            // Records can only be added to a concrete KeywordRecordList; any other
                            // list type raises an exception here instead of being ignored.
                            if (keywordRecords is KeywordRecordList list)
                                list.Add((KeywordRecord)record);
                            else
                                throw new InvalidOperationException("An attempt was made to validate restricted keywords for an ICoreObjectList which was not a KeywordRecordList.");
                        }
                    
                        // Tracked hidden values are added as new keywords; values already on the
                        // record are not removed.
                        addKeywordsFromTrackedDataToRecord(trackedRecord, record, documentType);
                    }
                }
            }
            
            // Only true when a snapshot was found and every check that applies has passed.
            return isValid;
        }

        /// <summary>
        /// Check and then convert the records in order: confirm the record types exist on the
        /// source type, validate them against the snapshot without deleting it, then either fill in
        /// defaults or move the records, and finally store a new snapshot for the destination type
        /// under the same key.
        /// </summary>
        public ICoreObjectList<IKeywordRecord> SwitchDocumentType(string uuid, ICoreObjectList<IKeywordRecord> keywordRecords, IDocumentType sourceDocType,
            IDocumentType destinationDocType, long? docId, IKeywordModule keywordModule, IDocumentTypeModule documentTypeModule)
        {
            // Throws and logs before any snapshot is read when a record does not belong to the
            // source type.
            throwIfKeywordTypesDontExistOnSource(keywordRecords, sourceDocType, keywordModule);
            
            // If any keywords that aren't writeable and normally not transferrable due to doc type change need to be transferred, 
            // there is existing special context that allows those transfers to occur and this validation routine knows about
            if (!ValidateRestrictedKeywordData(uuid, sourceDocType, keywordRecords, docId, false, documentTypeModule,
                    out var trackedKeywordData))
                throw new InvalidOperationException("An unauthorized attempt to modify or create a hidden and/or read-only keyword has been made. " +
                                                    "This user session does not have the required Access Restricted Keyword privilege.");
            
            // Same type: no restriction comparison is needed and only missing records and blank
            // keywords are filled with defaults.
            if (sourceDocType.ID == destinationDocType.ID)
                keywordRecords = addDefaultValuesToTransferredRecords(destinationDocType, keywordRecords, keywordModule);
            else
                keywordRecords = transferKeywordRecordsBetweenDocTypes(keywordRecords, sourceDocType, destinationDocType, trackedKeywordData,
                    keywordModule, documentTypeModule);

            // keywordRecords is always updated and in the state needed to be used going forward, so update the cache now
            UpdateAndStoreTrackedKeywordData(uuid, keywordRecords, destinationDocType, docId, trackedKeywordData);

            // Returns the list after validation added any hidden records, so it may differ from
            // the list passed in.
            return keywordRecords;
        }

        /// <summary>
        /// The entry is read without being removed. It must still be in the store, because a
        /// missing entry makes getTrackedKeywords return null.
        /// </summary>
        public long GetTrackedDocumentTypeId(string uuid)
        {
            return getTrackedKeywords(uuid, false).DocumentTypeId;
        }

        #region Helper Methods
        /// <summary>
        /// TypeNameHandling.Auto writes a type name wherever the runtime type differs from the
        /// declared one, so interface-typed members can be rebuilt when read back.
        /// </summary>
        private string serializeTrackedData(ITrackedKeywordData trackedKeywordData)
        {
            var jss = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto
            };
            return JsonConvert.SerializeObject(trackedKeywordData, Formatting.None, jss);
        }

        /// <summary>
        /// A missing or zero-length buffer gives an empty string. Removal happens only when there
        /// was data, so an empty entry is left to expire.
        /// </summary>
        private string getSerializedCachedKeywordData(string uuid, bool removeItem = true)
        {
            var buffer = _stateStore.GetValue(uuid);
            var serializedData = buffer == null || buffer.Length == 0 ? string.Empty : Encoding.UTF8.GetString(buffer);
            if (removeItem && StringUtils.IsNotNullOrEmpty(serializedData))
                _stateStore.RemoveKey(uuid);

            return serializedData;
        }

        /// <summary>
        /// An empty string gives null. Otherwise the JSON is read as TrackedKeywordDataModel, and
        /// the custom binder resolves the embedded type names.
        /// </summary>
        private ITrackedKeywordData deserializeTrackedData(string trackedKeywordData)
        {
            ITrackedKeywordData data = null;
            if (trackedKeywordData != string.Empty)
            {
                var jss = new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto,
                    SerializationBinder = new TrackedKeywordDataSerializationBinder()
                };

                data = JsonConvert.DeserializeObject<TrackedKeywordDataModel>(trackedKeywordData, jss);
            }

            return data;
        }

        /// <summary>
        /// A null snapshot is stored as zero bytes, which later reads treat as a missing entry;
        /// either way the key is refreshed with the configured timeout.
        /// </summary>
        private void insertOrUpdateRestrictedKeywordDataCache(string key, ITrackedKeywordData trackedKeywordData)
        {
            var serializedData = trackedKeywordData == null ? string.Empty : serializeTrackedData(trackedKeywordData);
            _stateStore.SetValue(key, Encoding.UTF8.GetBytes(serializedData), KeywordDataCacheSettings.KeywordCacheTimeOut);
        }

        /// <summary>
        /// Combines the raw read and the deserialization, and logs an error with the key when
        /// nothing usable is stored.
        /// </summary>
        private ITrackedKeywordData getTrackedKeywords(string uuid, bool removeItem = true)
        {
            var serializedData = getSerializedCachedKeywordData(uuid, removeItem);
            ITrackedKeywordData trackedKeywordData = null;
            if (serializedData.IsNotNullOrEmpty())
                trackedKeywordData = deserializeTrackedData(serializedData);
            else
                DiagnosticsLogger.WriteErrorMessage($"Unable to retrieve tracked keyword data for ID {uuid}");

            return trackedKeywordData;
        }
        
        /// <summary>
        /// Narrows the tracked hidden or read-only records to the keyword types that carry that
        /// restriction on the given document type. Example: hidden types A and B on single-instance
        /// record type 5, tracked record id 0 holding A=x, B=y, C=z gives one record (0, type 5)
        /// with A=x and B=y; C is dropped.
        /// </summary>
        private IList<Meldanix.Keywords.ITrackedKeywordRecord> persistCommonKeywords(Meldanix.Keywords.ITrackedKeywordData trackedKeywordData, Meldanix.IDocumentType documentType, bool isHiddenType)
        {
            // isHiddenType chooses both the tracked list and the document type's matching
            // restricted keyword types, so hidden and read-only data are never mixed.
            var restrictedKeywords = isHiddenType ? trackedKeywordData.HiddenKeywordRecords : trackedKeywordData.ReadOnlyKeywordRecords;
            var commonKeywords = new List<Meldanix.Keywords.ITrackedKeywordRecord>();
            var keywordTypes = isHiddenType ? documentType.HiddenKeywordTypes : documentType.ReadOnlyKeywordTypes;
            foreach (var kt in keywordTypes)
            {
                var recordType = KeywordRecordType.GetKeywordRecordTypeForKeywordType(documentType, kt.ID);
                foreach (var restrictedRec in restrictedKeywords)
                {
                    // Stand-alone and single-instance records tracked with id 0 or -1 are merged
                    // into one record per record type, keeping only keywords of the current
                    // keyword type.
                    if (recordType.IsStandAlone() || recordType.IsSingleInstance())
                    {
                        if (restrictedRec.KeywordRecordId == 0 || 
                            restrictedRec.KeywordRecordId == -1)
                        {
                            foreach (var kw in restrictedRec.Keywords)
                            {
                                var ktid = kw.KeywordTypeID;
                                if (ktid == kt.ID)
                                {
                                    // One merged record per record type is shared across all
                                    // keyword types in the outer loop.
                                    var rec = commonKeywords.FirstOrDefault(existing => existing.KeywordRecordTypeId == recordType.ID);
                                    if (rec == null)
                                    {
                                        // Single-instance merged records get id 0 and stand-alone
                                        // ones get id -1, the same ids findKeywordRecord uses to
                                        // choose its lookup rule.
                                        rec = new TrackedKeywordRecord(
                                            recordType.IsSingleInstance() ? (long)0 : (long)-1, recordType.ID);
                                        commonKeywords.Add(rec);
                                    }

                                    // A stand-alone record (-1) keeps every value of a keyword
                                    // type; a single-instance record (0) keeps only the first
                                    // value seen for each keyword type.
                                    if (rec.KeywordRecordId == -1 ||
                                        rec.Keywords.FirstOrDefault(newkeyword => newkeyword.KeywordTypeID == kw.KeywordTypeID) == null)
                                        rec.Keywords.Add(new TrackedKeyword(ktid, kw.Value));
                                }
                            }
                            // Merged records skip the match by record type below, so they are
                            // never added a second time as raw records.
                            continue;
                        }
                    }
                    
                    // Other records are kept whole when their record type matches, and are added
                    // only once per InstanceId even when several restricted keyword types point at
                    // them.
                    if (recordType.ID == restrictedRec.KeywordRecordTypeId)
                    {
                        var rec = commonKeywords.FirstOrDefault(existing => existing.InstanceId == restrictedRec.InstanceId);
                        if (rec == null)
                            commonKeywords.Add(restrictedRec);
                    }
                }
            }

            return commonKeywords;
        }

        /// <summary>
        /// Id 0 takes the first received record of the same record type. Id -1 takes the first
        /// received record whose ID is -1. Any other id matches on the InstanceID string within the
        /// record type. Returns null when nothing matches.
        /// </summary>
        private IKeywordRecord findKeywordRecord(ICoreObjectList<IKeywordRecord> receivedRecords, ITrackedKeywordRecord trackedRecord)
        {
            var recordId = trackedRecord.KeywordRecordId;
            var recordTypeId = trackedRecord.KeywordRecordTypeId;
            IKeywordRecord record = null;
            if (recordId == 0)
            {
                record = receivedRecords.FirstOrDefault(i => i.KeywordRecordType.ID == recordTypeId);
            }
            else if (recordId == -1)
            {
                record = receivedRecords.FirstOrDefault(i => i.ID == recordId);
            }
            else
            {
                var recordsOfKnownRecordType = receivedRecords.Where(i => i.KeywordRecordType.ID == recordTypeId);
                if (recordsOfKnownRecordType != null)
                    foreach (var foundRecord in recordsOfKnownRecordType)
                        if (foundRecord.InstanceID.ToString() == trackedRecord.InstanceId)
                        {
                            record = foundRecord;
                            break;
                        }
            }

            return record;
        }

        /// <summary>
        /// Builds an empty record of the tracked type. For multi-instance types it keeps the
        /// tracked instance id, so later lookups by InstanceId find this record.
        /// </summary>
        private IKeywordRecord createMissingKeywordRecord(ICoreObjectList<IKeywordRecordType> configuredRecordTypes,
            long keywordRecordTypeId, ITrackedKeywordRecord trackedRecord)
        {
            // Returns whatever Find gives for the id; the method then reads members of the record
            // type, so the type must be configured.
            var recordType = configuredRecordTypes.Find(keywordRecordTypeId);
            
            var record = KeywordRecordType.CreateKeywordRecord(recordType, _session);
            
            if (recordType.IsMultiInstance())
            {
                // An unparseable or missing tracked instance id leaves Guid.Empty.
                var formerInstanceId = Guid.Empty;
                Guid.TryParse(trackedRecord.InstanceId, out formerInstanceId);
                record.InstanceID = formerInstanceId;

                // Adds one blank keyword per tracked keyword; the values themselves are added
                // afterwards by addKeywordsFromTrackedDataToRecord.
                foreach (var kw in trackedRecord.Keywords)
                {
                    var newKw = recordType.KeywordTypes.Find(kw.KeywordTypeID).CreateKeyword(_session);
                    newKw.SetBlank();
                    record.AddKeyword(newKw);
                }
            }

            return record;
        }

        /// <summary>
        /// Builds one keyword per tracked value using the document type's configuration for the
        /// record type and keyword type, and appends it to the record.
        /// </summary>
        private void addKeywordsFromTrackedDataToRecord(ITrackedKeywordRecord trackedRecord, IKeywordRecord keywordRecord, IDocumentType documentType)
        {
            var keywords = trackedRecord.Keywords;
            var keywordRecordType = documentType.KeywordRecordTypes.Find(trackedRecord.KeywordRecordTypeId);
            foreach (var keyword in keywords)
            {
                var newKeyword = keywordRecordType.KeywordTypes.Find(keyword.KeywordTypeID).CreateKeyword(_session);
                // Tracked values are stored in normalized string form and are loaded back the same
                // way.
                newKeyword.SetNormalizedString(keyword.Value);
                keywordRecord.AddKeyword(newKeyword);
            }
        }

        /// <summary>
        /// Returns false when moving to the destination type would expose a keyword type that is
        /// hidden or read-only on the source. It also records in the tracked data which document
        /// types hid or locked each keyword type, so restrictions from earlier switches still
        /// count. docTypeWithHigherSecurity reports the document type whose restriction was broken.
        /// </summary>
        private bool restrictedKeywordSettingsValid(IDocumentType sourceDocType,
            IDocumentType destinationDocType, ITrackedKeywordData kwTrackingData, bool invalidConfigsAllowed, out long? docTypeWithHigherSecurity)
        {
            docTypeWithHigherSecurity = null;
            // This dictionary belongs to the tracked data and is changed in place;
            // SwitchDocumentType later passes that same object to
            // UpdateAndStoreTrackedKeywordData.
            var keywordTypeDocConfigs = kwTrackingData.SpecialCachedKeywordData.DocTypeChangeKeywords.KeywordTypeRestrictionLevels;
            bool isValid = true;

            // Starts with every destination keyword type and drops each one shared with the
            // source, leaving the types that exist only on the destination for the second loop.
            var destinationDocKeywordTypes = new List<IKeywordType>(destinationDocType.KeywordTypes);
            foreach (var kwType in sourceDocType.KeywordTypes)
            {
                var kwTypeInDestinationDocType = destinationDocType.KeywordTypes.Contains(kwType);
                var kwTypeHiddenInDestinationDocType = false;
                var kwTypeReadOnlyInDestinationDocType = false;
                if (kwTypeInDestinationDocType)
                {
                    // A type that is hidden on the destination counts as covering a source
                    // read-only restriction, while a source hidden restriction needs hidden on the
                    // destination.
                    destinationDocKeywordTypes.Remove(kwType);
                    kwTypeHiddenInDestinationDocType = destinationDocType.IsKeywordTypeHiddenForSession(_session, kwType);
                    kwTypeReadOnlyInDestinationDocType = destinationDocType.IsKeywordTypeReadOnlyForSession(_session, kwType);
                }

                var kwTypeHiddenInSourceDocType = sourceDocType.IsKeywordTypeHiddenForSession(_session, kwType);
                var kwTypeReadOnlyInSourceDocType = sourceDocType.IsKeywordTypeReadOnlyForSession(_session, kwType);

                // If switching from a Doc Tpe that has hidden/read-only keywords onto one that doesn't, return false
                if (isValid && kwTypeInDestinationDocType && 
                    ((kwTypeHiddenInSourceDocType && !kwTypeHiddenInDestinationDocType) ||
                    (kwTypeReadOnlyInSourceDocType && (!kwTypeReadOnlyInDestinationDocType && !kwTypeHiddenInDestinationDocType))))
                {
                    isValid = false;
                    docTypeWithHigherSecurity = sourceDocType.ID;
                    if (!invalidConfigsAllowed)
                        return isValid;
                }

                // Example: keyword type K hidden on source 10 and visible on the destination makes
                // the check fail with 10 as the document type to report. When
                // invalidConfigsAllowed is false the method returns before this history is
                // updated.
                keywordTypeDocConfigs.TryGetValue(kwType.ID, out var restrictionTracker);
                // Hidden takes precedence, so a type that is both hidden and read-only on the
                // source is recorded only under IsHiddenOn.
                if (kwTypeHiddenInSourceDocType || kwTypeReadOnlyInSourceDocType)
                {
                    if (restrictionTracker == null)
                    {
                        keywordTypeDocConfigs.Add(kwType.ID, new HistoricalRestrictedConfigTracker());
                        restrictionTracker = keywordTypeDocConfigs[kwType.ID];
                    }

                    if (kwTypeHiddenInSourceDocType)
                        restrictionTracker.IsHiddenOn.Add(sourceDocType.ID);
                    else if (kwTypeReadOnlyInSourceDocType)
                        restrictionTracker.IsReadOnlyOn.Add(sourceDocType.ID);
                }
            }
            
            // Remaining keywords exist on the destination, but not the source, so need to check for hidden/read-only keywords here
            foreach (var kwType in destinationDocKeywordTypes)
            {
                // Types that exist only on the destination are judged by their history: if an
                // earlier document type hid or locked them, the destination must do the same.
                var hasBeenTracked = keywordTypeDocConfigs.TryGetValue(kwType.ID, out var restrictionTracker);
                var hasBeenHidden = hasBeenTracked && restrictionTracker.IsHiddenOn.Count > 0;
                var hasBeenReadOnly = hasBeenTracked && restrictionTracker.IsReadOnlyOn.Count > 0;
                
                var kwTypeHiddenInDestinationDocType = destinationDocType.IsKeywordTypeHiddenForSession(_session, kwType);
                var kwTypeReadOnlyInDestinationDocType = destinationDocType.IsKeywordTypeReadOnlyForSession(_session, kwType);
                // Unlike the first loop, a read-only history is satisfied only by read-only on the
                // destination, not by hidden.
                var invalidHidden = !kwTypeHiddenInDestinationDocType && hasBeenHidden;
                var invalidReadOnly = !kwTypeReadOnlyInDestinationDocType && hasBeenReadOnly;
                
                if (invalidHidden || invalidReadOnly)
                {
                    isValid = false;
                    if (invalidHidden)
                    {
                        // The first document type that hid the keyword type is reported, and the
                        // first such destination keyword type ends the loop.
                        docTypeWithHigherSecurity = restrictionTracker.IsHiddenOn.First();
                        break;    
                    }
                    
                    // Reached only for a read-only conflict, and reports the first document type
                    // that made the keyword type read-only.
                    docTypeWithHigherSecurity = restrictionTracker.IsReadOnlyOn.First();
                    break;    
                }
            }

            return isValid;
        }

        /// <summary>
        /// Throws with a localized message when the restriction check fails, without recording
        /// history. Otherwise it moves the records to the destination type and fills in its
        /// defaults.
        /// </summary>
        private ICoreObjectList<IKeywordRecord> transferKeywordRecordsBetweenDocTypes(ICoreObjectList<IKeywordRecord> keywordRecords, IDocumentType sourceDocType,
            IDocumentType destinationDocType, ITrackedKeywordData trackedKeywordData, IKeywordModule keywordModule, IDocumentTypeModule documentTypeModule)
        {
            // Invalid configurations are not allowed here, and the reported document type is not
            // used.
            if (!restrictedKeywordSettingsValid(sourceDocType, destinationDocType, trackedKeywordData,
                    false, out _))
                throw new InvalidOperationException(Strings.GetString("STR_RC_INVALID_RESTRICTED_KEYWORD_CONFIGS"));
            
            keywordRecords = KeywordRecordUtility.TransferKeywordRecords(_session, destinationDocType, keywordRecords);
            keywordRecords = addDefaultValuesToTransferredRecords(destinationDocType, keywordRecords, keywordModule);
            return keywordRecords;
        }
        
        /// <summary>
        /// Logs the source type name and throws a generic error when the records contain a keyword
        /// type the source does not have.
        /// </summary>
        private void throwIfKeywordTypesDontExistOnSource(ICoreObjectList<IKeywordRecord> keywordRecords, IDocumentType docType, IKeywordModule keywordModule)
        {
            if (!keywordModule.KeywordRecordsExistOnDocType(keywordRecords, docType))
            {
                DiagnosticsLogger.WriteErrorMessage($"User attempted to transfer a keyword type from source document type {docType.Name} which does not exist on that document type.");
                throw new InvalidOperationException("Invalid Operation");
            }
        }
        
        /// <summary>
        /// Works on a copy of the list and returns a new list. It adds a default record for each
        /// missing record type, removes extra blank records or keywords, and fills the remaining
        /// blanks with the type's default value where one exists.
        /// </summary>
        private ICoreObjectList<IKeywordRecord> addDefaultValuesToTransferredRecords(IDocumentType docType,
            ICoreObjectList<IKeywordRecord> keywordRecords, IKeywordModule keywordModule)
        {
            // Records are added to and removed from this copy, while each inner loop goes through
            // its own ToList snapshot.
            var updatedKeywordRecords = new List<IKeywordRecord>(keywordRecords);
            foreach (var krt in docType.KeywordRecordTypes)
            {
                var recordsOfType = updatedKeywordRecords.Where(rec => rec.KeywordRecordType.ID == krt.ID).ToList();
                var count = recordsOfType.Count;

                // A missing record type gets a new record holding every keyword type, each set to
                // its default or left blank.
                if (count == 0)
                {
                    var record = KeywordRecordType.CreateKeywordRecord(krt, _session);
                    updatedKeywordRecords.Add(record);
                    foreach (var kwType in krt.KeywordTypes)
                    {
                        var kw = kwType.CreateKeyword(_session);
                        if (kwType.DefaultValue(_session, docType).IsNotNullOrEmpty())
                            kw.SetNormalizedString(kwType.DefaultValue(_session, docType));
                        else
                            kw.SetBlank();
                        record.AddKeyword(kw);
                    }
                    continue;
                }

                foreach (var record in recordsOfType)
                {
                    // Example for these two kinds: records [blank, blank] give count 2, so the
                    // first is removed (count 1) and the second, now the only record, is filled
                    // with defaults. A record that is not blank is never changed.
                    if (krt.Type == KeywordStorageType.MultiInstance || krt.Type == KeywordStorageType.StandAlone)
                    {
                        var isBlank = record.IsBlank;
                        // count is decremented so that the last blank record is kept when no
                        // non-blank record of the type remains.
                        if (count > 1 && isBlank)
                        {
                            updatedKeywordRecords.Remove(record);
                            --count;
                            continue;
                        }

                        if (!isBlank)
                            continue;
                        
                        // Only blank records reach here. An existing keyword is overwritten with a
                        // non-empty default, and a keyword type with no keyword on the record gets
                        // a default or blank keyword.
                        foreach (var kwType in krt.KeywordTypes)
                        {
                            var kw = record.Keywords.FirstOrDefault(existing => existing.KeywordType.ID == kwType.ID);
                            if (kwType.DefaultValue(_session, docType).IsNotNullOrEmpty())
                            {
                                if (kw != null)
                                    kw.SetNormalizedString(kwType.DefaultValue(_session, docType));
                                else
                                {
                                    var newKw = kwType.CreateKeyword(_session);
                                    newKw.SetNormalizedString(kwType.DefaultValue(_session, docType));
                                    record.AddKeyword(newKw);
                                }
                            }
                            else if (kw is null)
                            {
                                var newKw = kwType.CreateKeyword(_session);
                                newKw.SetBlank();
                                record.AddKeyword(newKw);
                            }
                        }
                        continue;
                    }

                    // Other record types are handled per keyword type: a missing keyword is added,
                    // extra blank keywords are removed, and a single remaining blank one gets the
                    // default.
                    foreach (var kwType in krt.KeywordTypes)
                    {
                        var newTypeDefault = kwType.DefaultValue(_session, docType);
                        var keywordsOfType = keywordModule.GetKeywordsOfType(record.Keywords, kwType.ID);
                        var kwCount = keywordsOfType.Count;

                        // A keyword type with no keyword gets one set to its default, or blank
                        // when the default is empty.
                        if (kwCount == 0)
                        {
                            var kw = kwType.CreateKeyword(_session);
                            if (newTypeDefault.IsNotNullOrEmpty())
                                kw.SetNormalizedString(kwType.DefaultValue(_session, docType));
                            else
                                kw.SetBlank();
                            record.AddKeyword(kw);
                            continue;
                        }

                        foreach (var kw in keywordsOfType)
                        {
                            if (kw.IsBlank)
                            {
                                // Extra blank keywords are removed while more than one keyword of
                                // the type remains, so at least one always stays.
                                if (kwCount > 1)
                                {
                                    record.RemoveKeyword(kw);
                                    --kwCount;
                                    continue;
                                }

                                // A blank keyword stays blank when the default is empty; keywords
                                // that already have values are never changed.
                                if (newTypeDefault.IsNotNullOrEmpty())
                                    kw.SetNormalizedString(newTypeDefault);
                            }
                        }
                    }
                }
            }

            // Returned as a new CoreObjectList rather than the list type passed in.
            return new Common.Core.CoreObjectList<IKeywordRecord>(updatedKeywordRecords);
        }

        #endregion
    }

    /// <summary>
    /// Reads two app settings once, in the static constructor: the feature switch and the number of
    /// minutes snapshots are stored for.
    /// </summary>
    public static class KeywordDataCacheSettings
    {
        private const string KEYWORD_DATA_CACHE_TIMEOUT = "KeywordDataCacheTimeout";
        private const int DEFAULT_KEYWORD_DATA_CACHE_TIMEOUT = 20;
        private const string USE_NEW_KEYWORD_DATA_CACHE = "UseNewKeywordDataCacheImplementation";
        /// <summary>
        /// Convert.ToBoolean gives false for a missing setting and throws for text that is not
        /// "true" or "false"; an exception in the static constructor makes the class unusable.
        /// </summary>
        private static bool _isUseNewKeywordDataCacheImplementationEnabled;
        
        public static TimeSpan KeywordCacheTimeOut { get; private set; }

        static KeywordDataCacheSettings()
        {
            _isUseNewKeywordDataCacheImplementationEnabled = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings.Get(USE_NEW_KEYWORD_DATA_CACHE));
            KeywordCacheTimeOut = CheckKeywordDataCacheTimeoutInConfig();
        }

        /// <summary>
        /// Only a whole number of at least one minute is used. Example: "45" gives 45 minutes,
        /// while "0", "abc" or a missing setting give the 20-minute default.
        /// </summary>
        private static TimeSpan CheckKeywordDataCacheTimeoutInConfig()
        {
            string configTimeout = System.Configuration.ConfigurationManager.AppSettings.Get(KEYWORD_DATA_CACHE_TIMEOUT);
            int minutes;
            if (!string.IsNullOrEmpty(configTimeout) && int.TryParse(configTimeout, out minutes) && minutes >= 1)
                return new TimeSpan(0, minutes, 0);

            return new TimeSpan(0, DEFAULT_KEYWORD_DATA_CACHE_TIMEOUT, 0);
        }
        
        public static bool IsUseNewKeywordDataCacheImplementationEnabled => _isUseNewKeywordDataCacheImplementationEnabled;
    }
}

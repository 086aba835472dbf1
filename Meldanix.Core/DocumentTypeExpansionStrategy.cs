/*
 * Expands keyset values into a document type's keyword records by overriding the hooks of
 * KeysetExpansionStrategy. fillKeysetValue writes each value into one of three places: the current
 * record, the first record of the keyword's own record type, or a record it creates. Created
 * records are gathered per keyset expansion in _newKeywordRecords, moved into
 * _allNewKeywordRecords by postKeysetExpansion, and merged into the caller's record list by
 * postExpansion. A per-record-type instance counter lets one instance of a multiple-value record
 * be targeted through KeywordRecordInstanceID. Each expanded value list is stored through the
 * state store access, so a repeated list for single or free-form records is reported as already
 * expanded.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Meldanix;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Core
{
    public class DocumentTypeExpansionStrategy : KeysetExpansionStrategy
    {
        private const string EXPANDED_KEYSET_HASHES = "expandedKeysetHashes";
        /// <summary>
        /// Receives every expanded value list in postKeysetExpansion and supplies the latest hash
        /// that keysetExpanded compares against.
        /// </summary>
        private readonly KeysetValueListStateStoreAccess _stateStoreAccess;
        private readonly KeysetValueListHashingUtility _hashingUtility = new KeysetValueListHashingUtility();
        private IDocumentType _documentType;
        private KeywordRecordList _keywordRecords;
        /// <summary>
        /// New records for the keyset expansion in progress; postKeysetExpansion moves its contents
        /// into _allNewKeywordRecords and then empties it.
        /// </summary>
        private KeywordRecordList _newKeywordRecords = new KeywordRecordList();
        private KeywordTypeList _currentRecordKeywordTypes;
        /// <summary>
        /// Multiple-value record being filled for the current value list, or null when none is
        /// pending; it joins the new-record list once it is non-blank or once the record is filled.
        /// </summary>
        private KeywordRecord _newKeywordRecord;
        private Dictionary<long, long> _recordInstance = new Dictionary<long, long>();     //Used to count the expanded instance number for a given keyword record type
        /// <summary>
        /// Records that postExpansion merges into _keywordRecords; it is emptied at the start of
        /// every expansion.
        /// </summary>
        private KeywordRecordList _allNewKeywordRecords = new KeywordRecordList();
        /// <summary>
        /// Set per record in preKeywordRecordExpansion: true only for a multiple-value record when
        /// a positive KeywordRecordInstanceID asks for one instance.
        /// </summary>
        private bool _expandSpecificInstance;
        protected bool _fillKeywordRecordWithBlanks;

        /// <summary>
        /// The record list passed here is the one that is both read as CurrentKeywordRecordList and
        /// changed in place by postExpansion.
        /// </summary>
        public DocumentTypeExpansionStrategy(Session session, KeysetValueListStateStoreAccess stateStoreAccess, IDocumentType documentType, KeywordRecordList keywordRecords) : base(session)
        {
            _documentType = documentType;
            _stateStoreAccess = stateStoreAccess;
            _keywordRecords = keywordRecords;
        }

        /// <summary>
        /// Replaces the target list; it takes effect at the next preExpansion, which copies it into
        /// CurrentKeywordRecordList.
        /// </summary>
        public KeywordRecordList KeywordRecordList
        {
            set
            {
                _keywordRecords = value;
            }
        }

        private bool ExpandSpecificInstance
        {
            get
            {
                return _expandSpecificInstance;
            }
            set
            {
                _expandSpecificInstance = value;
            }
        }

        /// <summary>
        /// One-based instance number of the current record within its record type. Reading it for
        /// an unseen type stores and returns 1; postKeywordRecordFilled increments it, so the
        /// second record of type 7 reads 2.
        /// </summary>
        private long RecordInstance
        {
            get
            {
                if (!_recordInstance.ContainsKey(CurrentRecord.KeywordRecordTypeID))
                {
                    _recordInstance.Add(CurrentRecord.KeywordRecordTypeID, 1);
                    return 1;
                }

                return _recordInstance[CurrentRecord.KeywordRecordTypeID];                
            }
            set
            {
                if (!_recordInstance.ContainsKey(CurrentRecord.KeywordRecordTypeID))
                {
                    _recordInstance.Add(CurrentRecord.KeywordRecordTypeID, 1);
                }

                _recordInstance[CurrentRecord.KeywordRecordTypeID] = value;
            }
        }

        protected KeywordRecordList KeywordRecordsCreatedDuringCurrentKeysetExpansion
        {
            get
            {
                return _newKeywordRecords;
            }
            set
            {
                _newKeywordRecords = value;
            }
        }

        protected KeywordRecord KeywordRecordCreatedDuringCurrentKeysetExpansion
        {
            get
            {
                return _newKeywordRecord;
            }
            set
            {
                _newKeywordRecord = value;
            }
        }

        protected KeywordRecordList KeywordRecordsCreatedAcrossAllKeysetExpansions
        {
            get
            {
                return _allNewKeywordRecords;
            }
        }

        /// <summary>
        /// Resets the state of any earlier expansion so created records and instance numbers do not
        /// leak into this one.
        /// </summary>
        protected override void preExpansion()
        {
            KeywordRecordsCreatedAcrossAllKeysetExpansions.Clear();
            CurrentKeywordRecordList = _keywordRecords;

            // A KeysetID of 0 means none was given, so the keyset configured in the document
            // type's properties is used.
            if (KeysetID == 0)
            {
                DocumentTypeProperties documentTypePropertiesDataObject = DocumentTypeProperties.GetDocumentTypeProperties(_documentType);
                KeysetID = documentTypePropertiesDataObject.KeysetID;
            }

            //Clear the instance counter for keyword record types.
            if (_recordInstance.Count > 0)
                _recordInstance.Clear();
        }

        /// <summary>
        /// Merges every created record into _keywordRecords, with a rule for each storage type,
        /// then applies the blank and duplicate cleanup options.
        /// </summary>
        protected override void postExpansion()
        {
            foreach (KeywordRecord newRecord in KeywordRecordsCreatedAcrossAllKeysetExpansions)
            {
                if (newRecord.Type == KeywordStorageType.MultipleKeywordRecord)
                {
                    // Blank records of the group are taken out so the new record can use one of
                    // their slots.
                    KeywordRecordList existingRecords = _keywordRecords.GetRecordsForGroup(newRecord.KeywordRecordType);
                    int countOfBlankRecords = 0;
                    foreach (KeywordRecord existingRecord in existingRecords)
                    {
                        if (existingRecord.IsBlank)
                        {
                            _keywordRecords.RemoveExact(existingRecord);
                            ++countOfBlankRecords;
                        }
                    }

                    _keywordRecords.Add(newRecord);

                    // Re-adds one blank fewer than were removed, keeping the group size. With 3
                    // blanks removed, the new record plus 2 blanks leave 3 records; with none
                    // removed, the loop does not run and the group grows by one.
                    for (int i = 0; i < countOfBlankRecords - 1; ++i)
                    {
                        _keywordRecords.Add(KeywordRecordType.CreateKeywordRecordFillRecordWithBlanks(_session, newRecord.KeywordRecordType));
                    }
                }
                else if (newRecord.Type == KeywordStorageType.SingleKeywordRecord)
                {
                    // A single record type keeps only one record, so the first existing one is
                    // replaced by the new record.
                    KeywordRecordList existingRecords = _keywordRecords.GetRecordsForGroup(newRecord.KeywordRecordType);
                    if (existingRecords != null && existingRecords.Count > 0)
                    {
                        _keywordRecords.Remove(existingRecords[0]);
                    }

                    _keywordRecords.Add(newRecord);
                }
                else if (newRecord.Type == KeywordStorageType.Freeform)
                {
                    // Free-form values are appended to the first existing record of that type.
                    KeywordRecordList existingRecords = _keywordRecords.GetRecordsForGroup(newRecord.KeywordRecordType);

                    if (existingRecords != null && existingRecords.Count > 0)
                    {
                        foreach (Keyword keyword in newRecord.Keywords)
                        {
                            existingRecords[0].AddKeyword(keyword);
                        }
                    }
                    // else: we don't expand keyword values into free form records that are not already present.
                }
            }

            if (RemoveBlanks)
            {
                _keywordRecords.RemoveBlanks();
            }

            if (RemoveDuplicates)
            {
                _keywordRecords.RemoveDuplicates();
            }
        }

        /// <summary>
        /// Turns on ExpandAllMatches when the keyset asks for it. This happens for a targeted
        /// multiple-value instance and, otherwise, whenever a keyset is known.
        /// </summary>
        protected override void preKeywordRecordExpansion()
        {
            ExpandSpecificInstance = false;
            if (KeywordStorageType.MultipleKeywordRecord == CurrentRecord.Type && KeywordRecordInstanceID > 0)
            {
                ExpandSpecificInstance = true;
                // Looked up again per record by data source name and KeysetID.
                Keyset keyset = Keyset.GetKeysets(_session.DataSourceName).Find(KeysetID);
                if (keyset.ExpandAllMatches)
                {
                    KeysetExpansionOptions = KeysetExpansionOptions.ExpandAllMatches;
                }
            }
            if (!ExpandSpecificInstance && KeysetID > 0)
            {
                Keyset keyset = Keyset.GetKeysets(_session.DataSourceName).Find(KeysetID);
                if (keyset.ExpandAllMatches)
                {
                   KeysetExpansionOptions = KeysetExpansionOptions.ExpandAllMatches;
                }
            }
        }

        /// <summary>
        /// Clears FilledKeysetValues when a specific instance was targeted but the current instance
        /// counter does not match the requested ID.
        /// </summary>
        protected override void postKeywordRecordExpansion()
        {
            //If we wanted to expand a specific instance, but were given an empty record instance don't expand into any records.
            if (ExpandSpecificInstance && RecordInstance != KeywordRecordInstanceID)
            {
                FilledKeysetValues.Clear();
            }
        }

        /// <summary>
        /// Picks the keyword types that apply to the record about to be filled.
        /// </summary>
        protected override void preKeywordRecordFilled()
        {
            if (KeywordStorageType.Freeform == CurrentRecord.Type)
            {
                // Free-form records take their keyword types from the document type's record type
                // stored under key 0, not from the record's own type.
                KeywordRecordType freeformRecordType = (KeywordRecordType)_documentType.KeywordRecordTypes.Find(0);
                _currentRecordKeywordTypes = freeformRecordType.KeywordTypes;
            }
            else
            {
                _currentRecordKeywordTypes = CurrentRecord.KeywordRecordType.KeywordTypes;
            }
        }

        /// <summary>
        /// Tidies the filled record, masks values on the requested instance, stores any pending
        /// created record, and advances the instance counter for this record type.
        /// </summary>
        protected override void postKeywordRecordFilled()
        {
            KeywordList recordKeywordList = CurrentRecord.Keywords;
            recordKeywordList.RemoveBlanks();
            recordKeywordList.RemoveDuplicates();

            // Only the instance matching KeywordRecordInstanceID is masked. A keyword is blanked
            // when its type is security-masked for the session and either no keyset was found or
            // the keyset contains that type.
            if (RecordInstance == KeywordRecordInstanceID)
            {
                Keyset keyset = Keyset.GetKeysets(_session.DataSourceName).Find(KeysetID);
                foreach (Keyword keyword in CurrentRecord.Keywords)
                {
                    if (_documentType.IsKeywordTypeSecurityMaskedForSession(_session, keyword.KeywordType))
                    {
                        if (keyset == null || keyset.KeywordTypes.Contains(keyword.KeywordType))
                        {
                            keyword.TrySetNormalizedString(string.Empty);
                        }
                    }
                }
            }

            // Stores a multiple-value record that was still pending so postKeysetExpansion can
            // carry it to the across-all list.
            if (KeywordRecordCreatedDuringCurrentKeysetExpansion != null)
            {
                KeywordRecordsCreatedDuringCurrentKeysetExpansion.Add(KeywordRecordCreatedDuringCurrentKeysetExpansion);
                KeywordRecordCreatedDuringCurrentKeysetExpansion = null;
            }

            // Incremented after every record, so the next record of the same type gets the next
            // instance number.
            RecordInstance++;
        }

        /// <summary>
        /// Returns true when this value list was already expanded. Otherwise a record listed in
        /// CurrentFilteredKeywordRecords is swapped for a fresh blank-filled record of the same
        /// type, so the list fills a new instance.
        /// </summary>
        protected override bool preKeysetExpansion(KeysetValueList keysetValueList)
        {
            if (keysetExpanded(keysetValueList))
                return true;

            // postKeysetExpansion adds the record here when ExpandAllMatches is set while one
            // instance is targeted.
            if (CurrentFilteredKeywordRecords.Contains(CurrentRecord))
            {
                KeywordRecord newCurrentRecord = KeywordRecordType.CreateKeywordRecordFillRecordWithBlanks(this._session, CurrentRecord.KeywordRecordType);
                CurrentRecord = newCurrentRecord;
                KeywordRecordsCreatedDuringCurrentKeysetExpansion.Add(newCurrentRecord);    //Need to add here to ensure the postExpansion copies over the ID values into the original KeywordRecords.
            }

            return false;
        }

        /// <summary>
        /// Only single and free-form records are checked. The check is made by comparing the hash
        /// of this value list with the latest stored hash, using culture-invariant comparison.
        /// </summary>
        protected override bool keysetExpanded(KeysetValueList keysetValueList)
        {
            // With IgnoreExistingInstances set, free-form records are never reported as expanded,
            // but single records still are.
            if (!FlagUtility.IsFlagSet<KeysetExpansionOptions>(KeysetExpansionOptions, KeysetExpansionOptions.IgnoreExistingInstances) || CurrentRecord.Type == KeywordStorageType.SingleKeywordRecord)
            {
                switch (CurrentRecord.Type)
                {
                    case KeywordStorageType.SingleKeywordRecord:
                    case KeywordStorageType.Freeform:
                        if (string.Equals(_hashingUtility.CreateHash(keysetValueList.Select(k => new KeysetValueModel(k))), _stateStoreAccess.GetLatestHash(), StringComparison.InvariantCulture))
                        {
                            return true;
                        }
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Records the value list in the state store so a later identical list is seen by
        /// keysetExpanded, then moves this expansion's new records to the across-all list.
        /// </summary>
        protected override void postKeysetExpansion(KeysetValueList keysetValueList)
        {
            _stateStoreAccess.AddKeysetValueList(keysetValueList.Select(k => new KeysetValueModel(k)));
            if (CurrentRecord.Type == KeywordStorageType.MultipleKeywordRecord)
            {
                // A pending multiple-value record that holds any values is kept; a blank one stays
                // pending and is reused by the next list.
                if (KeywordRecordCreatedDuringCurrentKeysetExpansion != null && !KeywordRecordCreatedDuringCurrentKeysetExpansion.IsBlank)
                {
                    KeywordRecordsCreatedDuringCurrentKeysetExpansion.Add(KeywordRecordCreatedDuringCurrentKeysetExpansion);
                    KeywordRecordCreatedDuringCurrentKeysetExpansion = null;
                }

                if (KeywordRecordCreatedDuringCurrentKeysetExpansion == null)
                {
                    // Under ExpandAllMatches a fresh record is prepared for the next matching
                    // list. When one instance is targeted, the current record is instead marked so
                    // preKeysetExpansion replaces it.
                    if (FlagUtility.IsFlagSet<KeysetExpansionOptions>(KeysetExpansionOptions, KeysetExpansionOptions.ExpandAllMatches))
                    {
                        if (!ExpandSpecificInstance)
                        {
                            KeywordRecordCreatedDuringCurrentKeysetExpansion = KeywordRecordType.CreateKeywordRecord(CurrentRecord.KeywordRecordType, _session);
                        }
                        else
                        {
                            CurrentFilteredKeywordRecords.Add(CurrentRecord);
                        }
                    }
                }
            }

            if (KeywordRecordsCreatedDuringCurrentKeysetExpansion.Count > 0)
            {
                KeywordRecordsCreatedAcrossAllKeysetExpansions.AddRange(KeywordRecordsCreatedDuringCurrentKeysetExpansion);
                KeywordRecordsCreatedDuringCurrentKeysetExpansion.Clear();
            }
        }

        /// <summary>
        /// Writes one keyset value into the record that should hold it, based on the value's own
        /// record type and the current record's storage type.
        /// </summary>
        protected override void fillKeysetValue(KeysetValueList keysetValueList, KeysetValue keysetValue)
        {
            KeywordList currentRecordKeywordList = CurrentRecord.Keywords;
            KeywordType kwKeywordType = keysetValue.KeywordType;

            //We need to verify that we can still expand the keys on this Keyset. If some of the Keys are out of the DocumentType we can't expand these keywords
            IKeywordRecordType kwKeywordRecordType;
            // A keyword type that no record type of the document type holds is ignored.
            if (!KeywordRecordType.GetKeywordRecordTypeForKeywordType(_documentType, kwKeywordType, out kwKeywordRecordType))
            {
                return;
            }

            KeywordRecordType keywordRecordType = (KeywordRecordType)kwKeywordRecordType;

            bool overWritePreviousValue = FlagUtility.IsFlagSet<KeysetExpansionOptions>(KeysetExpansionOptions, KeysetExpansionOptions.OverwritePreviousValue);
            // The value belongs to the current record's own type; record types are compared by
            // both Type and ID.
            if (CurrentRecord.KeywordRecordType.Type == keywordRecordType.Type && CurrentRecord.KeywordRecordType.ID == keywordRecordType.ID)
            {
                switch (CurrentRecord.Type)
                {
                    case KeywordStorageType.Freeform:
                        {
                            // The first value of a keyword type in this pass either overwrites or
                            // appends. When overwriting, the type is marked so that later values
                            // of the same type are appended instead.
                            if (!CurrentFilteredKeywordTypes.Contains(kwKeywordType))
                            {
                                if (overWritePreviousValue)
                                {
                                    CurrentFilteredKeywordTypes.Add(kwKeywordType);
                                }

                                KeywordList existingKeywords = currentRecordKeywordList.GetKeywordsOfType(kwKeywordType);
                                // Overwriting needs exactly one keyword of this type in the
                                // record, and also exactly one primary keyword unless
                                // DoMultiKeyReplacementForDefaultStrategy is set. It also needs
                                // either overwrite without multiple expansions on an unexpanded
                                // list, or ExpandAllMatches with exactly one filled value.
                                bool keywordTypeOnlyLinkedOnceToCurrentRecord = existingKeywords.Count == 1;
                                bool originalCurrentRecordValueNotExpanded = overWritePreviousValue && !AllowMultipleExpansions && !keysetExpanded(keysetValueList);
                                bool currentRecordIsNotInitial = FlagUtility.IsFlagSet<KeysetExpansionOptions>(KeysetExpansionOptions, KeysetExpansionOptions.ExpandAllMatches) && FilledKeysetValues.Count == 1;

                                if (!DoMultiKeyReplacementForDefaultStrategy)
                                {
                                    keywordTypeOnlyLinkedOnceToCurrentRecord &= CurrentPrimaryKeywords.Count == 1;
                                }

                                if ((keywordTypeOnlyLinkedOnceToCurrentRecord) && ((originalCurrentRecordValueNotExpanded) || (currentRecordIsNotInitial)))
                                {
                                    keysetValue.CopyValueToKeyword(existingKeywords[0]);
                                }
                                else if (AllowMultipleExpansions || !(keysetExpanded(keysetValueList)))
                                {
                                    // Appends a value when overwriting is not chosen, unless the
                                    // list was already expanded and multiple expansions are not
                                    // allowed.
                                    CurrentRecord.AddKeyword(keysetValue.CreateKeyword(false));
                                }
                            }
                            else if (CurrentFilteredKeywordTypes.Contains(kwKeywordType) && !keysetExpanded(keysetValueList))
                            {
                                // Later values of a marked type are appended unless the list was
                                // already expanded.
                                CurrentRecord.AddKeyword(keysetValue.CreateKeyword(false));
                            }
                        }
                        break;

                    case KeywordStorageType.SingleKeywordRecord:
                        // A single record holds one value per keyword type, so the value replaces
                        // any previous one.
                        CurrentRecord.SetKeyword(keysetValue.CreateKeyword(false));
                        break;

                    case KeywordStorageType.MultipleKeywordRecord:
                        {
                            // All values of one list go into the same pending record once one
                            // exists.
                            KeywordRecord newDocTypeRecord = KeywordRecordCreatedDuringCurrentKeysetExpansion;

                            if (newDocTypeRecord == null)
                            {
                                Keyword primaryKeyword = CurrentPrimaryKeywords[0];

                                if (FlagUtility.IsFlagSet<KeysetExpansionOptions>(KeysetExpansionOptions, KeysetExpansionOptions.OverwritePreviousValue) || FlagUtility.IsFlagSet<KeysetExpansionOptions>(KeysetExpansionOptions, KeysetExpansionOptions.ExpandAllMatches))
                                {
                                    // The current record is reused when its primary value occurs
                                    // once in the record list or it is the targeted instance.
                                    // Otherwise a blank-filled record carrying the same primary
                                    // keyword is created and becomes pending.
                                    if (1 == primaryKeywordsWithSameValue(primaryKeyword) || RecordInstance == KeywordRecordInstanceID)
                                    {
                                        newDocTypeRecord = CurrentRecord;
                                    }
                                    else
                                    {
                                        newDocTypeRecord = KeywordRecordType.CreateKeywordRecordFillRecordWithBlanks(this._session, keywordRecordType);
                                        newDocTypeRecord.SetKeyword(primaryKeyword);
                                        KeywordRecordCreatedDuringCurrentKeysetExpansion = newDocTypeRecord;
                                    }
                                }
                                else
                                {
                                    // Without overwrite or expand-all options, every list gets a
                                    // new record seeded with the primary keyword.
                                    newDocTypeRecord = KeywordRecordType.CreateKeywordRecordFillRecordWithBlanks(this._session, keywordRecordType);
                                    newDocTypeRecord.SetKeyword(primaryKeyword);
                                    KeywordRecordCreatedDuringCurrentKeysetExpansion = newDocTypeRecord;
                                }
                            }

                            newDocTypeRecord.SetKeyword(keysetValue.CreateKeyword(false));
                        }
                        break;
                }
            }
            else
            {
                // Values for another record type are only placed when the current record is single
                // or free-form.
                if (CurrentRecord.Type == KeywordStorageType.SingleKeywordRecord || CurrentRecord.Type == KeywordStorageType.Freeform)
                {
                    KeywordRecordList currentTypeRecords = null;

                    // Multiple-value targets skip the existing records, so their values always go
                    // to a record created during this keyset expansion.
                    if (KeywordStorageType.MultipleKeywordRecord != keywordRecordType.Type)
                    {
                        currentTypeRecords = CurrentKeywordRecordList.GetRecordsForGroup(keywordRecordType.ID);
                    }

                    // Falls back to a record already created during this keyset expansion before
                    // making a new one.
                    if (currentTypeRecords == null || currentTypeRecords.Count == 0)
                    {
                        currentTypeRecords = KeywordRecordsCreatedDuringCurrentKeysetExpansion.GetRecordsForGroup(keywordRecordType.ID);
                    }

                    // A new blank-filled record is created and registered so postExpansion merges
                    // it into the caller's list.
                    if (currentTypeRecords.Count == 0)
                    {
                        currentTypeRecords.Add(KeywordRecordType.CreateKeywordRecordFillRecordWithBlanks(this._session, keywordRecordType));
                        KeywordRecordsCreatedDuringCurrentKeysetExpansion.Add(currentTypeRecords[0]);
                    }

                    // Non-free-form targets take the value by replacement; free-form targets take
                    // only the first value of each keyword type, which overwrites a single
                    // existing keyword when overwriting is enabled and is appended otherwise.
                    if (KeywordStorageType.Freeform != keywordRecordType.Type)
                    {
                        currentTypeRecords[0].SetKeyword(keysetValue.CreateKeyword(false));
                    }
                    else
                    {
                        if (!CurrentFilteredKeywordTypes.Contains(kwKeywordType))
                        {
                            CurrentFilteredKeywordTypes.Add(kwKeywordType);
                            KeywordList existingKeywords = currentTypeRecords[0].Keywords.GetKeywordsOfType(kwKeywordType);

                            if (overWritePreviousValue && 1 == existingKeywords.Count)
                            {
                                keysetValue.CopyValueToKeyword(existingKeywords[0]);
                            }
                            else
                            {
                                currentTypeRecords[0].AddKeyword(keysetValue.CreateKeyword(false));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the number of PrimaryKeywords with the same value as the input primary keywords.
        /// </summary>
        /// <param name="primaryKeyword"></param>
        /// <returns></returns>
        private long primaryKeywordsWithSameValue(Keyword primaryKeyword)
        {
            // Counts every keyword of the primary keyword's type across the whole record list
            // whose CompareTo returns 0. fillKeysetValue treats a count of 1 as the value being
            // unique, so the current record is reused.
            long numOfDuplicates = 0;

            foreach (Keyword kw in CurrentKeywordRecordList.Keywords.GetKeywordsOfType(primaryKeyword.KeywordType))
            {
                if (0 == primaryKeyword.CompareTo(kw))
                {
                    numOfDuplicates++;
                }
            }

            return numOfDuplicates;
        }
    }
}

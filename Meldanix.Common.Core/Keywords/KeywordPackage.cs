/*
 * Holds a container's keywords as two lists of records: the working list that callers edit, and a
 * deep copy of what was last loaded or saved. EnsureLoaded fills both on first access through the
 * callback's data access. SaveChanges compares the two lists to decide which deletes, inserts and
 * updates to write, then replaces the stored copy with a fresh clone of the working list.
 * DeleteKeywordsOnDocumentByType can also write deletes at once, and it trims the stored copy to
 * match so a later save does not delete the same items again. The callback supplies the
 * container's ID, query type, keyword types, record types and audit logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Data;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The keywords of one container (document or folder), loaded once through its callback's
    /// data access: one stand-alone record with the keywords of the container's stand-alone
    /// keyword types, and the records of its keyword record types. Changes stay in the package
    /// until <see cref="SaveChanges"/> writes the difference from what was loaded.
    /// </summary>
    public class KeywordPackage
    {
        private readonly IKeywordPackageCallback _callback;
        /// <summary>
        /// Working records; this stays null until EnsureLoaded runs, and SaveChanges reads null as
        /// nothing ever read and so nothing to write.
        /// </summary>
        private KeywordRecordList _records;
        /// <summary>
        /// Deep clone of the records as last loaded or saved, holding its own record and keyword
        /// objects, so edits to _records show up as differences against it.
        /// </summary>
        private KeywordRecordList _stored;

        public KeywordPackage(IKeywordPackageCallback callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }
            _callback = callback;
        }

        public IKeywordPackageCallback Callback
        {
            get { return _callback; }
        }

        /// <summary>
        /// The container's current records; the stand-alone record always comes first.
        /// </summary>
        public KeywordRecordList Records
        {
            get
            {
                EnsureLoaded();
                return _records;
            }
        }

        /// <summary>
        /// The record that holds the stand-alone keywords.
        /// </summary>
        public KeywordRecord StandAloneRecord
        {
            // Reads through Records, so asking for the stand-alone record loads the package on
            // first use.
            get { return Records.GetStandAloneRecord(); }
        }

        /// <summary>
        /// The record type that holds the keyword type on this container: a group record type of
        /// the container, else the stand-alone one.
        /// </summary>
        public KeywordRecordType GetRecordTypeOf(KeywordType keywordType)
        {
            // The search for a group does not load the package; only the fallback below reads
            // StandAloneRecord and so triggers the load.
            KeywordRecordTypeList recordTypes = _callback.KeywordRecordTypes;
            if (recordTypes != null && keywordType != null)
            {
                foreach (KeywordRecordType recordType in recordTypes)
                {
                    // The stand-alone record type is skipped so a keyword type is matched only to
                    // a group, and the first group holding it wins.
                    if (recordType.Type != KeywordStorageType.StandAlone && recordType.IsKeywordTypePresent(keywordType))
                    {
                        return recordType;
                    }
                }
            }
            // Also reached when the callback has no record types or keywordType is null.
            return StandAloneRecord.KeywordRecordType;
        }

        /// <summary>
        /// Removes every keyword and record from the package; the next save deletes the stored
        /// ones.
        /// </summary>
        public void ClearCurrent()
        {
            EnsureLoaded();
            // The same stand-alone record object is emptied and put back, so references taken from
            // StandAloneRecord stay valid and the list still starts with it.
            KeywordRecord standAlone = StandAloneRecord;
            _records.Clear();
            standAlone.Keywords.Clear();
            // _stored is left untouched, so the next SaveChanges deletes every stored keyword and
            // record.
            _records.Add(standAlone);
        }

        /// <summary>
        /// Removes the keywords and records whose types the other keyword type container does
        /// not hold; with deleteFromDatabase they are deleted from the database at once,
        /// otherwise the next save deletes them.
        /// </summary>
        public void DeleteKeywordsOnDocumentByType(IKeywordTypeContainer otherType, bool deleteFromDatabase)
        {
            if (otherType == null)
            {
                throw new ArgumentNullException(nameof(otherType));
            }
            EnsureLoaded();
            // Types are compared by ID, not by object, so equal types from another container still
            // count as kept.
            HashSet<long> keptTypes = new HashSet<long>(otherType.KeywordTypes.Select(keywordType => keywordType.ID));
            HashSet<long> keptRecordTypes = new HashSet<long>(otherType.KeywordRecordTypes.Select(recordType => recordType.ID));

            // Without deleteFromDatabase no data access is made, and the using statement below
            // takes null, which C# allows.
            IKeywordDataAccess dataAccess = deleteFromDatabase ? _callback.NewKeywordDataAccess() : null;
            using (dataAccess == null ? null : dataAccess.SustainConnection())
            {
                // Loops over a snapshot because records are removed from _records inside the loop.
                foreach (KeywordRecord record in _records.ToList<KeywordRecord>())
                {
                    if (record.Type == KeywordStorageType.StandAlone)
                    {
                        foreach (Keyword keyword in record.Keywords.ToList<Keyword>().Where(keyword => !keptTypes.Contains(keyword.KeywordType.ID)))
                        {
                            record.Keywords.RemoveExact(keyword);
                        }
                    }
                    else if (!keptRecordTypes.Contains(record.KeywordRecordTypeID))
                    {
                        _records.RemoveExact(record);
                    }
                }
                // When only the working list changed, _stored still holds the removed items, so
                // the next SaveChanges sees them as deletions.
                if (dataAccess == null)
                {
                    return;
                }
                foreach (KeywordRecord stored in _stored.ToList<KeywordRecord>())
                {
                    if (stored.Type == KeywordStorageType.StandAlone)
                    {
                        // Collects each dropped keyword type once (the first of each ID), so three
                        // stored keywords of type 7 lead to a single DeleteKeywords call for type
                        // 7.
                        foreach (KeywordType keywordType in stored.Keywords.Select<Keyword, KeywordType>(keyword => keyword.KeywordType).Where(keywordType => !keptTypes.Contains(keywordType.ID)).GroupBy(keywordType => keywordType.ID).Select(group => group.First()).ToList())
                        {
                            dataAccess.DeleteKeywords(keywordType, _callback.QueryType, _callback.ID);
                            // The deleted keywords also leave the stored copy, so SaveChanges will
                            // not try to delete them again.
                            foreach (Keyword keyword in stored.Keywords.GetKeywordsOfType(keywordType.ID))
                            {
                                stored.Keywords.RemoveExact(keyword);
                            }
                        }
                    }
                    else if (!keptRecordTypes.Contains(stored.KeywordRecordTypeID))
                    {
                        // Iteration runs over a snapshot, but the first record of a group removes
                        // every record of that group from _stored. With two stored records of
                        // group 5, the first makes the delete call and removes both, and the
                        // second finds none here and skips the call.
                        if (_stored.Any<KeywordRecord>(other => other.KeywordRecordTypeID == stored.KeywordRecordTypeID))
                        {
                            dataAccess.DeleteKeywordRecords(stored.KeywordRecordType, _callback.QueryType, _callback.ID);
                        }
                        foreach (KeywordRecord ofType in _stored.GetRecordsForGroup(stored.KeywordRecordTypeID))
                        {
                            _stored.RemoveExact(ofType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the keywords of the records: stand-alone keywords join the stand-alone record
        /// (one equal to a present keyword is not added twice), records of a group record type
        /// are added as new records. Unless the options say NoCopy or NoClone, copies are added.
        /// </summary>
        public void MergeKeywordRecords(KeywordRecordList keywordRecords, KeywordCopyOptions options)
        {
            if (keywordRecords == null)
            {
                return;
            }
            EnsureLoaded();
            // A copy is made only when neither the NoCopy nor the NoClone flag is set; with
            // NoClone alone, the caller's own objects are added and shared.
            bool copy = (options & (KeywordCopyOptions.NoCopy | KeywordCopyOptions.NoClone)) == 0;
            foreach (KeywordRecord record in keywordRecords)
            {
                if (record.Type == KeywordStorageType.StandAlone)
                {
                    KeywordRecord standAlone = StandAloneRecord;
                    foreach (Keyword keyword in record.Keywords)
                    {
                        // Presence is checked against the stand-alone record as it grows, so two
                        // equal keywords in the input add only one.
                        if (!standAlone.Keywords.IsKeywordPresent(keyword))
                        {
                            standAlone.AddKeyword(copy ? keyword.Clone() : keyword);
                        }
                    }
                }
                else
                {
                    KeywordRecord added = copy ? record.Clone() : record;
                    if (copy)
                    {
                        // A copied group record gets ID 0 and is flagged new, so SaveChanges
                        // inserts it instead of matching it to a stored record with the same ID.
                        // An uncopied record keeps its own ID and flags.
                        added.ID = 0;
                        added.IsNew = true;
                    }
                    _records.Add(added);
                }
            }
        }

        /// <summary>
        /// Writes what changed since the package was loaded or last saved: stand-alone keywords
        /// removed or added, records deleted, inserted or updated. Blank keywords and records are
        /// not written. The change history goes to the container's audit log when it logs one.
        /// </summary>
        public bool SaveChanges(KeywordValidationProperties properties)
        {
            // A package that was never loaded cannot have changes, and returning here avoids
            // triggering a load.
            if (_records == null)
            {
                return true;
            }
            KeywordHistory history = new KeywordHistory();
            IKeywordDataAccess dataAccess = _callback.NewKeywordDataAccess();
            // The container values are read once and used for every write in this save.
            long id = _callback.ID;
            KeyQueryType queryType = _callback.QueryType;
            DateTime modifiedDate = _callback.ModifiedDate;
            using (dataAccess.SustainConnection())
            {
                KeywordList storedKeywords = _stored.GetStandAloneRecord().Keywords;
                KeywordList currentKeywords = StandAloneRecord.Keywords;
                // Stand-alone keywords are compared as sets: a stored keyword missing from the
                // current list is deleted, and a non-blank current keyword missing from the stored
                // list is saved. Each change goes into the history.
                foreach (Keyword stored in storedKeywords)
                {
                    if (!currentKeywords.IsKeywordPresent(stored))
                    {
                        dataAccess.DeleteKeyword(stored, queryType, id);
                        history.Add(new KeywordHistoryItem(stored.KeywordType, stored.GetNormalizedString(), KeywordHistoryItem.KeywordAuditEntry.Delete));
                    }
                }
                foreach (Keyword current in currentKeywords)
                {
                    if (!current.IsBlank && !storedKeywords.IsKeywordPresent(current))
                    {
                        dataAccess.SaveKeyword(current, queryType, id);
                        history.Add(new KeywordHistoryItem(current.KeywordType, current.GetNormalizedString(), KeywordHistoryItem.KeywordAuditEntry.Add));
                    }
                }

                // Group records are matched by record type ID plus record ID, and a stored record
                // with no current match is deleted.
                foreach (KeywordRecord stored in _stored.Where<KeywordRecord>(record => record.Type != KeywordStorageType.StandAlone))
                {
                    if (!_records.Any<KeywordRecord>(record => record.KeywordRecordTypeID == stored.KeywordRecordTypeID && record.ID == stored.ID))
                    {
                        dataAccess.DeleteKeywordRecord(stored, queryType, id);
                        AddRecordHistory(history, stored, KeywordHistoryItem.KeywordAuditEntry.Delete);
                    }
                }
                foreach (KeywordRecord current in _records.Where<KeywordRecord>(record => record.Type != KeywordStorageType.StandAlone))
                {
                    // A record flagged IsNew never matches a stored record, even when their IDs
                    // are equal, so it goes to the insert branch.
                    KeywordRecord stored = current.IsNew ? null : _stored.FirstOrDefault<KeywordRecord>(record => record.KeywordRecordTypeID == current.KeywordRecordTypeID && record.ID == current.ID);
                    if (stored == null)
                    {
                        // Blank new records are not inserted, and history is added only when the
                        // insert reports success.
                        if (!current.IsBlank && dataAccess.InsertKeywordRecord(current, queryType, id, modifiedDate))
                        {
                            AddRecordHistory(history, current, KeywordHistoryItem.KeywordAuditEntry.Add);
                        }
                    }
                    else if (!SameKeywords(stored, current))
                    {
                        // A changed record is rewritten whole, and the history logs it as its old
                        // keywords deleted plus its new keywords added.
                        dataAccess.UpdateKeywordRecord(current, queryType, id, modifiedDate);
                        AddRecordHistory(history, stored, KeywordHistoryItem.KeywordAuditEntry.Delete);
                        AddRecordHistory(history, current, KeywordHistoryItem.KeywordAuditEntry.Add);
                    }
                }
            }

            // After writing, every working record and keyword is marked not new and not dirty,
            // with its value copied to the old value. The stored copy is then re-cloned, so the
            // next save compares against this point.
            foreach (KeywordRecord record in _records)
            {
                record.IsNew = false;
                foreach (Keyword keyword in record.Keywords)
                {
                    keyword.IsNew = false;
                    keyword.IsDirty = false;
                    keyword.CopyValueToOld();
                }
            }
            _stored = _records.Clone();

            // History is logged only when the callback asks for it and at least one change was
            // recorded.
            if (_callback.LogHistory && history.Count > 0)
            {
                _callback.LogKeywordHistory(history);
            }
            return true;
        }

        private static void AddRecordHistory(KeywordHistory history, KeywordRecord record, KeywordHistoryItem.KeywordAuditEntry auditEntry)
        {
            // Blank keywords are left out of the history.
            foreach (Keyword keyword in record.Keywords.Where<Keyword>(keyword => !keyword.IsBlank))
            {
                history.Add(new KeywordHistoryItem(keyword.KeywordType, keyword.GetNormalizedString(), auditEntry));
            }
        }

        private static bool SameKeywords(KeywordRecord stored, KeywordRecord current)
        {
            // Counts must match first, so two keywords against three stored ones differ without
            // any value check; after that, every current keyword must be present in the stored
            // list.
            return stored.Keywords.Count == current.Keywords.Count
                && current.Keywords.All<Keyword>(keyword => stored.Keywords.IsKeywordPresent(keyword));
        }

        /// <summary>
        /// Loads the container's keywords on first use: a new container starts empty.
        /// </summary>
        private void EnsureLoaded()
        {
            if (_records != null)
            {
                return;
            }
            KeywordRecordList records = new KeywordRecordList();
            // The stand-alone record is created first and marked not new, so it always heads the
            // list, even when nothing is loaded.
            KeywordRecord standAlone = new KeywordRecord(KeywordRecordType.StandaloneKeywordRecordType);
            standAlone.IsNew = false;
            records.Add(standAlone);

            KeywordTypeList keywordTypes = _callback.KeywordTypes ?? new KeywordTypeList();
            KeywordRecordTypeList recordTypes = _callback.KeywordRecordTypes ?? new KeywordRecordTypeList();
            List<KeywordRecordType> groups = recordTypes.Where<KeywordRecordType>(recordType => recordType.Type != KeywordStorageType.StandAlone).ToList();
            // Keyword types held by any group record type are excluded from the stand-alone load.
            // For example, types 1, 2 and 3 with a group holding 2 load 1 and 3 as stand-alone
            // keywords and 2 through that group.
            KeywordTypeList standAloneTypes = new KeywordTypeList(keywordTypes.Where<KeywordType>(keywordType => !groups.Any(group => group.IsKeywordTypePresent(keywordType))));

            // A new container, or one that cannot load types, skips the database and starts with
            // only the empty stand-alone record.
            if (!_callback.IsNew && _callback.CanLoadTypes)
            {
                IKeywordDataAccess dataAccess = _callback.NewKeywordDataAccess();
                using (dataAccess.SustainConnection())
                {
                    if (standAloneTypes.Count > 0)
                    {
                        KeywordList keywords = dataAccess.LoadStandardKeywordTypes(standAloneTypes, _callback.QueryType, _callback.ID);
                        if (keywords != null)
                        {
                            foreach (Keyword keyword in keywords)
                            {
                                // Loaded keywords, and the records below, are marked not new so
                                // SaveChanges treats them as existing and matches them by ID.
                                keyword.IsNew = false;
                                standAlone.AddKeyword(keyword);
                            }
                        }
                    }
                    foreach (KeywordRecordType group in groups)
                    {
                        KeywordRecordList loaded = dataAccess.LoadKeywordRecord(group, _callback.QueryType, _callback.ID);
                        if (loaded != null)
                        {
                            foreach (KeywordRecord record in loaded)
                            {
                                record.IsNew = false;
                                records.Add(record);
                            }
                        }
                    }
                }
            }
            _records = records;
            // The stored copy is a clone, not the same list, so edits to _records later show up as
            // differences.
            _stored = records.Clone();
        }
    }
}

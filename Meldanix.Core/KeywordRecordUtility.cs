using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// Moves keyword records from one keyword type container (a document type, a folder type)
    /// to another, and puts back the real values of keywords that a client saw security masked.
    /// </summary>
    public static class KeywordRecordUtility
    {
        /// <summary>
        /// The source's keyword records, rebuilt for the destination type.
        /// </summary>
        /// <param name="transferOccurred">Set when a keyword lands in another record type on the destination.</param>
        /// <param name="removeOccurred">Set when a keyword's type is not on the destination, so it was left out.</param>
        public static KeywordRecordList TransferKeywordRecords(ISession session, IKeywordTypeContainer destination, IKeywordContainer source,
            out bool transferOccurred, out bool removeOccurred)
        {
            transferOccurred = false;
            removeOccurred = false;
            KeywordRecordList records = new KeywordRecordList(source.KeywordRecords.OfType<KeywordRecord>());
            return TransferKeywordRecords(session, destination, records, ref transferOccurred, ref removeOccurred);
        }

        public static KeywordRecordList TransferKeywordRecords(ISession session, IKeywordTypeContainer destination, ICoreObjectList<IKeywordRecord> records)
        {
            return TransferKeywordRecords(session, destination, new KeywordRecordList(records.OfType<KeywordRecord>()));
        }

        public static KeywordRecordList TransferKeywordRecords(ISession session, IKeywordTypeContainer destination, KeywordRecordList records)
        {
            bool transferOccurred = false;
            bool removeOccurred = false;
            return TransferKeywordRecords(session, destination, records, ref transferOccurred, ref removeOccurred);
        }

        /// <param name="keywordsNotTransferred">Gets, a record for each source record, the keywords whose type the destination does not hold.</param>
        public static KeywordRecordList TransferKeywordRecords(ISession session, IKeywordTypeContainer destination, KeywordRecordList records, KeywordRecordList keywordsNotTransferred)
        {
            bool transferOccurred = false;
            bool removeOccurred = false;
            return TransferKeywordRecords(session, destination, records, ref transferOccurred, ref removeOccurred, keywordsNotTransferred);
        }

        /// <summary>
        /// The records rebuilt for the destination type. A record of a group the destination also
        /// holds stays whole (copied); the keywords of the other records are sorted into the
        /// destination's record types, and those whose type the destination does not hold are
        /// left out. The given records are not changed. The flags are only ever set, never
        /// cleared, so a caller can gather them over several calls.
        /// </summary>
        public static KeywordRecordList TransferKeywordRecords(ISession session, IKeywordTypeContainer destination, KeywordRecordList records,
            ref bool transferOccurred, ref bool removeOccurred, KeywordRecordList keywordsNotTransferred = null)
        {
            KeywordRecordList result = new KeywordRecordList();
            if (records == null)
            {
                return result;
            }
            KeywordList looseKeywords = new KeywordList();
            foreach (KeywordRecord record in records)
            {
                if (record == null)
                {
                    continue;
                }
                if (record.Type != KeywordStorageType.StandAlone && destination.KeywordRecordTypes.Find(record.KeywordRecordTypeID) != null)
                {
                    result.Add(record.Clone());
                    continue;
                }
                KeywordList notTransferred = new KeywordList();
                foreach (Keyword keyword in record.Keywords)
                {
                    if (keyword.IsBlank)
                    {
                        continue;
                    }
                    IKeywordRecordType destinationRecordType;
                    if (destination.KeywordTypes.Find(keyword.KeywordType.ID) == null
                        || !KeywordRecordType.GetKeywordRecordTypeForKeywordType(destination, keyword.KeywordType, out destinationRecordType))
                    {
                        removeOccurred = true;
                        notTransferred.Add(keyword);
                        continue;
                    }
                    if (destinationRecordType.ID != record.KeywordRecordTypeID)
                    {
                        transferOccurred = true;
                    }
                    looseKeywords.Add(keyword.Clone());
                }
                if (keywordsNotTransferred != null && notTransferred.Count > 0)
                {
                    KeywordRecord parked = record.KeywordRecordType.CreateKeywordRecord(session, notTransferred);
                    parked.ID = record.ID;
                    parked.InstanceID = record.InstanceID;
                    keywordsNotTransferred.Add(parked);
                }
            }
            if (looseKeywords.Count > 0)
            {
                foreach (KeywordRecord record in KeywordRecord.CreateRecordListFromKeywordListFillRecordsWithBlankKeywords(session, destination, looseKeywords))
                {
                    result.Add(record);
                }
            }
            return result;
        }

        /// <summary>
        /// A list holding, for each record, a new empty record of the same record type in the same
        /// order, so a KeywordRecordMapping of either list pairs the same record type and instance.
        /// </summary>
        public static KeywordRecordList CopyKeywordRecordStructure(ISession session, KeywordRecordList records)
        {
            var copy = new KeywordRecordList();
            if (records == null)
            {
                return copy;
            }
            foreach (KeywordRecord record in records)
            {
                copy.Add(record.KeywordRecordType == null ? new KeywordRecord() : KeywordRecordType.CreateKeywordRecord(record.KeywordRecordType, session));
            }
            return copy;
        }

        /// <summary>
        /// A keyword of a type that is security masked for the session comes back from the
        /// client with its masked text; where that text is the masked text of a keyword of the
        /// same type on the document, the document keyword's real value is put back.
        /// </summary>
        public static void RecoverMaskedKeywords(ISession session, IKeywordContainer document, KeywordRecordList records)
        {
            if (document == null || records == null)
            {
                return;
            }
            IKeywordTypeContainer typeContainer = document.KeywordTypeContainer;
            Keyword[] documentKeywords = document.KeywordRecords.OfType<KeywordRecord>().SelectMany<KeywordRecord, Keyword>(record => record.Keywords).ToArray();
            foreach (KeywordRecord record in records)
            {
                foreach (Keyword keyword in record.Keywords)
                {
                    if (keyword.IsBlank || !typeContainer.IsKeywordTypeSecurityMaskedForSession(session, keyword.KeywordType))
                    {
                        continue;
                    }
                    string maskedText = keyword.GetLocalizedString();
                    Keyword original = documentKeywords.FirstOrDefault(candidate => candidate.KeywordType.ID == keyword.KeywordType.ID
                        && candidate.LocalizedStringWithSecurityMasking == maskedText);
                    if (original != null)
                    {
                        keyword.CopyValueFrom(original);
                    }
                }
            }
        }
        /// <summary>
        /// The records take the place of the container's records of the same record types, and
        /// their stand-alone keywords of those of the same keyword types.
        /// </summary>
        public static void MergeAndReplaceKeywordRecordsOnContainer(IKeywordContainer container, KeywordRecordList records)
        {
            container.ApplyKeywordRecords(records);
        }

        /// <summary>
        /// The container's stand-alone keywords of a type that any of the records holds are blanked
        /// first, so a value the records carry in another record type does not stay beside them.
        /// </summary>
        public static void MergeAndReplaceKeywordRecordsOnContainerSetStandAloneKeywordsOnContainerToBlankIfPresentInRecordList(IKeywordContainer container, KeywordRecordList records)
        {
            if (records != null)
            {
                HashSet<long> types = new HashSet<long>(records.SelectMany<KeywordRecord, Keyword>(record => record.Keywords).Select(keyword => keyword.KeywordType.ID));
                setKeywordsToBlank(container.KeywordRecords.Where(record => record.Type == KeywordStorageType.StandAlone), types);
            }
            MergeAndReplaceKeywordRecordsOnContainer(container, records);
        }

        /// <summary>
        /// The container's keywords of the given types are blanked first, so a type the records
        /// leave out (an unchecked check box of a form) ends up blank.
        /// </summary>
        public static void MergeAndReplaceKeywordRecordsOnContainerSetKeywordsOnContainerToBlankIfPresentInKeywordTypeList(IKeywordContainer container, KeywordRecordList records, ICoreObjectList<IKeywordType> keywordTypes)
        {
            if (keywordTypes != null)
            {
                setKeywordsToBlank(container.KeywordRecords, new HashSet<long>(keywordTypes.Select(keywordType => keywordType.ID)));
            }
            MergeAndReplaceKeywordRecordsOnContainer(container, records);
        }

        /// <summary>
        /// The records are added to the container beside its own; none of its records is replaced.
        /// </summary>
        public static void AddKeywordRecordsToContainer(IKeywordContainer container, KeywordRecordList records)
        {
            if (container == null || records == null)
            {
                return;
            }
            foreach (KeywordRecord record in records)
            {
                container.AddKeywordRecord(record);
            }
        }

        /// <summary>
        /// The records' keywords of a type that the given records hold are blanked.
        /// </summary>
        public static void SetKeywordsToBlankInRecordList(IEnumerable<IKeywordRecord> records, KeywordRecordList typesFrom)
        {
            if (records != null && typesFrom != null)
            {
                setKeywordsToBlank(records, new HashSet<long>(typesFrom.SelectMany<KeywordRecord, Keyword>(record => record.Keywords).Select(keyword => keyword.KeywordType.ID)));
            }
        }

        /// <summary>
        /// The records' keywords of the given types are blanked.
        /// </summary>
        public static void SetKeywordsToBlankInRecordList(IEnumerable<IKeywordRecord> records, IEnumerable<IKeywordType> keywordTypes)
        {
            if (records != null && keywordTypes != null)
            {
                setKeywordsToBlank(records, new HashSet<long>(keywordTypes.Select(keywordType => keywordType.ID)));
            }
        }

        /// <summary>
        /// The record type of the list that holds the keyword type, or null when none does.
        /// </summary>
        public static IKeywordRecordType IsKeywordTypePresent(this ICoreObjectList<IKeywordRecordType> recordTypes, IKeywordType keywordType)
        {
            return recordTypes.FirstOrDefault(recordType => recordType.KeywordTypes.Find(keywordType.ID) != null);
        }

        private static void setKeywordsToBlank(IEnumerable<IKeywordRecord> records, HashSet<long> keywordTypeIDs)
        {
            foreach (IKeyword keyword in records.SelectMany(record => record.Keywords).Where(keyword => keywordTypeIDs.Contains(keyword.KeywordType.ID)))
            {
                keyword.SetBlank();
            }
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// Builds the tracked data of the keyword data cache: the values of the keyword types that are
    /// hidden or read-only for the session on the document type.
    /// </summary>
    public class KeywordDataUtility : IKeywordDataUtility
    {
        private readonly ISession _session;

        public KeywordDataUtility(ISession session)
        {
            _session = session;
        }

        public ITrackedKeywordData TrackRestrictedKeywordData(ICoreObjectList<IKeywordRecord> keywordRecords, IDocument document, ITrackedKeywordData previouslyTrackedData)
        {
            return TrackRestrictedKeywordData(keywordRecords, document.DocumentType, document.ID, previouslyTrackedData);
        }

        /// <summary>
        /// Blank keywords are not tracked. A hidden type's value goes to the hidden records, else a
        /// read-only type's value to the read-only ones.
        /// </summary>
        public ITrackedKeywordData TrackRestrictedKeywordData(ICoreObjectList<IKeywordRecord> keywordRecords, IDocumentType documentType, long? documentId,
            ITrackedKeywordData previouslyTrackedData)
        {
            TrackedKeywordDataModel data = new TrackedKeywordDataModel { RequireTracking = true, DocumentTypeId = documentType.ID, DocumentId = documentId };
            data.SetTransferrableTrackedData(previouslyTrackedData);
            foreach (IKeywordRecord record in keywordRecords)
            {
                TrackedKeywordRecord hidden = null;
                TrackedKeywordRecord readOnly = null;
                foreach (IKeyword keyword in record.Keywords.Where(keyword => !keyword.IsBlank))
                {
                    if (documentType.IsKeywordTypeHiddenForSession(_session, keyword.KeywordType))
                    {
                        track(ref hidden, data.HiddenKeywordRecords, record, keyword);
                    }
                    else if (documentType.IsKeywordTypeReadOnlyForSession(_session, keyword.KeywordType))
                    {
                        track(ref readOnly, data.ReadOnlyKeywordRecords, record, keyword);
                    }
                }
            }
            return data;
        }

        public bool IsRecordNewMIKGInstance(IKeywordRecord record)
        {
            return record.Type == KeywordStorageType.MultiInstance && record.ID <= 0;
        }

        /// <summary>
        /// True when the read-only values came back unchanged: the same values of the same types in
        /// the same records, in any order.
        /// </summary>
        public bool ValidateReadOnlyKeywords(IList<ITrackedKeywordRecord> trackedRecords, IList<ITrackedKeywordRecord> receivedRecords)
        {
            return keys(trackedRecords).SequenceEqual(keys(receivedRecords));
        }

        private static IEnumerable<string> keys(IList<ITrackedKeywordRecord> records)
        {
            return records.SelectMany(record => record.Keywords.Select(keyword => string.Join("|", record.KeywordRecordTypeId, record.KeywordRecordId, record.InstanceId, keyword.KeywordTypeID, keyword.Value)))
                .OrderBy(key => key, System.StringComparer.Ordinal);
        }

        /// <summary>
        /// The record ID is 0 for a single-instance record and -1 for the stand-alone one.
        /// </summary>
        private static void track(ref TrackedKeywordRecord tracked, IList<ITrackedKeywordRecord> trackedRecords, IKeywordRecord record, IKeyword keyword)
        {
            if (tracked == null)
            {
                long recordId = record.Type == KeywordStorageType.StandAlone ? -1 : record.Type == KeywordStorageType.SingleInstance ? 0 : record.ID;
                tracked = new TrackedKeywordRecord(recordId, record.KeywordRecordType.ID) { InstanceId = record.InstanceID.ToString() };
                trackedRecords.Add(tracked);
            }
            tracked.Keywords.Add(new TrackedKeyword(keyword.KeywordType.ID, keyword.NormalizedValue));
        }
    }
}

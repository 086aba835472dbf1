using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.Core.Utility;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The restricted keyword values of the hashed keyword data cache: a hash of the values a
    /// client must send back unchanged, and the tracked hidden and read-only values.
    /// </summary>
    public static class HashedKeywordDataUtility
    {
        private static readonly HashSet<long> DefaultMailKeywordTypes = new HashSet<long>(new[]
        {
            SystemKeywordTypes.MailTo, SystemKeywordTypes.MailCc, SystemKeywordTypes.MailBcc, SystemKeywordTypes.MailFrom,
            SystemKeywordTypes.MailSubject, SystemKeywordTypes.MailMessageID, SystemKeywordTypes.MailReturnPath, SystemKeywordTypes.MailDate,
            SystemKeywordTypes.MailState, SystemKeywordTypes.MailCertified, SystemKeywordTypes.MailAttachmentCount,
            SystemKeywordTypes.MailToAddress, SystemKeywordTypes.MailCcAddress, SystemKeywordTypes.MailFromAddress
        }.Select(type => (long)type));

        /// <summary>
        /// A hash of the non-blank values of the keyword types that are read-only for the session,
        /// and of the hidden ones only when they are treated as read-only: a client is never sent
        /// hidden values. No records hash as none.
        /// </summary>
        public static string CreateHashedKeywordData(ISession session, IKeywordTypeContainer keywordTypeContainer, KeywordRecordList records, HashedKeywordDataOptions options)
        {
            IEnumerable<string> values = (records ?? new KeywordRecordList()).SelectMany<KeywordRecord, string>(record => record.Keywords
                .Where<Keyword>(keyword => !keyword.IsBlank && (keywordTypeContainer.IsKeywordTypeHiddenForSession(session, keyword.KeywordType)
                    ? options == HashedKeywordDataOptions.TreatHiddenAsReadOnly
                    : keywordTypeContainer.IsKeywordTypeReadOnlyForSession(session, keyword.KeywordType)))
                .Select(keyword => string.Join("|", record.KeywordRecordTypeID, record.ID, keyword.KeywordType.ID, keyword.NormalizedString)));
            string text = string.Join("\n", values.OrderBy(value => value, StringComparer.Ordinal));
            return Convert.ToBase64String(HashingUtility.HashToSHA256(Encoding.UTF8.GetBytes(text)));
        }

        /// <summary>
        /// The restricted values of the records for the container; the root container and what
        /// the original entry parked go on.
        /// </summary>
        public static TrackedKeywordData TrackRestrictedKeywordData(ISession session, IKeywordTypeContainer keywordTypeContainer, KeywordRecordList records,
            long documentID, TrackedKeywordData originalTrackedData)
        {
            TrackedKeywordData data = new TrackedKeywordData { DocumentID = documentID, KeywordContainerID = keywordTypeContainer.ID };
            if (originalTrackedData != null)
            {
                data.RootContainerID = originalTrackedData.RootContainerID;
                data.SpecialCachedKeywords = originalTrackedData.SpecialCachedKeywords;
                data.SpecialCachedKeywords.DocTypeChangeKeywords = data.SpecialCachedKeywords.DocTypeChangeKeywords ?? new DTChangeKeywordRecords();
            }
            AddAdditionalRestrictedRecordsToTrackedKeywordData(data, keywordTypeContainer, records, session);
            return data;
        }

        /// <summary>
        /// Non-blank values of types hidden for the session go to the hidden records, else those of
        /// read-only types to the read-only ones.
        /// </summary>
        public static void AddAdditionalRestrictedRecordsToTrackedKeywordData(TrackedKeywordData data, IKeywordTypeContainer keywordTypeContainer, KeywordRecordList records, ISession session)
        {
            foreach (KeywordRecord record in records ?? new KeywordRecordList())
            {
                foreach (Keyword keyword in record.Keywords.Where<Keyword>(keyword => !keyword.IsBlank))
                {
                    if (keywordTypeContainer.IsKeywordTypeHiddenForSession(session, keyword.KeywordType))
                    {
                        track(data.HiddenKeywordRecords, record, keyword);
                    }
                    else if (keywordTypeContainer.IsKeywordTypeReadOnlyForSession(session, keyword.KeywordType))
                    {
                        track(data.ReadOnlyKeywordRecords, record, keyword);
                    }
                }
            }
        }

        public static void AddAdditionalRestrictedRecordsToRestrictedKeywordsRecordsList(List<RestrictedKeywordRecords> restrictedRecords, KeywordRecordList records)
        {
            foreach (KeywordRecord record in records)
            {
                foreach (Keyword keyword in record.Keywords.Where<Keyword>(keyword => !keyword.IsBlank))
                {
                    track(restrictedRecords, record, keyword);
                }
            }
        }

        /// <summary>
        /// The entry of the list for the same keyword record: the same record type, record ID and
        /// instance ID.
        /// </summary>
        public static RestrictedKeywordRecords findMatchingRestrictedKeywordRecordInList(RestrictedKeywordRecords record, List<RestrictedKeywordRecords> restrictedRecords)
        {
            return restrictedRecords.Find(candidate => candidate.KeywordRecordTypeId == record.KeywordRecordTypeId
                && candidate.KeywordRecordId == record.KeywordRecordId && candidate.InstanceID == record.InstanceID);
        }

        /// <summary>
        /// The values of the mail system keyword types (set on every imported mail) are not tracked.
        /// </summary>
        public static void RemoveDefaultMailKeywordsFromTrackedKeywordData(TrackedKeywordData data)
        {
            foreach (List<RestrictedKeywordRecords> restrictedRecords in new[] { data.HiddenKeywordRecords, data.ReadOnlyKeywordRecords })
            {
                restrictedRecords.ForEach(record => record.KeywordValues.RemoveAll(keyword => DefaultMailKeywordTypes.Contains(keyword.KeywordTypeID)));
                restrictedRecords.RemoveAll(record => record.KeywordValues.Count == 0);
            }
        }

        /// <summary>
        /// The default values of the container's hidden and read-only keyword types, added to the
        /// entry given (or a new one). A multi-instance group's defaults go to a record of ID -1
        /// under the group's instance ID in the map, which gets one when it has none.
        /// </summary>
        public static TrackedKeywordData TrackDefaultValueData(ISession session, IKeywordTypeContainer keywordTypeContainer, Dictionary<long, string> instanceIdMap,
            TrackedKeywordData cachedData)
        {
            TrackedKeywordData data = cachedData ?? new TrackedKeywordData();
            data.KeywordContainerID = keywordTypeContainer.ID;
            // Only document types give keyword types default values.
            IDocumentType documentType = keywordTypeContainer as IDocumentType;
            foreach (IKeywordRecordType recordType in keywordTypeContainer.KeywordRecordTypes)
            {
                foreach (IKeywordType keywordType in recordType.KeywordTypes)
                {
                    string defaultValue = documentType == null ? null : keywordType.DefaultValue(session, documentType);
                    bool hidden = keywordTypeContainer.IsKeywordTypeHiddenForSession(session, keywordType);
                    if (string.IsNullOrEmpty(defaultValue) || !hidden && !keywordTypeContainer.IsKeywordTypeReadOnlyForSession(session, keywordType))
                    {
                        continue;
                    }
                    RestrictedKeywordRecords restricted = new RestrictedKeywordRecords(0, recordType.ID) { InstanceID = string.Empty };
                    if (recordType.Type == KeywordStorageType.MultiInstance)
                    {
                        string instanceId;
                        if (!instanceIdMap.TryGetValue(recordType.ID, out instanceId))
                        {
                            instanceId = Guid.NewGuid().ToString();
                            instanceIdMap.Add(recordType.ID, instanceId);
                        }
                        restricted = new RestrictedKeywordRecords(-1, recordType.ID) { InstanceID = instanceId };
                    }
                    addValue(hidden ? data.HiddenKeywordRecords : data.ReadOnlyKeywordRecords, restricted, new RestrictedKeyword(keywordType.ID, defaultValue));
                }
            }
            return data;
        }

        /// <summary>
        /// True when the read-only values came back unchanged: the same values of the same types in
        /// the same records, in any order.
        /// </summary>
        public static bool ValidateReadOnlyKeywords(List<RestrictedKeywordRecords> trackedRecords, List<RestrictedKeywordRecords> receivedRecords)
        {
            return keys(trackedRecords).SequenceEqual(keys(receivedRecords));
        }

        private static IEnumerable<string> keys(List<RestrictedKeywordRecords> restrictedRecords)
        {
            return restrictedRecords.SelectMany(record => record.KeywordValues.Select(keyword => string.Join("|", record.KeywordRecordTypeId, record.KeywordRecordId, record.InstanceID, keyword.KeywordTypeID, keyword.KeywordValue)))
                .OrderBy(key => key, StringComparer.Ordinal);
        }

        /// <summary>
        /// A multi-instance record keeps its ID; the stand-alone and single-instance records are 0.
        /// </summary>
        private static void track(List<RestrictedKeywordRecords> restrictedRecords, KeywordRecord record, Keyword keyword)
        {
            RestrictedKeywordRecords restricted = new RestrictedKeywordRecords(record.Type == KeywordStorageType.MultiInstance ? record.ID : 0, record.KeywordRecordTypeID) { InstanceID = record.InstanceID.ToString() };
            addValue(restrictedRecords, restricted, new RestrictedKeyword(keyword.KeywordType.ID, keyword.NormalizedString));
        }

        private static void addValue(List<RestrictedKeywordRecords> restrictedRecords, RestrictedKeywordRecords record, RestrictedKeyword keyword)
        {
            RestrictedKeywordRecords existing = findMatchingRestrictedKeywordRecordInList(record, restrictedRecords);
            if (existing == null)
            {
                restrictedRecords.Add(record);
                existing = record;
            }
            existing.KeywordValues.Add(keyword);
        }
    }
}

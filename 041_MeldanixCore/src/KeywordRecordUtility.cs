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

        public static KeywordRecordList TransferKeywordRecords(ISession session, IKeywordTypeContainer destination, KeywordRecordList records)
        {
            bool transferOccurred = false;
            bool removeOccurred = false;
            return TransferKeywordRecords(session, destination, records, ref transferOccurred, ref removeOccurred);
        }

        /// <summary>
        /// The records rebuilt for the destination type. A record of a group the destination also
        /// holds stays whole (copied); the keywords of the other records are sorted into the
        /// destination's record types, and those whose type the destination does not hold are
        /// left out. The given records are not changed. The flags are only ever set, never
        /// cleared, so a caller can gather them over several calls.
        /// </summary>
        public static KeywordRecordList TransferKeywordRecords(ISession session, IKeywordTypeContainer destination, KeywordRecordList records,
            ref bool transferOccurred, ref bool removeOccurred)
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
                        continue;
                    }
                    if (destinationRecordType.ID != record.KeywordRecordTypeID)
                    {
                        transferOccurred = true;
                    }
                    looseKeywords.Add(keyword.Clone());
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
    }
}

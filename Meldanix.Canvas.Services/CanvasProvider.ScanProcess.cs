using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Meldanix.Core;
using static Meldanix.Core.DocumentPacket;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.StateStore.Abstractions;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Represents a class used to setup the kewords and parameters of a scanned document usually before a scan is started.
    /// </summary>
    sealed class DocTypeKeywordRecordListPair
    {
        private readonly long _docTypeID;
        private readonly KeywordRecordList _keywordRecordList;
        private List<KeywordType> _uniqueKeywordTypes = new List<KeywordType>();

        public DocTypeKeywordRecordListPair(DocumentType docType, KeywordRecordList keywordRecordList)
        {
            _docTypeID = docType.ID;
            _keywordRecordList = keywordRecordList;
            foreach (KeywordType kType in docType.KeywordTypes)
            {
                if (kType.ForUniqueDocumentCheck(docType))
                {
                    _uniqueKeywordTypes.Add(kType);
                }
            }
        }

        public long DocTypeID { get { return _docTypeID; } }
        public KeywordRecordList KeywordRecordList { get { return _keywordRecordList; } }

        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != GetType())
            {
                return false;
            }

            DocTypeKeywordRecordListPair otherPair = (DocTypeKeywordRecordListPair)obj;

            try
            {
                if (DocTypeID != otherPair.DocTypeID)
                {
                    return false;
                }

                if (_uniqueKeywordTypes.Count > 0)
                {
                    return equalOnUniqueOnly(otherPair);
                }
                else
                {
                    return equal(otherPair);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                return false;
            }
        }

        public override int GetHashCode()
        {
            int hash = 17;
            if (DocTypeID > 0)
            {
                hash = hash * 23 + DocTypeID.GetHashCode();
            }
            if (KeywordRecordList != null)
            {
                int krlHash = 19;
                foreach (KeywordRecord kr in KeywordRecordList)
                {
                    krlHash = krlHash * 31 + ((kr.KeywordRecordTypeID.GetHashCode() * 29)
                        ^ (kr.Keywords.GetHashCode() * 29 * 29));
                }
                hash = hash * 37 + krlHash;
            }
            return hash;
        }

        /// <summary>
        /// Determines if the current comparison of keywords is for a unique document
        /// workflow
        /// </summary>
        /// <returns>True if current compare type is for a unique document</returns>
        /// <remarks>Only keyword types on Document Type that have the
        /// "User Confirm Spoil When Indexing Document" keyword property set to TRUE
        /// are considered.
        /// </remarks>
        private bool equalOnUniqueOnly(DocTypeKeywordRecordListPair otherPair)
        {
            HashSet<long> uniqueKeywordTypeIDs = _uniqueKeywordTypes
                .Select(k => k.ID)
                .ToHashSet();

            // The first instance of the current keyword type and line item
            foreach (Keyword thisKeyword in KeywordRecordList.Keywords)
            {
                // The otherKeyRecord is the second instance of the same ID and line item from the other keyword
                if (uniqueKeywordTypeIDs.Contains(thisKeyword.KeywordType.ID) &&
                    otherPair.KeywordRecordList.Keywords.IsKeywordPresent(thisKeyword))
                {
                    uniqueKeywordTypeIDs.Remove(thisKeyword.KeywordType.ID);
                }
            }

            return uniqueKeywordTypeIDs.Count < 1;
        }

        private bool equal(DocTypeKeywordRecordListPair otherPair)
        {
            // Return false when the counts are off
            if (otherPair.KeywordRecordList.Count > 0
                && KeywordRecordList.Count != otherPair.KeywordRecordList.Count)
            {
                return false;
            }

            // Note that the keywords sort odered by KeywordType.ID are not the same as
            // those ordered by KeywordType.Name.  We tried using the KeywordRecord name
            // as the sort, but this is unreliable becuase theKeyword type is not included
            // in the zero level group records.
            List<KeywordRecord> krList = KeywordRecordList
                .Cast<KeywordRecord>()
                .OrderBy(k => k.KeywordRecordTypeID)
                .ToList();
            List<KeywordRecord> otherKrList = otherPair.KeywordRecordList
                .Cast<KeywordRecord>()
                .OrderBy(k => k.KeywordRecordTypeID)
                .ToList();

            for (int i = 0; i < krList.Count; i++)
            {
                KeywordRecord kr = krList[i];
                KeywordRecord otherKr = otherKrList[i];

                if (kr.KeywordRecordTypeID != otherKr.KeywordRecordTypeID)
                {
                    return false;
                }
                else if (otherKr.Keywords.Count > 0 && kr.Keywords.Count != otherKr.Keywords.Count)
                {
                    return false;
                }
                List<Keyword> kwList = kr.Keywords
                    .Cast<Keyword>()
                    .OrderBy(k => k.KeywordType.ID)
                    .ToList();
                List<Keyword> otherkwList = otherKr.Keywords
                    .Cast<Keyword>()
                    .OrderBy(k => k.KeywordType.ID)
                    .ToList();
                for (int kImtem = 0; kImtem < kwList.Count; kImtem++)
                {
                    if (!kwList[kImtem].Equals(otherkwList[kImtem]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}

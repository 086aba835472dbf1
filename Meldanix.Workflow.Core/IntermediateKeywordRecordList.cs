using System.Collections.Generic;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Internal;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Per-session list of pending keyword records, with at most one entry per keyword record type
    /// ID.
    /// </summary>
    internal class IntermediateKeywordRecordList : IIntermediateKeywordRecordList
    {
        private Meldanix.ISession _session;

        private List<IntermediateKeywordRecord> _list = new List<IntermediateKeywordRecord>();

        /// <summary>
        /// Create a new instance of IntermediateKeywordRecordList.
        /// </summary>
        /// <param name="session">Session to have access the content server.</param>
        public IntermediateKeywordRecordList(Meldanix.ISession session)
        {
            Guard.DoNotVerify(session);

            _session = session;
        }

        /// <summary>
        /// Retrieve the keyword record with the matching ID.
        /// </summary>
        /// <param name="keywordRecordTypeID">The ID of the keyword record type.</param>
        public IntermediateKeywordRecord Find(long keywordRecordTypeID)
        {
            Guard.DoNotVerify(keywordRecordTypeID);

            IntermediateKeywordRecord found = null;
            // This is not too expensive, since we don't EXPECT to have that many lingering ids in the list.
            foreach (IntermediateKeywordRecord ikwr in _list)
            {
                if (ikwr.KeywordRecordType.ID == keywordRecordTypeID)
                {
                    found = ikwr;
                    break;
                }
            }
            return found;
        }

        /// <inheritdoc />
        IIntermediateKeywordRecord IIntermediateKeywordRecordList.Find(long keywordRecordTypeID)
        {
            Guard.DoNotVerify(keywordRecordTypeID);
            return Find(keywordRecordTypeID);
        }

        /// <summary>
        /// Generate a new IntermediateKeywordRecord for the specified item with the specified keyword record type id.
        /// </summary>
        /// <param name="workItem">The item to create an IntermediateKeywordRecord for.</param>
        /// <param name="keywordRecordTypeID">The ID of the item's keyword record type.</param>
        public IntermediateKeywordRecord Add(IWorkItemWithKeywords workItem, long keywordRecordTypeID)
        {
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(keywordRecordTypeID);

            // The record type must be one the item itself allows; other IDs throw rather than
            // silently creating a record the item cannot store.
            Meldanix.Common.Core.Keywords.KeywordRecordType keywordRecordType = workItem.KeywordRecordTypes.Find(keywordRecordTypeID) as Meldanix.Common.Core.Keywords.KeywordRecordType;

            if (keywordRecordType == null)
            {
                throw new System.InvalidOperationException(string.Format("Keyword record type ID (#{0}) is NOT on content {1} item type (#{2})", keywordRecordTypeID, workItem.IdentificationStringShort, workItem.ItemTypeID));
            }

            // Adding a type that is already pending discards the earlier pending record and its
            // values, so the newest Add always starts empty.
            IntermediateKeywordRecord list = Find(keywordRecordTypeID);
            if (list != null)
            {
                _list.Remove(list);
            }

            list = new IntermediateKeywordRecord(keywordRecordType);
            _list.Add(list);

            return list;
        }

        /// <inheritdoc />
        IIntermediateKeywordRecord IIntermediateKeywordRecordList.Add(IWorkItemWithKeywords item, long keywordRecordTypeID)
        {
            Guard.DoNotVerify(item);
            Guard.DoNotVerify(keywordRecordTypeID);
            return Add(item, keywordRecordTypeID);
        }

        /// <summary>
        /// Add a keyword to the list of keywords to be added to the item. Will add keyword to a keyword record
        /// being assembled or create a new one based on content server keyword types of the item.
        /// </summary>
        /// <param name="session">Meldanix.Core.Session.</param>
        /// <param name="document">The document to add the keyword to.</param>
        /// <param name="keyword">Meldanix.Common.Core.Keywords.Keyword.</param>
        /// <returns>bool.</returns>
        public bool AddKeyword(Meldanix.Core.Session session, IWorkItemWithKeywords document, Meldanix.Common.Core.Keywords.Keyword keyword)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(document);
            Guard.DoNotVerify(keyword);

            Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordRecordType> types = document.KeywordRecordTypes;
            Meldanix.Common.Core.Keywords.KeywordRecordType krt = null;
            // Only record types with Multiple storage that contain the keyword's type are
            // considered, and the first such type in the document's list wins.
            foreach (Meldanix.Common.Core.Keywords.KeywordRecordType kt in types)
            {
                if (kt.Type == Meldanix.Keywords.KeywordStorageType.Multiple && kt.KeywordTypes.Find(keyword.KeywordType.ID) != null)
                {
                    krt = kt;
                    break;
                }
            }

            if (krt != null)
            {
                // A keyword is routed only into a record already started through Add; without one
                // it is dropped and false is returned.
                IntermediateKeywordRecord ikwr = Find(krt.ID);
                if (ikwr != null)
                {
                    // The return value of AddKeyword is ignored, so true here only means a
                    // matching pending record was found.
                    ikwr.AddKeyword(keyword);
                    return true;
                }

            }

            return false;
        }

        /// <inheritdoc />
        bool IIntermediateKeywordRecordList.AddKeyword(Meldanix.ISession session, IWorkItemWithKeywords item, Meldanix.Keywords.IKeyword keyword)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(item);
            Guard.DoNotVerify(keyword);
            // The casts assume the session and keyword are these concrete types; other
            // implementations fail with an InvalidCastException.
            return AddKeyword((Meldanix.Core.Session)session, item, (Meldanix.Common.Core.Keywords.Keyword)keyword);
        }

        /// <summary>
        /// Remove the specified keyword record from the tracking list.
        /// </summary>
        /// <param name="intermediateKWR">The tracking record to be removed.</param>
        public bool Remove(IntermediateKeywordRecord intermediateKWR)
        {
            Guard.DoNotVerify(intermediateKWR);
            return _list.Remove(intermediateKWR);
        }

        /// <inheritdoc />
        bool IIntermediateKeywordRecordList.Remove(IIntermediateKeywordRecord intermediateKWR)
        {
            Guard.DoNotVerify(intermediateKWR);
            return Remove((IntermediateKeywordRecord)intermediateKWR);
        }
    }
}

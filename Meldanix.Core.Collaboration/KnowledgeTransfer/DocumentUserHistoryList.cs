/*
 * Holds per-user document history records and finds one by document ID, revision and user.
 */
using Meldanix.Data;

using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    public class DocumentUserHistoryList : DataObjectList<DocumentUserHistory>
    {
        /// <summary>
        /// Find method deterine if an Document user association history exists in the list
        /// </summary>
        public DocumentUserHistory Find(long docID, long revision, long userID)
        {
            // Linear scan returning the first record that matches all three values, or null when
            // none does.
            DocumentUserHistory docXUserHist = null;
            foreach (DocumentUserHistory current in this)
            {
                if (current.OnbaseDocumentID == docID && current.DocumentRevision == revision && current.UserID == userID)
                {
                    docXUserHist = current;
                    break;
                }
            }
            return docXUserHist;
        }
    }
}

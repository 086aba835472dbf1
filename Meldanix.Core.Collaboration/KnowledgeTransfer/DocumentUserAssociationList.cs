/*
 * Holds association records and finds one by document ID, revision and user; AssociationKey packs
 * the same three values into a key compared by value.
 */
using Meldanix.Data;

using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    public class DocumentUserAssociationList : DataObjectList<DocumentUserAssociation>
    {
        /// <summary>
        /// Find method deterine if an association exists in the list
        /// </summary>
        public DocumentUserAssociation Find(long docID, long revision, long userID)
        {
            // Linear scan returning the first record that matches all three values, or null, which
            // PreLoadDocXUser stores as it is.
            DocumentUserAssociation docXUser = null;
            foreach (DocumentUserAssociation current in this)
            {
                if (current.OnbaseDocumentID == docID && current.DocumentRevision == revision && current.UserID == userID)
                {
                    docXUser = current;
                    break;
                }
            }
            return docXUser;
        }
    }

    public class AssociationKey
    {
        private readonly long _docId = 0;
        private readonly long _docRev = 0;
        private readonly long _userId = 0;

        public AssociationKey(long docId, long docRev, long userId)
        {
            _docId = docId;
            _docRev = docRev;
            _userId = userId;
        }

        public override int GetHashCode()
        {
            // Equal keys always hash alike, since only the three fields feed in; a small long
            // hashes to itself, so (1, 2, 3) gives 17 + 23 + 46 + 69 = 155.
            return 17 + _docId.GetHashCode() * 23 + _docRev.GetHashCode() * 23 + _userId.GetHashCode() * 23;
        }

        public override bool Equals(object other)
        {
            AssociationKey otherKey = other as AssociationKey;

            return otherKey != null &&
                   this._docId == otherKey._docId &&
                   this._docRev == otherKey._docRev &&
                   this._userId == otherKey._userId;
        }
    }
}

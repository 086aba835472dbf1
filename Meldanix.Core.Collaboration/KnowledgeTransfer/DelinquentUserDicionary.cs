using System;
using System.Collections.Generic;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    /// <summary>
    /// Maps an OnBase user ID to that user's delinquent document associations. A user appears as a
    /// key only once at least one association has been added for them.
    /// </summary>
    public class DelinquentUserDicionary : Dictionary<Int64, DocumentUserAssociationList>
    {
        // Adds a DocumentUserAssociation object to a list held in a dictionary value
        // Dictionary Key = OnBase User ID
        // Dictionary Value = List of DocumentUserAssociation objects
        // This object is used by the KT functionality to keep
        // track of users with delinquent documents.
        public void AddDocXUserAssociation(DocumentUserAssociation docXUser)
        {
            DocumentUserAssociationList docList = null;

            if (this.TryGetValue(docXUser.UserID, out docList) == false)
            {
                docList = new DocumentUserAssociationList();
            }

            // Duplicates by document, revision and user are dropped, and the list is only stored
            // back into the dictionary when something was added.
            if (docList.Find(docXUser.OnbaseDocumentID, docXUser.DocumentRevision, docXUser.UserID) == null)
            {
                docList.Add(docXUser);
                this[docXUser.UserID] = docList;
            }
        }
    }
}

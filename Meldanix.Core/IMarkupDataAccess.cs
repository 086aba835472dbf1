/*
 * Markup storage access: fetching, counting, checking, inserting, updating and deleting markup
 * items for documents and revisions.
 */
using System.Collections.Generic;
using FenteLor;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core
{
    public interface IMarkupDataAccess
    {
        AggregateDataObject GetMarkup(long markupId);
        IEnumerable<AggregateDataObject> GetMarkups(long ID);
        long GetNumberOfMarkups(long documentID);
        long GetNumberOfMarkupsForRevision(long documentID, long revisionID);
        /// <summary>
        /// The second NewMarkupCheck overload also takes revision and user IDs.
        /// </summary>
        markupitem NewMarkupCheck(long docID, long pageID, long layerID);
        markupitem NewMarkupCheck(long docId, long pageID, long layerID, long revisionID, long userID);
        void DeleteMarkup(markupitem mi);
        void DeleteMarkup(long documentID, long markupDocumentID);
        void UpdateMaxDocRevisionForMarkup(long documentID, long maxDocRevision);
        /// <summary>
        /// Update returns a long, while Insert returns a bool.
        /// </summary>
        long Update(markupitem markupItem);
        bool Insert(markupitem markupItem);
    }
}

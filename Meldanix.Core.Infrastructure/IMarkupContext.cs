/*
 * Declares markup reads by markup, document and revision IDs, and markup counts per document or
 * per revision. It also declares markupitem inserts, updates and deletes, and a BeginTransaction
 * call that returns a DatabaseTransaction.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IMarkupContext. This interface is used to abstract OpenContext's Markup data access layer down to a series of static queries.
    /// </summary>
    public interface IMarkupContext
    {
        AggregateDataObject GetMarkup(long markupId);

        IEnumerable<AggregateDataObject> GetMarkups(long ID);

        long GetNumberOfMarkups(long documentID);

        long GetNumberOfMarkupsForRevision(long documentID, long revisionID);

        markupitem NewMarkupCheck(long docID, long pageID, long layerID);

        /// <summary>
        /// Overload of NewMarkupCheck that adds revision and user IDs and returns an
        /// AggregateDataObject instead of a markupitem.
        /// </summary>
        AggregateDataObject NewMarkupCheck(long docId, long pageID, long layerID, long revisionID, long userID);

        void DeleteMarkup(markupitem mi);

        void UpdateMarkup(markupitem mi);

        /// <summary>
        /// Overload of DeleteMarkup that takes two IDs instead of a markupitem.
        /// </summary>
        void DeleteMarkup(long documentID, long markupDocumentID);

        void UpdateMaxDocRevisionForMarkup(long documentID, long maxDocRevision);

        DatabaseTransaction BeginTransaction();

        long Update(markupitem markupItem);

        bool Insert(markupitem markupItem);
    }
}

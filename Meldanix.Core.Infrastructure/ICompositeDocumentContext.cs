using System;
using System.Collections.Generic;

using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Manages compound documents, their parent and child links, original file names and markups.
    /// </summary>
    public interface ICompositeDocumentContext
    {
        /// <summary>
        /// Looks up a compound document by stripped path, file name and scope.
        /// </summary>
        AggregateDataObject GetCompositeDocument(string strippedpath, string filename, long scopeid);
        /// <summary>
        /// Looks up a compound document by its id.
        /// </summary>
        AggregateDataObject GetCompositeDocument(long id);
        /// <summary>
        /// Returns the children linked under the given parent.
        /// </summary>
        IEnumerable<AggregateDataObject> GetChildren(long parentID);
        /// <summary>
        /// Returns only the immediate parents, not the full ancestry.
        /// </summary>
        IEnumerable<AggregateDataObject> GetDirectParents(long id);

        /// <summary>
        /// Performs new document and duplicate check on the data source.
        /// </summary>
        /// <param name="docAid"></param>
        /// <param name="docBid"></param>
        /// <returns>null on new doc, compounditem with DocBid set on cyclical, and compounditem with Cost containing the same id as docBid on dup.</returns>
        compounditem DuplicateAndCyclicalReferenceCheck(long docAid, long docBid);

        /// <summary>
        /// Returns the markups stored for the given document.
        /// </summary>
        IEnumerable<AggregateDataObject> GetMarkups(long ID);

        /// <summary>
        /// Checks the database for a matching markup. Returns OINVALID if it doesnt exist, or the row if it does.
        /// </summary>
        /// <param name="docID"></param>
        /// <param name="pageID"></param>
        /// <param name="layerID"></param>
        markupitem NewMarkupCheck(long docID, long pageID, long layerID);

        /// <summary>
        /// Narrows the markup check further by revision and user.
        /// </summary>
        AggregateDataObject NewMarkupCheck(long docId, long pageID, long layerID, long revisionID, long userID);

        /// <summary>
        /// Deletes specified markup.
        /// </summary>
        /// <param name="mi"></param>
        void DeleteMarkup(markupitem mi);

        /// <summary>
        /// Starts a transaction.
        /// </summary>
        /// <returns></returns>
        IDisposable BeginTransaction();

        /// <summary>
        /// Inserts an original file name row.
        /// </summary>
        bool InsertOriginalFileName(originalfilename originalFileName);

        /// <summary>
        /// Inserts a link between two compound documents; running
        /// DuplicateAndCyclicalReferenceCheck first avoids duplicate or cyclical links.
        /// </summary>
        bool InsertCompoundItem(compounditem compoundItem);

        /// <summary>
        /// Returns rows changed, so zero means the markup row does not exist.
        /// </summary>
        long UpdateMarkupItem(markupitem markupItem);

        /// <summary>
        /// Inserts a new markup row.
        /// </summary>
        bool InsertMarkupItem(markupitem markupItem);

        /// <summary>
        /// Returns rows removed, so zero means no matching link.
        /// </summary>
        long DeleteCompoundItem(compounditem compoundItem);

        /// <summary>
        /// Looks up a compound document by name alone.
        /// </summary>
        AggregateDataObject GetCompositeDocument(string name);
    }
}

/*
 * Composite document storage: find a composite by path and file name within a scope, by ID or by
 * name, walk children and parents, check a link between two documents, and manage markups,
 * compound items and original file names.
 */
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Data
{
    public interface ICompositeDocumentDataAccess
    {
        AggregateDataObject GetCompositeDocument(string strippedpath, string filename, long scopeid);

        AggregateDataObject GetCompositeDocument(long id);

        IEnumerable<AggregateDataObject> GetChildren(long parentID);

        IEnumerable<AggregateDataObject> DirectParents(long id);

        ElementList ParentHierarchy(long id);

        /// <summary>
        /// Takes the two document IDs of a link and returns a bool from the duplicate and cycle
        /// check.
        /// </summary>
        bool DuplicateAndCyclicalReferenceCheck(long docAid, long docBid);

        IEnumerable<AggregateDataObject> GetMarkups(long ID);

        markupitem NewMarkupCheck(long docID, long pageID, long layerID);

        /// <summary>
        /// This overload adds revision and user IDs to the document, page and layer IDs.
        /// </summary>
        markupitem NewMarkupCheck(long docId, long pageID, long layerID, long revisionID, long userID);

        void DeleteMarkup(markupitem mi);

        bool Insert(originalfilename originalFileName);

        bool Insert(compounditem compoundItem);

        long Update(markupitem markupItem);

        bool Insert(markupitem markupItem);

        bool Delete(compounditem compoundItem);

        AggregateDataObject GetCompositeDocument(string name);
    }
}

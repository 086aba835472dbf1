using Schema = FenteLor;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// The session-only overload gives every adapter a new, unshared CompositeDocumentCache.
    /// </summary>
    public class CompositeDocumentDataAccessAdapterFactory : ICompositeDocumentDataAccessFactory
    {
        public ICompositeDocumentDataAccess Create(Session session)
        {
            return Create(session, CompositeDocumentContext.Create(session.DataSourceName), new CompositeDocumentCache());
        }

        public ICompositeDocumentDataAccess Create(Session session, ICompositeDocumentContext context, CompositeDocumentCache compositeDocumentCache)
        {
            return new CompositeDocumentDataAccessAdapter(session, context, compositeDocumentCache);
        }
    }

    /// <summary>
    /// Returns raw aggregate rows for composite documents and markups; only the parent hierarchy
    /// methods build CompositeDocument objects.
    /// </summary>
    public class CompositeDocumentDataAccessAdapter: ICompositeDocumentDataAccess
    {
        private string _dataSourceName;
        private Session _session;
        private ICompositeDocumentContext _context;
        private CompositeDocumentCache _compositeDocumentCache;

        internal CompositeDocumentDataAccessAdapter(Session session, ICompositeDocumentContext context, CompositeDocumentCache compositeDocumentCache)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
            _compositeDocumentCache = compositeDocumentCache;
        }

        public AggregateDataObject GetCompositeDocument(string strippedpath, string filename, long scopeid)
        {
            return _context.GetCompositeDocument(strippedpath, filename, scopeid);
        }

        public AggregateDataObject GetCompositeDocument(long id)
        {
            return _context.GetCompositeDocument(id);
        }

        public IEnumerable<AggregateDataObject> GetChildren(long parentID)
        {
            return _context.GetChildren(parentID);

        }

        public IEnumerable<AggregateDataObject> DirectParents(long id)
        {
            return _context.GetDirectParents(id);
        }
        
        public Meldanix.Types.ElementList ParentHierarchy(long id)
        {
            // Delegates to the cache with isChild false; the cache is virtual, so a substitute can
            // change how the hierarchy is built.
            return _compositeDocumentCache.GetElementList(_session, id, false, this);
        }

        /// <summary>
        /// Depth-first walk that appends every ancestor to ParentStructure; a document reached by
        /// two paths is added once per path, and a cycle in the parent rows would recurse without
        /// end.
        /// </summary>
        public void RecursiveParentHierarchy(long ParentId, Meldanix.Types.ElementList ParentStructure)
        {
            foreach (var row in DirectParents(ParentId))
            {
                // Ancestors are always built with isChild false here, even when the first level in
                // the cache used true.
                var parent = new CompositeDocument(_session, row, false);
                Meldanix.Types.Element xmlparent = new Meldanix.Types.Element("Parent");
                xmlparent.SetProperty("DocumentId", parent.ID);
                xmlparent.SetProperty("ChildDocumentId", ParentId);
                xmlparent.SetProperty("DocumentFileName", parent.FileName);
                xmlparent.SetProperty("DocumentName", parent.Document.Name);
                ParentStructure.Add(xmlparent);
                // Recurses after adding the parent, so each parent appears before its own
                // ancestors.
                RecursiveParentHierarchy(parent.ID, ParentStructure);
            }
        }

        public bool DuplicateAndCyclicalReferenceCheck(long docAid, long docBid)
        {
            // Returns true when the context finds no row, which the caller reads as no duplicate
            // or cyclic reference between the two documents.
            return _context.DuplicateAndCyclicalReferenceCheck(docAid, docBid) == null;
        }

        public IEnumerable<AggregateDataObject> GetMarkups(long ID)
        {
            return _context.GetMarkups(ID);
        }

        public Schema.markupitem NewMarkupCheck(long docID, long pageID, long layerID)
        {
            return _context.NewMarkupCheck(docID, pageID, layerID);
        }

        public Schema.markupitem NewMarkupCheck(long docId, long pageID, long layerID, long revisionID, long userID)
        {
            // Null when the context finds no aggregate; otherwise only the markupitem object is
            // taken from it.
            var aggregate = _context.NewMarkupCheck(docId, pageID, layerID, revisionID, userID);
            Schema.markupitem markup = null;
            if (aggregate != null)
            {
                markup = aggregate.GetDataObject<Schema.markupitem>();
            }

            return markup;
        }

        public void DeleteMarkup(Schema.markupitem mi)
        {
            // The delete runs inside a transaction scope from the context; disposing the scope
            // ends it without any explicit commit in this method.
            using (_context.BeginTransaction())
            {
                // Delete the markup and compound items
                _context.DeleteMarkup(mi);
            }
        }

        /// <summary>
        ///     Inserts a new item into the [OriginalFileName] Table.
        /// </summary>
        /// <returns>
        ///     Returns <c>true</c> if the operation if successful; otherwise <c>false</c>.
        /// </returns>
        /// <remarks>
        ///     This method is automatically generated by the Training API Generator and
        ///     the contents of this method should not be manually edited.
        /// </remarks>
        public bool Insert(Schema.originalfilename originalFileName)
        {
            return _context.InsertOriginalFileName(originalFileName);
        }

        /// <summary>
        ///     Inserts a new item into the [CompoundItem] Table.
        /// </summary>
        /// <returns>
        ///     Returns <c>true</c> if the operation if successful; otherwise <c>false</c>.
        /// </returns>
        /// <remarks>
        ///     This method is automatically generated by the Training API Generator and
        ///     the contents of this method should not be manually edited.
        /// </remarks>
        public bool Insert(Schema.compounditem compoundItem)
        {
            return _context.InsertCompoundItem(compoundItem);
        }

        /// <summary>
        ///     Updates an existing markupitem item. 
        /// </summary>
        /// <returns>
        ///     Returns the amount of rows affected by the update.
        /// </returns>
        /// <remarks>
        ///     This method is automatically generated by the Training API Generator and 
        ///     the contents of this method should not be manually edited.
        /// </remarks>
        public long Update(Schema.markupitem markupItem)
        {
            return _context.UpdateMarkupItem(markupItem);
        }

        /// <summary>
        ///     Inserts a new item into the [MarkupItem] Table.
        /// </summary>
        /// <returns>
        ///     Returns <c>true</c> if the operation if successful; otherwise <c>false</c>.
        /// </returns>
        /// <remarks>
        ///     This method is automatically generated by the Training API Generator and
        ///     the contents of this method should not be manually edited.
        /// </remarks>
        public bool Insert(Schema.markupitem markupItem)
        {
            return _context.InsertMarkupItem(markupItem);
        }

        /// <summary>
        ///     Deletes an existing item from the [CompoundItem] Table.
        /// </summary>
        /// <returns>
        ///     Returns <c>true</c> if the operation if successful; otherwise <c>false</c>.
        /// </returns>
        /// <remarks>
        ///     This method is automatically generated by the Training API Generator and 
        ///     the contents of this method should not be manually edited.
        /// </remarks>
        public bool Delete(Schema.compounditem compoundItem)
        {
            // Any positive affected-row count counts as deleted; zero returns false.
            return _context.DeleteCompoundItem(compoundItem) > 0;
        }

        public AggregateDataObject GetCompositeDocument(string name)
        {
            return _context.GetCompositeDocument(name);
        }
    }

    /// <summary>
    /// Builds the parent list fresh on every call; nothing is stored between calls in the shown
    /// code.
    /// </summary>
    public class CompositeDocumentCache
    {
        public virtual Meldanix.Types.ElementList GetElementList(Session session, long id, bool isChild, CompositeDocumentDataAccessAdapter adapter)
        {
            // The root element is named ParentStructure; each entry is a Parent element with
            // DocumentId, ChildDocumentId, DocumentFileName and DocumentName.
            Meldanix.Types.ElementList ParentStructure = new Meldanix.Types.ElementList("ParentStructure");

            foreach (var row in adapter.DirectParents(id))
            {
                var parent = new CompositeDocument(session, row, isChild);
                Meldanix.Types.Element xmlparent = new Meldanix.Types.Element("Parent");
                xmlparent.SetProperty("DocumentId", parent.ID);
                // ChildDocumentId is the document whose parents are being listed, so each entry
                // links a parent to the child it was found from.
                xmlparent.SetProperty("ChildDocumentId", id);
                xmlparent.SetProperty("DocumentFileName", parent.FileName);
                xmlparent.SetProperty("DocumentName", parent.Document.Name);
                ParentStructure.Add(xmlparent);
                // Deeper levels go through the adapter's recursive walk, which always uses isChild
                // false.
                adapter.RecursiveParentHierarchy(parent.ID, ParentStructure);
            }

            return ParentStructure;
        }
    }
}

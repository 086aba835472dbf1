using Meldanix.Core.Infrastructure;
using Meldanix.Core.Data;
using Meldanix.Data;
using System.Collections.Generic;
using System.Linq;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory class for creating a IDocumentTypeOrderDataAccess instance.
    /// </summary>
    public class DocumentTypeOrderDataAccessAdapterFactory : IDocumentTypeOrderDataAccessFactory
    {
        /// <summary>
        /// Creates new instance of DocumentTypeOrderDataAccessAdapter.
        /// </summary>
        /// <param name="context">SQL database connection.</param>
        /// <returns>A DocumentTypeOrderDataAccessAdapter.</returns>
        public IDocumentTypeOrderDataAccess Create(DatabaseContext context)
        {
            // The context is built from the connection's data source name, so the order rows are
            // read from the same database the caller passed in.
            return Create(context, DocumentTypeOrderContext.Create(context.DataSourceName));
        }

        /// <summary>
        /// Creates new instance of DocumentTypeOrderDataAccessAdapter.
        /// </summary>
        /// <param name="dbcontext">SQL database connection.</param>
        /// <param name="context">DocumentTypeOrder In-Memory database.</param>
        /// <returns>A DocumentTypeOrderDataAccessAdapter.</returns>
        public IDocumentTypeOrderDataAccess Create(DatabaseContext dbcontext, IDocumentTypeOrderContext context)
        {
            return new DocumentTypeOrderDataAccessAdapter(dbcontext, context);
        }
    }

    /// <summary>
    /// An adapter to communicate with the DatabaseContext.
    /// Contains queries against DocumentTypeOrder forms.
    /// </summary>
    public class DocumentTypeOrderDataAccessAdapter : IDocumentTypeOrderDataAccess
    {


        private DatabaseContext _context;
        private IDocumentTypeOrderContext _idoctype;


        /// <summary>
        /// Creates a DocumentTypeOrderDataAccessAdapter
        /// </summary>
        /// <param name="dbcontext">SQL database connection.</param>
        /// <param name="context">In-Memory database.</param>
        public DocumentTypeOrderDataAccessAdapter(DatabaseContext dbcontext, IDocumentTypeOrderContext context)
        {
            _idoctype = context;
            _context = dbcontext;

        }
        /// <summary>
        /// Gets a list of document types ordered for current user and specified scan queue
        /// </summary>
        public IEnumerable<long> GetDocTypeOrderForCurrentUserAndSpecifiedScanQueue(long scanQueueID, long userID)
        {
            // Only the item type numbers are returned, in the order the context gives them; the
            // sort order column itself is dropped.
            return _idoctype.GetDocTypeOrderForCurrentUserAndSpecifiedScanQueue(scanQueueID, userID).Select(dto => dto.itemtypenum);
        }
        /// <summary>
        /// Updates document type order for the current user and specified scan queue
        /// </summary>
        public void UpdateDocTypeOrderForCurrentUserAndSpecifiedScanQueue(List<long> docTypeIDs, long scanQueueID, long userID)
        {
            // Removing comes before saving, so the saved list fully replaces the old order;
            // reversing the two calls would delete the rows just written.
            RemoveAllEntriesForCurrentUserAndSpecifiedScanQueue(scanQueueID, userID);
            SaveDocTypeOrderForCurrentUserAndSpecifiedScanQueue(docTypeIDs, scanQueueID, userID);
        }
        /// <summary>
        /// Deletes all document type orders for the current user/scan queue combination.
        /// </summary>
        public void RemoveAllEntriesForCurrentUserAndSpecifiedScanQueue(long scanQueueID, long userID)
        {
            _idoctype.DeleteItemtypeOrderByUserAndScanQuery(scanQueueID, userID);
        }

        /// <summary>
        /// Save new object representing document type order of the current user and the specific scan queue
        /// </summary>
        public void SaveDocTypeOrderForCurrentUserAndSpecifiedScanQueue(List<long> docTypeIDs, long scanQueueID, long userID)
        {
            // Sort order starts at 1 and follows list position, so for ids [40, 12, 7] the stored
            // orders are 1, 2 and 3. Duplicate ids are saved as separate rows with different
            // orders, and an empty list saves nothing.
            long i = 1;

            foreach (var doctypeID in docTypeIDs)
            {
                var udo = new itemtypeorderxuserxsq()
                {
                    itemtypenum = doctypeID,
                    scanqueuenum = scanQueueID,
                    usernum = userID,
                    sortorder = i++
                };

                _idoctype.SaveItemTypeOrderxUserxsq(udo);
            }
        }
    }
}

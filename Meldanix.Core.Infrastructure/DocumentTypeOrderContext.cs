using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Implements the IDocumentTypeOrderContext interface providing methods to ItemTypeOrderXUserXSQ
    /// database table.
    /// </summary>
    public class DocumentTypeOrderContext : IDocumentTypeOrderContext
    {
        // Holds the database context.
        private DatabaseContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentTypeOrderContext"/> class.
        /// </summary>
        /// <param name="context">The data source</param>
        internal DocumentTypeOrderContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Factory method for creating a context.
        /// </summary>
        /// <param name="dataSourceName">
        /// The name of the data source name. Null denotes default data source.
        /// </param>
        /// <returns>A new Document Type Order context</returns>
        public static IDocumentTypeOrderContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Sets up a context around a database context.
        /// </summary>
        /// <param name="context">The database context.</param>
        /// <returns>A new Document Type Order context that wraps the database context.</returns>
        public static IDocumentTypeOrderContext Create(DatabaseContext context)
        {
            return new DocumentTypeOrderContext(context);
        }

        /// <summary>
        /// Lazily loads the results of a select query using a data reader.
        /// </summary>
        /// <param name="scanQueueID">The Id of the Scan queues.</param>
        /// <param name="userID">The Id of Users.</param>
        /// <returns>Lazily loaded results of the query</returns>
        public IEnumerable<itemtypeorderxuserxsq> GetDocTypeOrderForCurrentUserAndSpecifiedScanQueue(long scanQueueID, long userID)
        {
            // Rows come back sorted by sort order, ascending, and only the item type and sort
            // order columns are filled. Scan queue is bound before user, matching the query.
            return _context.Execute(_getDocTypeOrderForCurrentUserAndSpecifiedScanQueue, scanQueueID, userID).Select(x => x.GetDataObject<itemtypeorderxuserxsq>());
        }

        /// <summary>
        /// Deletes rows from the ItemTypeOrderXUserXSQ table based on the provided
        /// userID and scanQueueID
        /// </summary>
        /// <param name="userID">The Id of users</param>
        /// <param name="scanQueueID">The Id of scan queues</param>
        /// <returns>Count Of rows that are deleted.</returns>
        public long DeleteItemtypeOrderByUserAndScanQuery(long scanQueueID, long userID)
        {
            // Clears the whole saved order for this user and scan queue, typically before the new
            // order is written row by row with SaveItemTypeOrderxUserxsq. The count is zero when
            // nothing was stored.
            return _context.Execute(_deleteItemtypeOrderByUserAndScanQuery, scanQueueID, userID);
        }

        /// <summary>
        /// This methods inserts itemtypeorderxuserxsq to database table.
        /// </summary>
        /// <param name="itoxuserxsq">An object type of itemtypeorderxuserxsq data object.</param>
        /// <returns>A succesful boolean value to see if it succesfully inserted an object into itemtypeorderxuserxsq table.</returns>
        public bool SaveItemTypeOrderxUserxsq(itemtypeorderxuserxsq itoxuserxsq)
        {
            // Each call adds one row. Saving an order without deleting the old one first leaves
            // duplicate entries for the same pair.
            return _context.Insert(itoxuserxsq);
        }

        /// <summary>
        /// Placeholders bind in the order scan queue, then user. Both callers pass their arguments
        /// the same way.
        /// </summary>
        private static readonly IQuery
            _getDocTypeOrderForCurrentUserAndSpecifiedScanQueue =
            Select.Columns(itemtypeorderxuserxsq.Columns.ITEMTYPENUM, itemtypeorderxuserxsq.Columns.SORTORDER)
                  .From<itemtypeorderxuserxsq>()
                  .Where.Column(itemtypeorderxuserxsq.Columns.SCANQUEUENUM).Equals.Value
                  .And.Column(itemtypeorderxuserxsq.Columns.USERNUM).Equals.Value
                  .OrderAscendingBy.Column(itemtypeorderxuserxsq.Columns.SORTORDER)
                  .EndQuery;
        private static IModifierQuery
            _deleteItemtypeOrderByUserAndScanQuery =
            Delete<itemtypeorderxuserxsq>.Where.Column(itemtypeorderxuserxsq.Columns.SCANQUEUENUM).Equals.Value
                 .And.Column(itemtypeorderxuserxsq.Columns.USERNUM).Equals.Value.EndQuery;
    }
}

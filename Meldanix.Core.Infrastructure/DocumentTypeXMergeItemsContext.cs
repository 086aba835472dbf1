using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Implements the IDocumentTypeXMergeItemsContext interface providing methods to doctypexmerge
    /// database table.
    /// </summary>
    public class DocumentTypeXMergeItemsContext : IDocumentTypeXMergeItemsContext
    {
        // Holds the database context.
        private DatabaseContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentTypeXMergeItemsContext"/> class.
        /// </summary>
        /// <param name="context">The data source</param>
        internal DocumentTypeXMergeItemsContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Factory method for creating a context.
        /// </summary>
        /// <param name="dataSourceName">
        /// The name of the data source name. Null denotes default data source.
        /// </param>
        /// <returns>A new Document Type Merge Items context</returns>
        public static IDocumentTypeXMergeItemsContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Sets up a context around a database context.
        /// </summary>
        /// <param name="context">The database context.</param>
        /// <returns>A new Document Type Merge Items context that wraps the database context.</returns>
        public static IDocumentTypeXMergeItemsContext Create(DatabaseContext context)
        {
            return new DocumentTypeXMergeItemsContext(context);
        }
        /// <summary>
        /// Lazily loads the results of a select query that returns all document types that are to be merged.
        /// </summary>
        /// <returns>an enumeration of document types to be merged</returns>
        public IEnumerable<doctypexmerge> GetAllDocumentTypeXMergeItems()
        {
            // There is no filter, so every row of the table is returned; the sequence is read only
            // when enumerated.
            return _context.Execute(_getDocTypeXMerge).Select(x => x.GetDataObject<doctypexmerge>());
        }

        /// <summary>
        /// No ordering clause, so the order of the rows is up to the database.
        /// </summary>
        private static IQuery _getDocTypeXMerge = Select.From<doctypexmerge>().EndQuery;

        
    }
}

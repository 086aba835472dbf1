using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory class for creating a DocumentTypeXMergeItemsDataAccess instance.
    /// </summary>
    public class DocumentTypeXMergeItemsDataAccessAdapterFactory : IDocumentTypeXMergeItemsDataAccessFactory
    {
        /// <summary>
        /// Create method for creating an instance of DocumentTypeXMergeItemsDataAccess.
        /// </summary>
        /// <param name="dataSourceName">DataSource</param>
        /// <returns>An instance of DocumentTypeXMergeItemsDataAccess</returns>
        public IDocumentTypeXMergeItemsDataAccess Create(string dataSourceName)
        {
            // The context and the adapter share one data source name, so converted merge items are
            // tied to the database that was queried.
            return Create(dataSourceName, DocumentTypeXMergeItemsContext.Create(dataSourceName));
        }

        /// <summary>
        /// Create method for creating an instance of DocumentTypeXMergeItemsDataAccess.
        /// </summary>
        /// <param name="dataSourceName">DataSource</param>
        /// <param name="context">The IDocumentTypeXMergeItemsContext instance to used by the DocumentTypeXMergeItemsDataAccessAdapter.</param>
        /// <returns>An instance of DocumentTypeXMergeItemsDataAccess</returns>
        public IDocumentTypeXMergeItemsDataAccess Create(string dataSourceName, IDocumentTypeXMergeItemsContext context)
        {
            return new DocumentTypeXMergeItemsDataAccessAdapter(dataSourceName, context);
        }
    }

    /// <summary>
    /// Contains queries against merge Item Type DataObject.
    /// </summary>
    internal class DocumentTypeXMergeItemsDataAccessAdapter : IDocumentTypeXMergeItemsDataAccess
    {
        private string _dataSourceName;
        private IDocumentTypeXMergeItemsContext _context;


        /// <summary>
        /// Creates a new instance of DocumentTypeXMergeItemsDataAccess.
        /// </summary>
        /// <param name="dataSourceName">DataSource</param>
        /// <param name="context">The IDocumentTypeXMergeItemsContext instance to used by the DocumentTypeXMergeItemsDataAccessAdapter.</param>
        internal DocumentTypeXMergeItemsDataAccessAdapter(string dataSourceName, IDocumentTypeXMergeItemsContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;

        }

        /// <summary>
        /// Gets a list of all DocumentTypeXMergeItems paired on the result.
        /// </summary>
        /// <returns>List of merge Item Types.</returns>
        public DocumentTypeXMergeItemList GetDocumentTypeXMergeItems()
        {
            // Every document type to merge item pairing is returned at once, with no filter.
            return _context.GetAllDocumentTypeXMergeItems().ConvertTo<doctypexmerge, DocumentTypeXMergeItemList>(_dataSourceName);
        }
    }
}

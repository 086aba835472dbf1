using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Default factory used when nothing has been registered in
	/// DocumentTypeXMergeItemsDataAccessRegistry.
	/// </summary>
	internal class DocumentTypeXMergeItemsDataAccessFactory : IDocumentTypeXMergeItemsDataAccessFactory
	{
		/// <summary>
		/// Creates an instance of <see cref="IDocumentTypeXMergeItemsDataAccess"/> with
		/// the interface used to interact with document type XREF and merge items.
		/// </summary>
		/// <param name="dataSourceName"> The data source name used to create a DatabaseSettings instance. </param>
		/// <returns> Returns the created instance. </returns>
		public IDocumentTypeXMergeItemsDataAccess Create( string dataSourceName )
		{
			// Each call builds a new data access object bound to the named data source.
			return new DocumentTypeXMergeItemsDataAccess( dataSourceName );
		}
	}

	/// <summary>
	/// The DataAccess class used to interact with document type XREF and merge items.
	/// </summary>
	internal class DocumentTypeXMergeItemsDataAccess : DataAccessBase, IDocumentTypeXMergeItemsDataAccess
	{
		public DocumentTypeXMergeItemsDataAccess( string datasourceName )
			: base( datasourceName )
		{
		}

		/// <summary>
		/// Gets all of the document type to merge items mapping.
		/// </summary>
		/// <returns> Returns all of the document type to merge items mapping. </returns>
		public DocumentTypeXMergeItemList GetDocumentTypeXMergeItems( )
		{
			// Takes no filter or ordering, so every mapping row is returned in whatever order the
			// data operation yields.
			DataOperation operationObject = NewDataOperation( );
			return operationObject.SelectList<DocumentTypeXMergeItemList>( );
		}
	}
}

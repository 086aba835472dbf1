using System;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Registry for singleton instance of the document type XREF and merge items data access factory for dependency injection containers.
	/// </summary>
	public class DocumentTypeXMergeItemsDataAccessRegistry
	{
		/// <summary>
		/// This field is public, so outside code can replace or read the Lazy directly instead of
		/// going through Instance.
		/// </summary>
		public static Lazy<DocumentTypeXMergeItemsDataAccessRegistry> _instance
			= new Lazy<DocumentTypeXMergeItemsDataAccessRegistry>( () => new DocumentTypeXMergeItemsDataAccessRegistry( ) );

		/// <summary>
		/// The singleton instance of the DocumentTypeXMergeItemsDataAccessRegistry.
		/// </summary>
		public static DocumentTypeXMergeItemsDataAccessRegistry Instance
		{
			get
			{
				return _instance.Value;
			}
		}

		/// <summary>
		/// Constructor for the DocumentTypeXMergeItemsDataAccessRegistry.
		/// </summary>
		private DocumentTypeXMergeItemsDataAccessRegistry( )
		{ }

		/// <summary>
		/// Initializes the registry with a DocumentTypeXMergeItemsDataAccessFactory.
		/// </summary>
		/// <param name="factory"> The DocumentTypeXMergeItemsDataAccessFactory. </param>
		public void InitializeFactory( IDocumentTypeXMergeItemsDataAccessFactory factory )
		{
			// There is no locking here, so a registration made while other threads call GetService
			// may not be seen by them right away.
			_factory = factory;
		}

		/// <summary>
		/// Gets the service locator.
		/// </summary>
		/// <returns> Returns the service locator. </returns>
		internal IDocumentTypeXMergeItemsDataAccessFactory GetService( )
		{
			// With no factory registered this returns a new default factory on every call. Passing
			// null to InitializeFactory restores this default.
			return _factory ?? new DocumentTypeXMergeItemsDataAccessFactory( );
		}

		private IDocumentTypeXMergeItemsDataAccessFactory _factory;
	}
}

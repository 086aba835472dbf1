namespace Meldanix.Core.Data
{
	/// <summary>
	/// Registry for singleton instance of the document type order data access factory for dependency injection containers.
	/// </summary>
	public class DocumentTypeOrderDataAccessRegistry
	{
		/// <summary>
		/// Lazy defers building the registry until first use of Instance and, in its default mode,
		/// builds it only once even when threads race.
		/// </summary>
		private static System.Lazy<DocumentTypeOrderDataAccessRegistry>
			_instance = new System.Lazy<DocumentTypeOrderDataAccessRegistry>( () => new DocumentTypeOrderDataAccessRegistry( ) );

		/// <summary>
		/// The singleton instance of the DocumentTypeOrderDataAccessRegistry.
		/// </summary>
		public static DocumentTypeOrderDataAccessRegistry Instance
		{
			get { return _instance.Value; }
		}

		/// <summary>
		/// Constructor for the DocumentTypeOrderDataAccessRegistry.
		/// </summary>
		private DocumentTypeOrderDataAccessRegistry( ) { }

		/// <summary>
		/// Initializes the registry with a DocumentTypeOrderDataAccessFactory.
		/// </summary>
		/// <param name="factory"> The DocumentTypeOrderDataAccessFactory. </param>
		public void InitializeFactory( IDocumentTypeOrderDataAccessFactory factory )
		{
			// Passing null clears any earlier registration and restores the default factory.
			_factory = factory;
		}

		/// <summary>
		/// Gets the service locator.
		/// </summary>
		/// <returns> Returns the service locator. </returns>
		public IDocumentTypeOrderDataAccessFactory GetService( )
		{
			// With no factory registered this returns a new default factory on every call, so
			// callers never get null and never share a default instance.
			return _factory ?? new DocumentTypeOrderDataAccessFactory( );
		}

		private IDocumentTypeOrderDataAccessFactory _factory;
	}
}

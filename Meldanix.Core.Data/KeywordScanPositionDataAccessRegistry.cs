using System;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Singleton class responsible for providing access to the factory of data access objects (DAO) for Keyword Scanning Positions (the KeywordScanPositionDataAccess class). 
	/// If no factory has been assigned, a default KeywordScanPositionDataAccessFactory is provided instead to guarantee that a valid object is always returned.
	/// This class can be configured by the user to provide a custom DAO. Before requesting the factory with the GetService method, use the InitializeFactory method to assign 
	/// a factory that can provide a new DAO.
	/// </summary>
	public class KeywordScanPositionDataAccessRegistry
	{
		/// <summary>
		/// Lazy&lt;T&gt; builds the single instance on first access; its default mode is
		/// thread-safe, so concurrent first callers all get the same object.
		/// </summary>
		public static KeywordScanPositionDataAccessRegistry Instance
		{
			get
			{
				return _instance.Value;
			}
		}

		/// <summary>
		/// Default constructor of KeywordScanPositionDataAccessRegistry
		/// </summary>
		/// <remarks>Always use the static Instance property to access this class</remarks>
		private KeywordScanPositionDataAccessRegistry()
		{
		}

		/// <summary>
		/// Assigns the DAO factory that is returned when GetService is called.
		/// </summary>
		public void InitializeFactory(IKeywordScanPositionDataAccessFactory factory)
		{
			// Passing null puts the registry back on the default factory, because GetService falls
			// back when no factory is set.
			_factory = factory;
		}

        internal IKeywordScanPositionDataAccessFactory GetService()
        {
            // With no factory assigned, every call returns a new default factory instance rather
            // than a cached one.
            return _factory ?? new KeywordScanPositionDataAccessFactory();
        }

        /// <summary>
        /// This field is public and not readonly, so code outside the class can replace the holder
        /// and skip the singleton.
        /// </summary>
        public static Lazy<KeywordScanPositionDataAccessRegistry> _instance
			= new Lazy<KeywordScanPositionDataAccessRegistry>(() => new KeywordScanPositionDataAccessRegistry());
		private IKeywordScanPositionDataAccessFactory _factory;
	}
}

using System;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Singleton class responsible for providing access to the factory of data access objects (DAO) for Scan Format (the ScanFormatDataAccess class). 
	/// If no factory has been assigned, a default ScanFormatDataAccessFactory is provided instead to guarantee that a valid object is always returned.
	/// This class can be configured by the user to provide a custom DAO. Before requesting the factory with the GetService method, use the InitializeFactory method to assign 
	/// a factory that can provide a new DAO.
	/// </summary>
    public class ScanFormatDataAccessRegistry
    {
        /// <summary>
        /// Lazy&lt;T&gt; builds the single instance on first access; its default mode is
        /// thread-safe, so concurrent first callers share it.
        /// </summary>
        public static ScanFormatDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Default constructor of ScanFormatDataAccessRegistry
        /// </summary>
        /// <remarks>Always use the static Instance property to access this class</remarks>
        private ScanFormatDataAccessRegistry()
        {
        }

		/// <summary>
		/// Assigns the DAO factory that is returned when GetService is called.
		/// </summary>
		public void InitializeFactory(IScanFormatDataAccessFactory factory)
        {
            // Passing null puts the registry back on the default factory.
            _factory = factory;
        }

        internal IScanFormatDataAccessFactory GetService()
        {
            // With no factory assigned, every call returns a new default factory instance.
            return _factory ?? new ScanFormatDataAccessFactory();
        }

        private static Lazy<ScanFormatDataAccessRegistry> _instance 
            = new Lazy<ScanFormatDataAccessRegistry>(() => new ScanFormatDataAccessRegistry());
        private IScanFormatDataAccessFactory _factory;
    }
}

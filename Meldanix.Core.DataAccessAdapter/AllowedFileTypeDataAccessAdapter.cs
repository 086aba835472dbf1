namespace Meldanix.Core.DataAccessAdapter
{
    using Meldanix.Core.Data;
    using Meldanix.Core.Infrastructure;
    using Meldanix.Data.Legacy;
    using FenteLor;

    /// <summary>
    ///  Factory to return concrete instances of IAllowedFileTypeDataAccess
    /// </summary>
    public class AllowedFileTypeDataAccessAdapterFactory : Meldanix.Core.Data.IAllowedFileTypeDataAccessFactory
    {
        /// <summary>
        /// Creates an IAllowedFileTypeDataAccess instance using the instance of session provided
        /// </summary>
        /// <param name="session">The session instance</param>
        /// <returns>An IAllowedFileTypeDataAccess instance</returns>
        public IAllowedFileTypeDataAccess Create(Session session)
        {
            // The session's data source name selects the database the context talks to.
            return Create(session, AllowedFileTypeContext.Create(session.DataSourceName));
        }

        /// <summary>
        /// TDD entry point for creation of an IAllowedFileTypeDataAccess instance
        /// </summary>
        /// <param name="session">The session to use for these operation</param>
        /// <param name="context">The tdd context</param>
        /// <returns>An IAllowedFileTypeDataAccess instance</returns>
        public IAllowedFileTypeDataAccess Create(Session session, IAllowedFileTypeContext context)
        {
            return new AllowedFileTypeDataAccessAdapter(session, context);
        }

        /// <summary>
        /// Creates a IAllowedFileTypeDataAccess instance using the provided data source name
        /// </summary>
        /// <param name="dataSourceName">Name of the data source</param>
        /// <returns>An IAllowedFileTypeDataAccess instance</returns>
        public IAllowedFileTypeDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, AllowedFileTypeContext.Create(dataSourceName));
        }

        /// <summary>
        /// Creates a IAllowedFileTypeDataAccess instance using the provided data source name and context
        /// </summary>
        /// <param name="dataSourceName">Name of the data source</param>
        /// <param name="context">Wrapper for database calls</param>
        /// <returns>An IAllowedFileTypeDataAccess instance</returns>
        public IAllowedFileTypeDataAccess Create(string dataSourceName, IAllowedFileTypeContext context)
        {
            return new Meldanix.Core.DataAccessAdapter.AllowedFileTypeDataAccessAdapter(dataSourceName, context);
        }
    }

    /// <summary>
    /// Concrete IAllowedFileTypeDataAccess reading the item type to file type mapping.
    /// </summary>
    public class AllowedFileTypeDataAccessAdapter : Meldanix.Core.Data.IAllowedFileTypeDataAccess
    {
        string _dataSourceName;
        IAllowedFileTypeContext _context;
        Session _session;

        internal AllowedFileTypeDataAccessAdapter(Session session, IAllowedFileTypeContext context)
        {
            // Built from a session, the adapter keeps the session as well as its data source name.
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        /// <summary>
        /// This constructor leaves the session null; no member shown reads it.
        /// </summary>
        public AllowedFileTypeDataAccessAdapter(string dataSourceName, IAllowedFileTypeContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        /// <summary>
        /// Fetches all file extensions
        /// </summary>
        /// <returns>An AllowedFileTypeList, D'ooooh</returns>
        public AllowedFileTypeList GetAllowedFileTypes()
        {
            // Returns every allowed file type row converted into one list.
            return _context.GetAllowedFileTypes().ConvertTo<itemtypexfiletype, AllowedFileTypeList>(_dataSourceName);
        }
    }
}

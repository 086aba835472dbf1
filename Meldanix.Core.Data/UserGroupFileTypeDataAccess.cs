using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Provides the ability to create instances of <see cref="IUserGroupFileTypeDataAccess"/> classes.
    /// </summary>
    public class UserGroupFileTypeDataAccessRegistry
    {

        /// <summary>
        /// A globally available instance of the <see cref="UserGroupFileTypeDataAccessRegistry"/> class for convenience outside of DI Containers.
        /// </summary>
        public static UserGroupFileTypeDataAccessRegistry Instance { get { return _instance.Value; } }

        /// <summary>
        /// The static instance of the <see cref="UserGroupFileTypeDataAccessRegistry"/> class.
        /// </summary>
        private static Lazy<UserGroupFileTypeDataAccessRegistry> _instance = new Lazy<UserGroupFileTypeDataAccessRegistry>(() => new UserGroupFileTypeDataAccessRegistry());

        /// <summary>
        /// Stays null until InitializeFactory is called, and GetService handles that case by
        /// returning a default.
        /// </summary>
        IUserGroupFileTypeDataAccessFactory _factory;

        private UserGroupFileTypeDataAccessRegistry() { }

        /// <summary>
        /// Initializes the <see cref="IUserGroupFileTypeDataAccess"/> factory.
        /// </summary>
        /// <param name="factory">An instance of an <see cref="IUserGroupFileTypeDataAccessFactory"/> class to use</param>
        public void InitializeFactory(IUserGroupFileTypeDataAccessFactory factory)
        {
            // Passing null restores the default factory behaviour. The field is not synchronized.
            _factory = factory;
        }

        internal IUserGroupFileTypeDataAccessFactory GetService()
        {
            // With no factory configured, each call builds a new default factory. Nothing is
            // cached.
            return _factory ?? new UserGroupFileTypeDataAccessFactory();
        }
    }

    /// <summary>
    /// A factory class that provides the ability to create instances of <see cref="UserGroupFileTypeDataAccess"/> classes.
    /// </summary>
    internal class UserGroupFileTypeDataAccessFactory : IUserGroupFileTypeDataAccessFactory
    {
        /// <summary>
        /// A method for constructing instances of the <see cref="UserGroupFileTypeDataAccess"/> class.
        /// </summary>
        public IUserGroupFileTypeDataAccess Create(string dataSource)
        {
            return new UserGroupFileTypeDataAccess(dataSource);
        }

        /// <inheritdoc />
        public IUserGroupFileTypeDataAccess Create(Session session)
        {
            return new UserGroupFileTypeDataAccess(session);
        }
    }
    
    /// <summary>
    /// Data access methods for the user group file types
    /// </summary>
    public sealed class UserGroupFileTypeDataAccess : DataAccessBase, IUserGroupFileTypeDataAccess
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataSourceName">The name fo the datasource for the db connection</param>
        public UserGroupFileTypeDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        /// <summary>
        /// Keeps the session so OnSessionAttach can pass it on. With the data-source-only
        /// constructor, _session stays null.
        /// </summary>
        public UserGroupFileTypeDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // When built without a session, this attaches null.
            obj.SessionObject = _session;
        }

        private readonly Session _session;

        /// <summary>
        /// Gets the allowed file types by index
        /// </summary>
        /// <returns>An array of usergroup types</returns>
        public UserGroupFileTypeList GetAllowedFileTypes()
        {
            // Sorting by USERGROUPNUM keeps all of one group's rows next to each other.
            OrderClause order = new OrderClause();
            order.Add(usergroupxfiletype.Columns.USERGROUPNUM, OrderType.Ascending);
            // A null where clause selects every row for every group.
            return this.NewDataOperation().SelectList<UserGroupFileTypeList>(null, order);
        }

    }
}

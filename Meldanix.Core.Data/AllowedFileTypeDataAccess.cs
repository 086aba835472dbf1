using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Service to represent a AllowedFileType Data access Registry.
    /// </summary>
	public class AllowedFileTypeDataAccessRegistry
	{
        /// <summary>
        /// Lazy&lt;T&gt; creates the single registry instance on first access and is thread-safe by
        /// default.
        /// </summary>
        private static Lazy<AllowedFileTypeDataAccessRegistry> _instance = new Lazy<AllowedFileTypeDataAccessRegistry>(() =>
          {
              return new AllowedFileTypeDataAccessRegistry();
          });
        public static AllowedFileTypeDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }


        private IAllowedFileTypeDataAccessFactory _factory;


        private AllowedFileTypeDataAccessRegistry()
        {
            
        }

        /// <summary>
        /// Initializes the Factory.
        /// </summary>
        /// <param name="factory">The factory to use.</param>
        public void InitializeFactory(IAllowedFileTypeDataAccessFactory factory)
        {
            // Replaces the factory for all later GetService calls. Passing null restores the
            // default factory.
            _factory = factory;
        }

        internal IAllowedFileTypeDataAccessFactory GetService()
        {
            // If no factory has been set, a new default factory is created on each call rather
            // than cached.
            return _factory ?? new AllowedFileTypeDataAccessFactory();
        }
    }

    /// <summary>
    /// Creates access to allowed upload file types.
    /// </summary>
    internal class AllowedFileTypeDataAccessFactory : IAllowedFileTypeDataAccessFactory
    {
        public IAllowedFileTypeDataAccess Create(string dataSource)
        {
            return new AllowedFileTypeDataAccess(dataSource);
        }

        public IAllowedFileTypeDataAccess Create(Session session)
        {
            return new AllowedFileTypeDataAccess(session);
        }
    }

    /// <summary>
    /// Access to allowed upload file types
    /// </summary>
    /// <seealso cref="Meldanix.Data.Legacy.DataAccessBase" />
    /// <seealso cref="Meldanix.Core.Data.IAllowedFileTypeDataAccess" />
    public sealed class AllowedFileTypeDataAccess : DataAccessBase, IAllowedFileTypeDataAccess
    {
        private readonly global::Meldanix.Core.Session _session;

        /// <summary>
        /// Initializes a new instance of the <see cref="AllowedFileTypeDataAccess" /> class.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public AllowedFileTypeDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
            // With no session, OnSessionAttach assigns null as the session object.
            _session = null;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AllowedFileTypeDataAccess" /> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public AllowedFileTypeDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }
        /// <summary>
        /// Called when session attach.
        /// </summary>
        /// <param name="obj">The object.</param>
        protected internal override void OnSessionAttach(Meldanix.Data.Legacy.ISessionState obj)
        {
            // Attaches the session given at construction to the data operation's state.
            obj.SessionObject = _session;
        }

        /// <summary>
        /// Gets the allowed file TYPES.
        /// </summary>
        /// <returns>The allowed file types, ordered by item type.</returns>
        public AllowedFileTypeList GetAllowedFileTypes()
        {
            var order = new Meldanix.Data.Legacy.OrderClause();
            order.Add( itemtypexfiletype.Columns.ITEMTYPENUM, OrderType.Ascending );

            // The null filter selects every allowed file type row.
            return this.NewDataOperation().SelectList<AllowedFileTypeList>( null, order );
        }
    }
}

using System;
using System.Linq;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for the Lock management data access operations..
    /// </summary>
    public class LockManagerDataAccessRegistry
    {
        /// <summary>
        /// The lazy initialized instance of this class.
        /// </summary>
        public static Lazy<LockManagerDataAccessRegistry> _instance = new Lazy<LockManagerDataAccessRegistry>(
            () => new LockManagerDataAccessRegistry()
        );

        /// <summary>
        /// The instance of the <see cref="LockManagerDataAccessRegistry" /> class.
        /// </summary>
        public static LockManagerDataAccessRegistry Instance
        {
            // Lazy<T> with its default mode builds the registry once, thread-safe, on first
            // access; the field stays public and assignable, so code could still replace it.
            get { return _instance.Value; }
        }

        private ILockManagerDataAccessFactory _factory;

        /// <summary>
        /// Initializes a new instance of the <see cref="LockManagerDataAccessRegistry" /> class.
        /// </summary>
        private LockManagerDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the factory.
        /// </summary>
        /// <param name="factory">The factory to initialize with.</param>
        public void InitializeFactory(ILockManagerDataAccessFactory factory)
        {
            // Passing null here is allowed and makes GetService fall back to a fresh default
            // factory on every call.
            _factory = factory;
        }

        /// <summary>
        /// Gets the instance of the service.
        /// </summary>
        /// <returns>Returns the instance of the service.</returns>
        internal ILockManagerDataAccessFactory GetService()
        {
            // When no factory is set, a new default factory is made on each call rather than
            // cached, so callers never get the same factory instance twice.
            return _factory ?? new LockManagerDataAccessFactory();
        }
    }

    /// <summary>
    /// Factory for lock management data access operations.
    /// </summary>
    internal class LockManagerDataAccessFactory : ILockManagerDataAccessFactory
    {
        /// <summary>
        /// Creates the data access for the data source.
        /// </summary>
        /// <param name="dataSource">The data source to create the access for.</param>
        /// <returns>Returns the instance of the data access.</returns>
        public ILockManagerDataAccess Create(string dataSource)
        {
            return new LockManagerDataAccess(dataSource);
        }

        /// <summary>
        /// Creates the data access operations from an existing session.
        /// </summary>
        /// <param name="session">The session to create the data access from.</param>
        /// <returns>Returns the data access operations.</returns>
        public ILockManagerDataAccess Create(Session session)
        {
            return new LockManagerDataAccess(session);
        }
    }

    /// <summary>
    /// Data access operations for managing document locks.
    /// </summary>
    internal class LockManagerDataAccess : DataAccessBase, ILockManagerDataAccess
    {
        /// <summary>
        /// A single static row object is shared by every accessor and every insert; it always
        /// carries IsNew and an slock of 1.
        /// </summary>
        private static locktable _insertLockTable = new locktable
        {
            IsNew = true,
            slock = 1,
        };

        /// <summary>
        /// Sets slock to 1 only where it is already 1, so the value never changes; the affected row
        /// count tells the caller whether a lock row with slock 1 exists.
        /// </summary>
        private static IModifierQuery<locktable> _lockUpdateQuery =
            Meldanix.Data.Update<locktable>.Set.Column(locktable.Columns.SLOCK)
                .Equals.ConstantValue(1)
            .Where.Column(locktable.Columns.SLOCK).Equals.ConstantValue(1).
            EndQuery;

        /// <summary>
        /// Initializes a new instance of the <see cref="LockManagerDataAccess" /> class.
        /// </summary>
        /// <param name="datasource">The data source to initialize with.</param>
        internal LockManagerDataAccess(string datasource)
            : base(datasource)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LockManagerDataAccess" /> class.
        /// </summary>
        /// <param name="session">The session to initialize from.</param>
        internal LockManagerDataAccess(Session session)
            : this(session.DataSourceName)
        {
        }

        /// <summary>
        /// The internal method returns the concrete TransactionScope, while the explicit interface
        /// member exposes it only as ITransaction.
        /// </summary>
        internal TransactionScope BeginTransaction()
        {
            return ObtainTransactionScope();
        }

        ITransaction ILockManagerDataAccess.BeginTransaction()
        {
            return BeginTransaction();
        }

        public long ExecuteUpdateNonQuery()
        {
            // Returns the number of rows the query touched; zero means no row has slock equal to
            // 1.
            return _lockUpdateQuery.Execute(NewDataOperation());
        }

        public bool ExecuteInsertNonQuery()
        {
            // Inserts the shared static row; the result reports whether the insert succeeded.
            return NewDataOperation().Insert(_insertLockTable);
        }
    }
}

/*
 * Gives the lock manager access to the lock table through a context for each data source. The
 * factory overloads take a Session or a plain data source name and build the context from that
 * name unless one is passed; only the Session path stores the session on the adapter.
 * BeginTransaction wraps the context's database transaction in DatabaseTransactionWrapper to
 * expose it as ITransaction.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.DataAccessAdapter
{
    public class LockManagerDataAccessAdapterFactory : ILockManagerDataAccessFactory
    {
        public ILockManagerDataAccess Create(Session session)
        {
            return Create(session, LockManagerContext.Create(session.DataSourceName));
        }

        public ILockManagerDataAccess Create(Session session, ILockManagerContext context)
        {
            return new LockManagerDataAccessAdapter(session, context);
        }

        public ILockManagerDataAccess Create(string dataSource)
        {
            return Create(dataSource, LockManagerContext.Create(dataSource));
        }

        public ILockManagerDataAccess Create(string dataSource, ILockManagerContext context)
        {
            return new LockManagerDataAccessAdapter(dataSource, context);
        }
    }

    internal class LockManagerDataAccessAdapter : ILockManagerDataAccess
    {
        string _dataSourceName;
        Session _session;
        ILockManagerContext _context;

        internal LockManagerDataAccessAdapter(string dataSource, ILockManagerContext context)
        {
            _dataSourceName = dataSource;
            _context = context;
        }

        internal LockManagerDataAccessAdapter(Session session, ILockManagerContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        public ITransaction BeginTransaction()
        {
            return new DatabaseTransactionWrapper(_context.ObtainDatabaseTransaction());
        }

        /// <summary>
        /// Insert reports its result as the bool from the context, while update returns the long
        /// from UpdateLockTable.
        /// </summary>
        public bool ExecuteInsertNonQuery()
        {
            return _context.InsertLockTable();
        }

        public long ExecuteUpdateNonQuery()
        {
            return _context.UpdateLockTable();
        }
    }
}

/*
 * Wraps a DatabaseContext for work on the lock table: inserting a lock row, running an update
 * against it, and opening a transaction on the same context.
 */
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class LockManagerContext : ILockManagerContext
    {
        private DatabaseContext _context;
        /// <summary>
        /// One shared instance, marked new with slock 1, is passed to every InsertLockTable call on
        /// every context.
        /// </summary>
        private static locktable _insertLockTable = new locktable() { IsNew = true, slock = 1 };

        /// <summary>
        /// Writes 1 only to rows whose SLOCK is already 1, so column values stay the same.
        /// UpdateLockTable returns the count that Execute reports.
        /// </summary>
        private static IModifierQuery<locktable> _lockUpdateQuery =
            Update<locktable>.Set.Column(locktable.Columns.SLOCK).Equals.ConstantValue(1)
            .Where.Column(locktable.Columns.SLOCK).Equals.ConstantValue(1)
            .EndQuery;

        internal LockManagerContext(DatabaseContext context)
        {
            _context = context;
        }

        public static ILockManagerContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static ILockManagerContext Create(DatabaseContext context)
        {
            return new LockManagerContext(context);
        }

        public bool InsertLockTable()
        {
            return _context.Insert(_insertLockTable);
        }

        public long UpdateLockTable()
        {
            return _context.Execute(_lockUpdateQuery);
        }

        public DatabaseTransaction ObtainDatabaseTransaction()
        {
            return _context.BeginTransaction();
        }
    }
}

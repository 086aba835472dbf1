/*
 * Takes a database-wide lock by updating the wflocktable row inside a new transaction. The
 * transaction is handed back as an IDisposable for the caller to end.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class SystemLockDataAccess : ISystemLockDataAccess
    {
        private readonly string _dataSourceName;

        public SystemLockDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public IDisposable Lock()
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var transaction = databaseContext.BeginTransaction();

            // An update that touches fewer than one row means the lock row is missing, so it is
            // inserted with slock 1 first. The update then runs again so the row is written inside
            // the open transaction.
            if (databaseContext.Execute(_lockUpdateQuery) < 1)
            {
                databaseContext.Insert(_insertLockTable, false);
            }

            databaseContext.Execute(_lockUpdateQuery);

            return transaction;
        }

        static SystemLockDataAccess()
        {
            _insertLockTable = new wflocktable {
                                                   IsNew = true,
                                                   slock = 1
                                               };

            // The update sets slock to the value it already has; what matters is that it writes
            // the row inside the transaction, not any change of value.
            _lockUpdateQuery =
                Update<wflocktable>.Set.Column(wflocktable.Columns.SLOCK).Equals.ConstantValue(1)
                                   .Where.Column(wflocktable.Columns.SLOCK).Equals.ConstantValue(1)
                                   .EndQuery;
        }

        private static readonly wflocktable _insertLockTable;
        private static readonly IModifierQuery _lockUpdateQuery;
    }
}

/*
 * Deletes a system event by id through the inherited DeleteSystemEvent, either on its own fresh
 * DatabaseContext or inside a transaction the caller already holds.
 */
using System.Data.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class SystemEventDataAccess : DataAccessBase, ISystemEventDataAccess
    {
        private readonly string _dataSourceName;

        public SystemEventDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public void Delete(long id)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            DeleteSystemEvent(databaseContext, id);
        }

        /// <summary>
        /// UseTransaction runs before the delete so the deletion commits or rolls back together
        /// with the caller's other work in that transaction.
        /// </summary>
        public void Delete(DbTransaction transaction, long id)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            databaseContext.UseTransaction(transaction);
            DeleteSystemEvent(databaseContext, id);
        }
    }
}

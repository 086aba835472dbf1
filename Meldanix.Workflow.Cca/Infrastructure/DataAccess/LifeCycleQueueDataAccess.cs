/*
 * Deletes a queue through the inherited DeleteQueue helper, either in a fresh context or inside a
 * caller's transaction, always passing the user id fixed at construction.
 */
using Meldanix.Data;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class LifeCycleQueueDataAccess : DataAccessBase, ILifeCycleQueueDataAccess
    {
        private readonly string _dataSourceName;
        /// <summary>
        /// Captured once, so every delete made through this instance is done on behalf of the same
        /// user.
        /// </summary>
        private readonly long _userId;

        public LifeCycleQueueDataAccess(string dataSourceName, long userId)
        {
            _dataSourceName = dataSourceName;
            _userId = userId;
        }

        public DeleteQueueDataAccesResult Delete(long id)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);

            return this.DeleteQueue(ctx, id, _userId);
        }

        public DeleteQueueDataAccesResult Delete(System.Data.Common.DbTransaction transaction, long id)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);
            // Binding to the caller's transaction lets the queue deletion commit or roll back with
            // the caller's other work.
            ctx.UseTransaction(transaction);

            return this.DeleteQueue(ctx, id, _userId);
        }
    }
}

/*
 * Deletes an API task by id through the DeleteApiTask helper, either on its own DatabaseContext or
 * within a transaction the caller supplies.
 */
using Meldanix.Data;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class ApiTaskDataAccess : DataAccessBase, IApiTaskDataAccess
    {
        private readonly string _dataSourceName;

        public ApiTaskDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public void Delete(long id)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            DeleteApiTask(dbContext, id);
        }

        public void Delete(System.Data.Common.DbTransaction transaction, long id)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            // The transaction is attached before DeleteApiTask, so the delete runs on the caller's
            // transaction.
            dbContext.UseTransaction(transaction);
            DeleteApiTask(dbContext, id);
        }
    }
}

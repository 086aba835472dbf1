/*
 * Deletes a life cycle queue, with or without the caller's transaction, and turns an unsuccessful
 * delete into a QueueInUseException built by one shared helper.
 */
using Meldanix.Workflow.Cca.Api;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca
{
    internal class LifeCycleQueue
    {
        public static void Delete(
            ILifeCycleQueueDataAccess dataAccess,
            long id)
        {
            var results = dataAccess.Delete(id);
            if (!results.Success)
            {
                throw CreateInUseException(id, results);
            }
        }

        public static void Delete(
            ILifeCycleQueueDataAccess dataAccess,
            System.Data.Common.DbTransaction transaction,
            long id)
        {
            var results = dataAccess.Delete(transaction, id);
            if (!results.Success)
            {
                throw CreateInUseException(id, results);
            }
        }

        /// <summary>
        /// The exception carries the id plus the two facts reported by the result: whether the
        /// queue still holds work items, and whether it is the final queue of in-progress child
        /// work items. Callers can therefore tell the two cases apart.
        /// </summary>
        private static QueueInUseException CreateInUseException(
            long id,
            DeleteQueueDataAccesResult results)
        {
            return new QueueInUseException(id)
            {
                ContainsWorkItems = results.QueueContainsWorkItems,
                IsFinalQueueOfInProgressChildWorkItems = results.IsFinalQueueOfInProgressChildWorkItems
            };
        }
    }
}

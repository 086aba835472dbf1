/*
 * Deletes a queue by ID, optionally in the caller's transaction, returning a result.
 */
using System.Data.Common;

namespace Meldanix.Workflow.Cca.Data
{
  internal interface ILifeCycleQueueDataAccess
  {
    DeleteQueueDataAccesResult Delete(long id);

    DeleteQueueDataAccesResult Delete(DbTransaction transaction, long id);
  }
}

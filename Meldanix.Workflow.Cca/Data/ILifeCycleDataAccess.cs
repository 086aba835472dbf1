/*
 * Deletes a life cycle by ID, optionally in the caller's transaction; needs the scheduler
 * administration and a user ID, and returns a result.
 */
using Meldanix.Workflow.Cca.ExternalDependencies;
using System.Data.Common;

namespace Meldanix.Workflow.Cca.Data
{
  internal interface ILifeCycleDataAccess
  {
    DeleteLifeCycleDataAccesResult Delete(IUnitySchedulerAdministration schedulerAdmin, long id, long userId);

    DeleteLifeCycleDataAccesResult Delete(DbTransaction transaction, IUnitySchedulerAdministration schedulerAdmin, long id, long userId);
  }
}

/*
 * Removes every scheduler task that uses a given workflow timer, through the scheduler admin API
 * for the held session.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Cca.ExternalDependencies;
using Meldanix.Core;
using ScheduleModel = Meldanix.Core.Scheduler;

namespace Meldanix.Workflow.Cca.Infrastructure.OnBase
{
    internal class UnitySchedulerAdministration : IUnitySchedulerAdministration
    {
        private readonly Session _session;

        public UnitySchedulerAdministration(Session session)
        {
            _session = session;
        }

        public void DeleteSchedulerTasksForTimer(DatabaseContext ctx, long timerId)
        {
            var adminApi = new ScheduleModel.AdminAPI(_session);
            // The deletion runs on the caller's DatabaseContext rather than on a new one.
            adminApi.DeleteAllTasksUsingWorkflowTimer(timerId, ctx);
        }
    }
}

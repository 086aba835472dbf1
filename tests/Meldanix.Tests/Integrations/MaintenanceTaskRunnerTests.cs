using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core.Scheduler.Meta;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// The scheduler finds a stored task's runner by its task type: the message broker's
    /// maintenance tasks (stored by MessageBrokerRegistrar, which RegistrationManager's
    /// IntegrationServicesRegistrar starts) and SAP's BIC log purges.
    /// </summary>
    public class MaintenanceTaskRunnerTests
    {
        [Fact]
        public void TheMessageBrokerAndBicPurgeTasksAreRunByTheirOwnParts()
        {
            // The task types MessageBrokerRegistrar.createMessageBrokerTasks stores.
            Assert.IsType<Meldanix.Integrations.MessageBroker.Scheduler.MaintenanceTaskMetaSendQueueMonitor>(
                SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(SchedulerTaskType.MessageBrokerSendQueueMonitor));
            Assert.IsType<Meldanix.Integrations.MessageBroker.Scheduler.MaintenanceTaskMetaArchiver>(
                SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(SchedulerTaskType.MessageBrokerArchiveMessages));
            Assert.IsType<Meldanix.Integrations.MessageBroker.Scheduler.MaintenanceTaskMetaCleaner>(
                SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(SchedulerTaskType.MessageBrokerCleanup));

            Assert.IsType<Meldanix.SAPIntegration.Common.Scheduler.MaintenanceTaskMetaLogPurge>(
                SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(SchedulerTaskType.SAPIntegrationLogPurge));
            Assert.IsType<Meldanix.SAPIntegration.Common.Scheduler.MaintenanceTaskMetaTransactionLogPurge>(
                SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(SchedulerTaskType.SAPIntegrationTransactionLogPurge));
        }
    }
}

/*
 * Checks that the scheduler resolves each task type to the expected meta class. StoredTaskType
 * reads the private static registry that maps each system task id to its info and takes the
 * TaskType stored for it. The first theory passes that type to
 * SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType, and the second passes application
 * task types directly. Both compare the returned meta's full type name, so moving or renaming a
 * meta class fails these tests.
 */
using System.Collections;
using System.Reflection;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core.Scheduler;
using Meldanix.Core.Scheduler.Meta;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    /// <summary>
    /// The scheduler runs a stored task through the runner SchedulerTaskMetaController finds for the
    /// task's type (SchedulerTask.Execute → FindSchedulableTask): the system tasks that
    /// SchedulerSystemTasks.EnsureDatabaseUpdated stores when a scheduler service starts, and the
    /// tasks an administrator stores for the applications (Unity scripts, capture processes, DICOM)
    /// and for platter management.
    /// </summary>
    public class SchedulerTaskRunnerTests
    {
        /// <summary>The task type SchedulerSystemTasks stores for one of its system tasks.</summary>
        private static SchedulerTaskType StoredTaskType(string systemTask)
        {
            // The system task id enum is found by name in the core assembly, and the test's string
            // is parsed into it. A name not in the enum makes Enum.Parse throw, and a missing type
            // makes GetType throw because of its true argument.
            Assembly core = typeof(SchedulerSystemTasks).Assembly;
            object id = System.Enum.Parse(core.GetType("Meldanix.Core.Scheduler.SchedulerSystemTaskID", true), systemTask);
            // The registry is read as a non-generic IDictionary so that its key and value types
            // need not be named. The key is the boxed enum value from Enum.Parse, which has the
            // registry's key type.
            var registry = (IDictionary)typeof(SchedulerSystemTasks)
                .GetField("_systemSchedulerTaskId2InfoList", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            object info = registry[id];
            // TaskType is read from the info object's runtime type and unboxed to
            // SchedulerTaskType.
            return (SchedulerTaskType)info.GetType().GetProperty("TaskType").GetValue(info);
        }

        [Theory]
        [InlineData("PurgeSystemTasksExecutionHistory", "Meldanix.Core.Scheduler.Tasks.PurgeTaskExecutionHistory.PurgeTaskExecutionHistoryTaskMeta")]
        [InlineData("RemoveExpiredSessionInformation", "Meldanix.Core.Scheduler.Tasks.SystemSchedulerTasks.RemoveExpiredSessionInformation.RemoveExpiredSessionInformationTaskMeta")]
        [InlineData("ImportOrphanedCustomScanQueueDocs", "Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks.ImportOrphanedCustomScanQueueDocsTaskMeta")]
        [InlineData("RemoveOrphanedStatusSteps", "Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks.RemoveOrphanedStatusStepsTaskMeta")]
        [InlineData("RemoveOrphanedCustomScanQueueDocs", "Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks.RemoveOrphanedCustomScanQueueDocsTaskMeta")]
        [InlineData("RemoveOrphanedCustomBatches", "Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks.RemoveOrphanedCustomBatchesTaskMeta")]
        [InlineData("RemoveOrphanedScanBatches", "Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks.RemoveOrphanedScanBatchesTaskMeta")]
        [InlineData("PurgeWorkstationMonitorTable", "Meldanix.Core.Applications.WorkstationMonitor.WorkstationMonitorTaskMeta")]
        [InlineData("PMS3UploadCacheProcessing", "Meldanix.Core.PlatterManagementProcesses.Scheduler.S3UploadCacheTaskMeta")]
        public void EachSystemTaskIsRunByItsOwnRunner(string systemTask, string meta)
        {
            // For example, RemoveExpiredSessionInformation must lead to
            // RemoveExpiredSessionInformationTaskMeta, the same class the permission tests ask
            // about availability.
            Assert.Equal(meta, SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(StoredTaskType(systemTask)).GetType().FullName);
        }

        [Theory]
        [InlineData(SchedulerTaskType.AdvancedAdmin, "Meldanix.Core.Applications.Unity.Scheduler.ExecuteScriptSchedulerTaskMeta")]
        [InlineData(SchedulerTaskType.CaptureProcessSchedulerTask, "Meldanix.Core.Applications.CaptureProcess.Scheduler.CaptureProcessSchedulerTaskMeta")]
        [InlineData(SchedulerTaskType.DICOMThumbnail, "Meldanix.Core.Applications.DICOM.Scheduler.DICOMThumbnailRetrievalTaskMeta")]
        [InlineData(SchedulerTaskType.PlatterAnalysisTask, "Meldanix.Core.PlatterManagementProcesses.Scheduler.AnalysisTaskMeta")]
        [InlineData(SchedulerTaskType.PlatterIncompleteCommitTask, "Meldanix.Core.PlatterManagementProcesses.Scheduler.IncompleteCommitTaskMeta")]
        [InlineData(SchedulerTaskType.PlatterIncompleteDeleteTask, "Meldanix.Core.PlatterManagementProcesses.Scheduler.IncompleteDeleteTaskMeta")]
        [InlineData(SchedulerTaskType.PlatterDeletionTask, "Meldanix.Core.PlatterManagementProcesses.Scheduler.PlatterDeletionTaskMeta")]
        [InlineData(SchedulerTaskType.DGMigrationTask, "Meldanix.Core.PlatterManagementProcesses.Scheduler.DiskGroupMigrationTaskMeta")]
        [InlineData(SchedulerTaskType.ConversionDGMigrationTask, "Meldanix.Core.PlatterManagementProcesses.Scheduler.ConversionDGMigrationTaskMeta")]
        [InlineData(SchedulerTaskType.S3DGAnalysisTask, "Meldanix.Core.PlatterManagementProcesses.Scheduler.S3DGAnalysisTaskMeta")]
        [InlineData(SchedulerTaskType.DocumentCompositionTask, "Meldanix.Office.DocumentComposition.DocumentCompositionTaskMeta")]
        [InlineData(SchedulerTaskType.ReportingServices, "Meldanix.Core.ReportServices.Scheduler.RSDataProviderSchedulerTaskMeta")]
        public void TheApplicationsTasksAreRunByTheirOwnRunners(SchedulerTaskType taskType, string meta)
        {
            // These task types are enum constants, so xUnit passes them straight to the controller
            // without the registry lookup. For example, DocumentCompositionTask must resolve to a
            // class in the Meldanix.Office namespace.
            Assert.Equal(meta, SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(taskType).GetType().FullName);
        }
    }
}

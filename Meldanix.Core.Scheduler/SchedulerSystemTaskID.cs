/*
 * Ids for the built-in scheduler tasks, counting down from -2 without gaps. For example,
 * RemoveOrphanedStatusSteps is -5 and PMS3UploadCacheProcessing is -10.
 */
namespace Meldanix.Core.Scheduler;

internal enum SchedulerSystemTaskID
{
  PurgeSystemTasksExecutionHistory = -2,
  RemoveExpiredSessionInformation = -3,
  ImportOrphanedCustomScanQueueDocs = -4,
  RemoveOrphanedStatusSteps = -5,
  RemoveOrphanedCustomScanQueueDocs = -6,
  RemoveOrphanedCustomBatches = -7,
  RemoveOrphanedScanBatches = -8,
  PurgeWorkstationMonitorTable = -9,
  PMS3UploadCacheProcessing = -10
}

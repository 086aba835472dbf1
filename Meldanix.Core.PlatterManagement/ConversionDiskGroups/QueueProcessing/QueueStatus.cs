/*
 * Queue processing states, with Completed set to 0 and InProgress set to 1.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing
{
    internal enum QueueStatus
    {
        Completed = 0,
        InProgress = 1
    }
}

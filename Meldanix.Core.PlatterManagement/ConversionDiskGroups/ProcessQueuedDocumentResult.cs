/*
 * Outcomes of processing a queued document. Success starts at 1, so the rest are 2 through 4, and
 * the default value 0 matches no member.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    public enum ProcessQueuedDocumentResult
    {
        Success = 1,
        Failure,
        Collision,
        DoNotStore
    }
}

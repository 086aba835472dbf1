/*
 * Completed and Complete, and Canceled and Cancelled, are distinct values, so a check for one does
 * not match the other.
 */
namespace Meldanix.Common.Core.Healthcare
{
    public enum AssigningAuthorityInitializerStatus
    {
        Started,
        Canceled,
        Completed,
        Complete,
        Cancelled
    }
}

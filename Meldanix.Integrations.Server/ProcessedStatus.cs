/*
 * Tracks processing state: zero is none, then unprocessed, then completed.
 */
namespace Meldanix.Integrations.Server
{
    public enum ProcessedStatus
    {
        None = 0,
        Unprocessed = 1,
        Completed = 2
    }
}

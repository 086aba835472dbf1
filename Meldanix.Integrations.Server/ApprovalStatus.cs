/*
 * Lists approval outcomes; zero means no status was set.
 */
namespace Meldanix.Integrations.Server
{
    public enum ApprovalStatus
    {
        None = 0,
        Approved = 1,
        Denied = 2,
        Error = 3,
    }
}

/*
 * A user group as its ID and name.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    public interface ICoreAbsUserGroupInfo
    {
        long ID { get; }
        string Name { get; }
    }
}

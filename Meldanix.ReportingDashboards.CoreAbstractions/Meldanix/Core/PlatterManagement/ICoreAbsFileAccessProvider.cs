/*
 * Creates a file access object bound to a session.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.PlatterManagement
{
    internal interface ICoreAbsFileAccessProvider
    {
        ICoreAbsFileAccess Create(ISession session);
    }
}

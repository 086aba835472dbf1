/*
 * Two user flags, deleted user and institutional super user, reached through
 * ICoreAbsUser.Settings.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    public interface ICoreAbsUser_Settings
    {
        bool DeletedUser { get; }

        bool InstitutionalSuperUser { get; }
    }
}

/*
 * A user's identity, names, email and institution, together with role flags and per-user Settings.
 * ShowCombinedWFView is the only writable member. VerifyPasswordEquivalent takes a password
 * equivalent and returns a bool.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    public interface ICoreAbsUser
    {
        long ID { get; }

        string Name { get; }

        string DisplayName { get; }

        string RealName { get; }

        string EmailAddress { get; }

        bool IsServiceAccount { get; }

        long InstitutionID { get; }

        bool IsManagerOrAdministrator { get; }

        bool IsWorkflowConfigurationAdministrator { get; }

        bool ShowCombinedWFView { get; set; }

        ICoreAbsUser_Settings Settings { get; }

        bool VerifyPasswordEquivalent(string passwordEquivalent);
    }
}

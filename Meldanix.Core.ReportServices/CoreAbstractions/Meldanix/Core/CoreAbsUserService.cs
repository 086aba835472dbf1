/*
 * Loads a user's dashboard permissions by converting the abstract session to a core Session and
 * asking User for that session's product privilege flags.
 */
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	internal class CoreAbsUserService : ICoreAbsUserService
	{
		public ProductPrivilegeFlags LoadAndGetUserDashboardPermissions(ISession session)
		{
			var coreSession = CoreAbsSession.SafelyCastToSession(session);
			return User.LoadAndGetUserDashboardPermissions(coreSession);
		}
	}
}

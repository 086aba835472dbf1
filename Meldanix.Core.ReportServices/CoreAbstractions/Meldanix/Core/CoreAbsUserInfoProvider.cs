/*
 * Finds a user by ID in the cached user info for the session's data source and wraps the result in
 * CoreAbsUserInfo.
 */
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	public class CoreAbsUserInfoProvider : ICoreAbsUserInfoProvider
	{
		public ICoreAbsUserInfo FromID(ISession session, long id)
		{
			var userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(id);

			return new CoreAbsUserInfo(userInfo);
		}
	}
}

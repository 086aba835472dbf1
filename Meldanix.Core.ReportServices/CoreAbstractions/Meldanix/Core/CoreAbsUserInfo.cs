/*
 * Copies a core UserInfo's identity and flag fields into read-only properties for reporting code,
 * keeping the original in InnerUserInfo. Group lookups go back to that original, using the
 * caller's session converted to a core Session.
 */
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	public class CoreAbsUserInfo : ICoreAbsUserInfo
	{
		public long ID { get; private set; }
		public string Name { get; private set; }
		public string RealName { get; private set; }
		public string DisplayName { get; private set; }
		public string EmailAddress { get; private set; }
		public long InstitutionID { get; private set; }
		public bool IsDeleted { get; private set; }
		public bool IsServiceAccount { get; private set; }
		public bool IsSuperUser { get; private set; }

		public UserInfo InnerUserInfo { get; private set; }

		public CoreAbsUserInfo(UserInfo userInfo)
		{
			// The values are copied once here, so later reads show the UserInfo as it was at
			// construction.
			InnerUserInfo = userInfo;
			ID = userInfo.ID;
			Name = userInfo.Name;
			RealName = userInfo.RealName;
			DisplayName = userInfo.DisplayName;
			EmailAddress = userInfo.EmailAddress;
			InstitutionID = userInfo.InstitutionID;
			IsDeleted = userInfo.IsDeleted;
			IsServiceAccount = userInfo.IsServiceAccount;
			IsSuperUser = userInfo.IsSuperUser;
		}

		public UserGroupInfoList GetUserGroupInfos(ISession session)
		{
			var coreSession = CoreAbsSession.SafelyCastToSession(session);
			// Groups are not copied at construction; every call asks the inner UserInfo again.
			return InnerUserInfo.GetUserGroupInfos(coreSession);
		}
	}
}

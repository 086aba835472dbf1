/*
 * Notifies test administrators that a test needs manual scoring, naming only the test. It
 * overrides the subject, body and recipient builders of ComplianceTestingNotificationBase, using
 * the session, test and administrator IDs passed to the constructor.
 */
using Meldanix.Core.TestsAndSurveys;
using Meldanix.Localization;
using System.Collections.Generic;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications
{
	/// <summary>
	/// Notification sent to test admins when a test requires manual scoring.
	/// </summary>
	public class TestNeedsScoredNotification : ComplianceTestingNotificationBase
	{
		private Test Test;

		private List<long> AdminIDs;

		public TestNeedsScoredNotification(Session session, Test test, List<long> userIDs)
			: base(session)
		{
			Test = test;
			AdminIDs = userIDs;
		}

		protected override string BuildSubject()
		{
			return Strings.GetString("STR_RC_TS_MANUALSCORINGREQUIRED");
		}

		protected override string BuildBody()
		{
			// The body names only the test, not the user whose answers need scoring.
			return Strings.GetString("STR_RC_TS_MANUALESSAYSCORINGNOTIFICATION", Test.Name);
		}

		protected override List<UserInfo> BuildRecipients()
		{
			// Administrator IDs not found among the cached active users are dropped, so an empty
			// result means nobody is addressed.
			UserInfoList activeUsers = UserInfoList.GetCachedUserInfo(session.DataSourceName).ActiveUsers;
			List<UserInfo> list = new List<UserInfo>();
			foreach (long adminID in AdminIDs)
			{
				UserInfo userInfo = activeUsers.Find(adminID);
				if (userInfo != null)
				{
					list.Add(userInfo);
				}
			}
			return list;
		}
	}
}

/*
 * Notifies test administrators that a user passed a test, giving the user's display name, the test
 * name, the score and the question count. It overrides the subject, body and recipient builders of
 * ComplianceTestingNotificationBase, using the session, test, score and administrator IDs passed
 * to the constructor.
 */
using Meldanix.Core.TestsAndSurveys;
using Meldanix.Localization;
using System.Collections.Generic;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications
{
	/// <summary>
	/// Notification sent to test admins when a test is passed.
	/// </summary>
	public class TestAdminPassNotification : ComplianceTestingNotificationBase
	{
		private Test Test;

		private TestScore Score;

		private List<long> AdminIDs;

		public TestAdminPassNotification(Session session, Test test, TestScore score, List<long> userIDs)
			: base(session)
		{
			Test = test;
			Score = score;
			AdminIDs = userIDs;
		}

		protected override string BuildSubject()
		{
			return Strings.GetString("STR_RC_TS_PASSEDTESTSUBJECT");
		}

		protected override string BuildBody()
		{
			// The scored user is looked up by the score's UserID each time the body is built.
			UserInfo uInfo = UserInfo.FromID(session, Score.UserID);
			return Strings.GetString("STR_RC_TS_USERPASSINGSCORENOTIFICATION", uInfo.DisplayName, Test.Name, Score.Score, Score.QuestionCount);
		}

		protected override List<UserInfo> BuildRecipients()
		{
			// Only IDs found among the cached active users are kept, and the list follows the
			// order of AdminIDs.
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

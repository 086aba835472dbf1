namespace Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications
{
	using System.Collections.Generic;
	using Meldanix.Core;
	using Meldanix.Localization;
	using Meldanix.Core.TestsAndSurveys;

	/// <summary>
	/// This notification is raised when an employee is being notified whether 
	/// they passed or failed their compliance test. It notifies the user 
	/// whether they passed or failed the compliance test.
	/// </summary>
	public class TestUserPassFailNotification : ComplianceTestingNotificationBase
	{
		/// <summary>
		/// The compliance test which was submitted.
		/// </summary>
		private Meldanix.Core.TestsAndSurveys.Test Test;
		/// <summary>
		/// The score that the recipient received on the compliance test.
		/// </summary>
		private Meldanix.Core.TestsAndSurveys.TestScore Score;

		/// <summary>
		/// Constructs a TestUserPassFailNotification.
		/// </summary>
		/// <param name="session">The session to impersonate when building the 
		/// notification.  This should be the session performing the action that 
		/// is triggering the notification to send.</param>
		/// <param name="test">The compliance test that the employee submitted 
		/// and that is the subject of this notification.</param>
		/// <param name="score">The score that the employee has received on the 
		/// test, which is the subject of this notification.</param>
		public TestUserPassFailNotification(Session session, Test test,
			TestScore score)
			: base(session)
		{
			this.Test = test;
			this.Score = score;
		}

		/// <summary>
		/// A concrete implementation of the BuildSubject() method, which 
		/// builds the subject line of a compliance testing notification.
		/// </summary>
		/// <returns>The subject text for the notification.</returns>
		protected override string BuildSubject()
		{
			// Unlike the scoring notification, this subject follows Passed alone, without checking
			// the test's MinimumScore, so a test with no requirement still gets a pass or fail
			// subject.
			if (Score.Passed)
			{
				return Strings.GetString("STR_RC_TS_TESTPASSED");
			}
			else
			{
				return Strings.GetString("STR_RC_TS_TESTFAILED");
			}
		}

		/// <summary>
		/// A concrete implementation of the BuildBody() method, which builds the 
		/// body text of the notification.
		/// </summary>
		/// <returns>The body text for the notification.</returns>
		protected override string BuildBody()
		{
			//
			// IF THE USER PASSED, SEND THE TEST GRADED PASSED NOTIFICATION
			//
			if (Score.Passed)
			{
				// The pass and fail strings receive the same arguments in the same order (name,
				// score, question count), so both resource entries must use matching placeholders.
				return Strings.GetString(
					"STR_RC_TS_PASSEDNOTIFICATION", Test.Name,
					Score.Score, Score.QuestionCount);
			}
			//
			// OTHERWISE THE USER FAILED, SO SEND THE TEST GRADED FAILED 
			// NOTIFICATION
			//
			else
			{
				return Strings.GetString(
					"STR_RC_TS_FAILEDNOTIFICATION", Test.Name,
					Score.Score, Score.QuestionCount);
			}
		}

		/// <summary>
		/// A concrete implementation of the BuildRecipients() method, which 
		/// builds the recipients of the compliance testing notification.
		/// </summary>
		/// <returns>A list of UserInfo representing recipients of the 
		/// notification.</returns>
		protected override List<UserInfo> BuildRecipients()
		{
			List<UserInfo> recipients = new List<UserInfo>();
			// The recipient is the taker named by the score's user ID, looked up through the
			// session given to the constructor rather than the recipient's own session.
			UserInfo user = UserInfo.FromID(session, Score.UserID);
			recipients.Add(user);

			return recipients;
		}
	}
}

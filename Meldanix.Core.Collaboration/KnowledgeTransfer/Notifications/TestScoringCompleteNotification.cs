namespace Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications
{
    using System.Collections.Generic;
	using Meldanix.Core;
    using Meldanix.Localization;
	using Meldanix.Core.TestsAndSurveys;

    /// <summary>
    /// This notification is raised when an employee submits a response to a
	/// compliance test. It notifies the employee that the test has been scored and, 
	/// if the test has passing score requirement, whether or not the user 
	/// passed the test.
    /// </summary>
    public class TestScoringCompleteNotification : ComplianceTestingNotificationBase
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
		/// Constructs a TestScoringCompleteNotification.
		/// </summary>
		/// <param name="session">The session to impersonate when building the 
		/// notification.  This should be the session performing the action that 
		/// is triggering the notification to send.</param>
		/// <param name="test">The compliance test that the employee submitted 
		/// and that is the subject of this notification.</param>
		/// <param name="score">The score that the employee has received on the 
		/// test, which is the subject of this notification.</param>
        public TestScoringCompleteNotification(Session session, Test test, 
			TestScore score)
            : base(session)
        {
            // The test and score are kept only as given, with no null check here; a null test or
            // score fails later, when BuildBody or BuildRecipients reads it.
            this.Test      = test;
            this.Score     = score;
        }

		/// <summary>
		/// A concrete implementation of the BuildSubject() method, which 
		/// builds the subject line of a compliance testing notification.
		/// </summary>
		/// <returns>The subject text for the notification.</returns>
        protected override string BuildSubject()
        {
            return Strings.GetString("STR_RC_TS_TESTSCORINGCOMPLETE");
        }
		
		/// <summary>
		/// A concrete implementation of the BuildBody() method, which builds the 
		/// body text of the notification.
		/// </summary>
		/// <returns>The body text for the notification.</returns>
        protected override string BuildBody()
        {
			//
			// IF THE TEST HAS A PASSING SCORE REQUIREMENT (MinumumScore > 0)
			//
            if (Test.MinimumScore > 0)
            {
				//
				// IF THE USER PASSED, SEND THE TEST GRADED PASSED NOTIFICATION
				//
                if (Score.Passed)
                {
                    // Passed is read only when MinimumScore is above zero, so a test with no
                    // requirement never reports pass or fail even if Passed is set. The arguments
                    // keep the order name, score, question count; every resource string must place
                    // them that way.
                    return Strings.GetString(
						"STR_RC_TS_TESTGRADEDPASSEDNOTIFICATION", Test.Name, 
						Score.Score, Score.QuestionCount);
                }
				//
				// OTHERWISE THE USER FAILED, SO SEND THE TEST GRADED FAILED 
				// NOTIFICATION
				//
                else
                {
                    return Strings.GetString(
						"STR_RC_TS_TESTGRADEDFAILEDNOTIFICATION", Test.Name, 
						Score.Score, Score.QuestionCount);
                }
            }

			//
			// OTHERWISE, THE TEST DOESN'T HAVE A PASSING SCORE REQUIREMENT
			//

            return Strings.GetString("STR_RC_TS_TESTGRADEDNOTIFICATION", 
				Test.Name, Score.Score, Score.QuestionCount);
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
            // Only the taker, found by the user ID on the score, receives this notification. The
            // lookup uses the impersonated session passed to the constructor, so the acting
            // session, not the recipient, decides which users can be resolved.
            UserInfo user = UserInfo.FromID(session, Score.UserID);
            recipients.Add(user);

            // The list always holds exactly one entry, the user returned by FromID, even when that
            // value is null.
            return recipients;
        }
    }
}

/*
 * Declares storage operations for tests: reading a test with its questions and essay questions,
 * listing scores, assigning tests to DKT documents, saving notification settings, and taking and
 * scoring a test. CreateTestInstance returns a long, and the answer-recording methods,
 * HasUngradedEssays and both scoring methods take that kind of test instance number. Answers are
 * recorded in three forms: a single sequence number, several sequence numbers for multi-select, or
 * free essay text.
 */
using System.Collections.Generic;

namespace Meldanix.Core.TestsAndSurveys
{
    public interface ITestDataAccess
    {
        Test GetTestByID(long testID);

        QuestionList GetQuestionsForTest(long testID);

        QuestionList GetEssayQuestionsOnTest(long testID);

        QuestionResultList GetEssays(long testCatID);

        void ResetTestScoresForUser(long testID, long userID);
        TestScore GetTestScoreForTestInstance(long testInstanceID, long testID);

        TestScoreList GetAllTestScoresForCategory(Session session, long testCatID);

        TestScoreList GetAllTestScores(Session session, long testID);

        TestScoreList GetActiveTestScoresForUser(Session session, long testID, long docID);

        TestList GetTestsForTestCategory(IEnumerable<long> testCategoryIDs);

        void SetQuestionsOnTest(long testID, Dictionary<long, long> questionIDs);

        void AssignTestToDKTDocuments(long testID, IEnumerable<long> docIDs);

        void UnassignTestFromDKTDocuments(long testID, IEnumerable<long> docIDs);

        Dictionary<long, string> GetDKTDocumentsAssignedToTest(long testID);

        /// <summary>
        /// Sets all five notification switches in one call; each single-notification saver below
        /// sets one, and three of those also take admin IDs.
        /// </summary>
        void SaveTestNotifications(long testId, bool notifyManualScoring, bool notifyScoringComplete, bool notifyUserPassFail, bool notifyAdminPass,
            bool notifyAdminFail, List<long> userIDList);
        void SaveEssayScoringCompleteNotification(long testId, bool notificationEnabled);
        void SaveUserPassFailNotification(long testId, bool notificationEnabled);
        void SaveManualScoringNotification(long testId, bool notificationEnabled, List<long> selectedAdminIDs);
        void SaveAdminPassNotification(long testId, bool notificationEnabled, List<long> selectedAdminIDs);
        void SaveAdminFailNotification(long testId, bool notificationEnabled, List<long> selectedAdminIDs);

        TestNotifications GetTestNotifications(long testId);

        Test Save(Test test);

        /// <summary>
        /// The result is a TestScoreFlags value, so it may combine several flags.
        /// </summary>
        TestScoreFlags GetStatus(long testID, long userID, long docID);

        long CreateTestInstance(Session session, long testID, long docID, bool practice);

        void InsertTestScore(long testID, long testInstanceNum, long questionNum, long seqnum);

        void InsertTestScoreMultiSelect(long testID, long testInstanceNum, long questionNum, IEnumerable<long> seqnums);

        void InsertTestScoreEssay(long testID, long testInstanceNum, long questionNum, string response);

        bool HasUngradedEssays(long testInstanceNum, long testID);

        // Sets Status to finished with open ended questions unscored
        TestScore ScorePartialTest(Session session, long testInstanceNum, long testID, long userID);

        /// <summary>
        /// Unlike ScorePartialTest, this also takes the document ID and a practice flag.
        /// </summary>
        TestScore ScoreTest(Session session, long testInstanceNum, long testID, long userID, long documentID, bool practice);
    }
}

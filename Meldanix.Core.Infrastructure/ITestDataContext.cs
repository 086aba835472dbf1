/*
 * Declares data access for tests: test definitions and their questions, test instances and scores,
 * answers and essay results, notifications, and linking tests to DKT documents. Most lookups are
 * keyed by test ID, often combined with a test instance number or a user ID. Inserts mostly return
 * bool, while updates and deletes return long. InsertQuestionOnTest and InsertTsNotifications
 * return nothing.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface ITestDataContext
    {
        tstests GetTestByID(long testID);

        IEnumerable<AggregateDataObject> GetQuestionsForTestByTestId(long testID);

        /// <summary>
        /// Takes an InClauseList despite the singular parameter name, and returns bare long values
        /// rather than records.
        /// </summary>
        IEnumerable<long> GetLockedQuestionsForTestByTestId(InClauseList testID);

        IEnumerable<tsquestions> GetEssayQuestionsOnTest(long testID, long essay);

        IEnumerable<AggregateDataObject> GetEssays(long testCatID, long essay);

        tstestscores GetSpecificTestInstanceByTestCatID(long instanceId, long testId, long userId);

        long ResetScoresForUserUpdateByTestIDAndUserID(long testID, long userID);

        IEnumerable<tstestscores> GetTestScoreForTestInstance(long testInstanceID, long testID);

        IEnumerable<tstests> GetTestsForTestCategory(InClauseList testCategoryIDs);

        long DeleteQuestionsOnTest(long testID);

        void InsertQuestionOnTest(tstestxquestions txq);

        rgdocument GetDKTDocument(long rgDocID);

        long MakeDKTDocAvailableForUpdate(DateTime availableData, long rgDocID);

        /// <summary>
        /// Takes one test ID and an InClauseList of document IDs, and UnAssignTestToDKTDoc has the
        /// same shape.
        /// </summary>
        long AssignTestToDKTDocForUpdate(long testID, InClauseList docIDs);

        IEnumerable<tstestscores> GetAllTestScoresForTestCategory(long testCatID);

        IEnumerable<tstestscores> GetAllTestScores(long testID);

        IEnumerable<tstestscores> GetTestScoresForUser(long testNum, long testID, long docID);

        /// <summary>
        /// This method and BeginTransaction both return a DatabaseTransaction.
        /// </summary>
        DatabaseTransaction ObtainDatabaseTransaction();

        DateTime GetDataSourceDate();

        long UnAssignTestToDKTDoc(long testID, InClauseList docIDs);

        IEnumerable<AggregateDataObject> GetDKTDocumentsAssignedToTest(long testID);

        void InsertTsNotifications(tsnotifications notify);

        long DeleteNotification(long testId, long notificationType);

        long DeleteAdminNotification(long testId, long notificationType, long id);

        long GetNotificationCount(long testId, long notificationType);

        IEnumerable<tsnotifications> GetNotifications(long testId, long notifyType);

        DateTime GetDatabaseTime();

        long UpdateTest(tstests test);

        bool InsertTest(tstests test);

        IEnumerable<tstestscores> GetExistingTestInstancesDKT(long testID, long userID, long docID);

        long LockTest(long testID);

        bool InsertTestScores(tstestscores scores);

        DatabaseTransaction BeginTransaction();

        long DeleteAnswersForTest(long testInstanceNum, long testID, long questionNum);

        bool InsertTsqResults(tsqresults result);

        long GetUngradedEssaysCount(long testInstanceNum, long testID, long questionEssay);

        TsTestCount GetMinScoreAndQCount(long testID);

        IEnumerable<tsqresults> GetQuestionResponses(long testInstanceNum, long testID);

        IEnumerable<TsTestCount> GetAnswerCountForMultiSelectQuestions(long testID, long QuestionType, long AnswerType);

        /// <summary>
        /// Takes ten arguments in a fixed order: nine long values and one DateTime. Because most
        /// are long, a swapped argument still compiles, so callers should use named arguments or
        /// match the order exactly.
        /// </summary>
        long UpdateTestScoreDKT(long passingResultsCount, long passedTest, long questionCount, DateTime testdatetime, long flags, long rgdocid, long certDocID, long testInstanceNum, long testID, long userID);

        long GetUnansweredQuestionCount(long testInstanceNum, long testID);

        /// <summary>
        /// Returns a nullable long, so callers must handle null as well as a count.
        /// </summary>
        long? GetEssayQuestionCount(long testID, long questionEssay);

        IEnumerable<tsanswers> GetQuestionResultsForScoring(long testID, long AnswerType);

        long UpdateQuestionResults(long testInstanceNum, long testID, long tsquestionnum, long seqnum);

        /// <summary>
        /// Shares the trailing testInstanceNum, testID and userID keys with UpdateTestScoreDKT, in
        /// the same order.
        /// </summary>
        long UpdatePartialTestScoreDKT(DateTime testDateTime, long flags, long documentID, long testInstanceNum, long testID, long userID);

        long UpdateEssayResult(long essayScored, long testInstanceNum, long testID, long ID);
    }
}

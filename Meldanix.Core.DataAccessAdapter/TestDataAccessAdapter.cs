/*
 * Implements ITestDataAccess on top of an ITestDataContext. It reads test, question, score and
 * notification rows and turns them into domain objects, and it writes answers, question sets,
 * document assignments and notification settings back. A normal attempt runs in this order:
 * CreateTestInstance inserts a score row flagged Started, or resumes the latest started one. The
 * InsertTestScore methods then replace the stored answers for one question at a time. ScoreTest
 * marks and counts the answers and either completes the instance through MarkTestComplete or flags
 * it Partial so essays can be graded. ScorePartialTest later completes Started+Partial instances.
 * Transactions are opened, committed or rolled back inside single methods, and notifications are
 * sent only after the commit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Meldanix.Common;
using Meldanix.ADCU;
using Meldanix.Core.Collaboration;
using Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications;
using Microsoft.Extensions.Logging;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.TestsAndSurveys;
using FenteLor;
using Meldanix.Logging;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy.Extensions;

using Test = Meldanix.Core.TestsAndSurveys.Test;
using NotificationType = Meldanix.Core.TestsAndSurveys.NotificationType;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Holds only its injected collaborators and keeps no per-call state, so one instance can serve
    /// calls for the data source it was built with.
    /// </summary>
    public class TestDataAccessAdapter : ITestDataAccess
    {
        /// <summary>
        /// Data source name handed to every ConvertTo/As mapping, to the cached user lookup and to
        /// the test and user wrapper lookups, so every converted object carries it.
        /// </summary>
        string _dataSource;

        /// <summary>
        /// Every read, write, count and transaction in this class goes through this context.
        /// </summary>
        ITestDataContext _context = null;
        /// <summary>
        /// Resolves score owners to UserInfo in the score listing methods; a null result drops the
        /// score.
        /// </summary>
        UserInfoWrapper _userInfoWrapper;
        /// <summary>
        /// Supplies the full cached user list that GetTestNotifications searches for admin IDs.
        /// </summary>
        UserInfoProviderCache _cachedUserInfoProvider;
        /// <summary>
        /// Used for the active-score lookup in CreateTestInstance and for loading Test objects when
        /// building certificates and notifications.
        /// </summary>
        TestWrapper _testwrapper;
        UserWrapper _userWrapper;
        /// <summary>
        /// Sends every notification object built in this class.
        /// </summary>
        TestNotificationWrapper _testNotificationWrapper;

        /// <summary>
        /// Stores each dependency exactly as given, with no null checks, so a missing dependency
        /// only fails when a method first uses it.
        /// </summary>
        public TestDataAccessAdapter(
            string dataSource,
            ITestDataContext context,
            UserInfoWrapper userInfoWrapper,
            UserInfoProviderCache cachedUserInfoProvider,
            TestWrapper testwrapper,
            UserWrapper userwrapper,
            TestNotificationWrapper testNotificationWrapper)
        {
            _dataSource = dataSource;
            _context = context;
            _userInfoWrapper = userInfoWrapper;
            _cachedUserInfoProvider = cachedUserInfoProvider;
            _testwrapper = testwrapper;
            _userWrapper = userwrapper;
            _testNotificationWrapper = testNotificationWrapper;
        }

        #region Test Retrieval

        /// <summary>
        /// Returns null when the context finds no row, otherwise maps the tstests row to a Test
        /// tagged with this data source.
        /// </summary>
        public Test GetTestByID(long testID)
        {
            tstests data = _context.GetTestByID(testID);

            if (data == null)
                return null;

            return StaticQueryExt.ConvertTo<tstests, Test>(data, _dataSource, null, null);
        }

        /// <summary>
        /// Builds the question list in two queries. The first yields one aggregate per question,
        /// optionally joined with a feedback row. The second takes all the collected IDs and
        /// returns the locked ones, which are flagged on the matching Question.
        /// </summary>
        public QuestionList GetQuestionsForTest(long testID)
        {
            QuestionList questions = new QuestionList();
            IEnumerable<AggregateDataObject> queryResult = _context.GetQuestionsForTestByTestId(testID);
            if (queryResult.Any())
            {
                foreach (AggregateDataObject aggregate in queryResult)
                {
                    Question question = new Question(aggregate.GetDataObject<tsquestions>());
                    tsquestionsfb data = aggregate.GetDataObject<tsquestionsfb>();
                    // A question without a feedback row gets an empty string, never null, so
                    // callers can use Feedback directly.
                    question.Feedback = (data != null) ? data.feedbacktext : string.Empty;
                    questions.Add(question);
                }                
            }

            // Skipping this block for an empty list means the lock query is never sent an empty ID
            // list.
            if (questions.Count > 0)
            {
                InClauseList questionIDs = new InClauseList(questions.Select(q => q.ID));
                IEnumerable<long> lockedIDs = _context.GetLockedQuestionsForTestByTestId(questionIDs);
                foreach (long id in lockedIDs)
                {
                    // IDs that the lock query returns but that are not in the list are ignored.
                    Question found = questions.Find(id);
                    if (found != null)
                        found.IsLocked = true;
                }
            }

            return questions;
        }

        /// <summary>
        /// Passes the Essay enum value as a long to filter the test's questions, and maps each row
        /// with As into the returned list in query order.
        /// </summary>
        public QuestionList GetEssayQuestionsOnTest(long testID)
        {
            QuestionList essays = new QuestionList();
            IEnumerable<tsquestions> lstQuests = _context.GetEssayQuestionsOnTest(testID, (long)QuestionType.Essay);
            foreach (tsquestions q in lstQuests)
            {
                Question question = q.As<tsquestions, Question>();
                essays.Add(question);
            }
            return essays;
        }

        /// <summary>
        /// Collects the latest essay answer per test, question and user for a test category. Only
        /// score rows flagged Started+Partial (awaiting grading) or Completed are used, so an
        /// attempt that is only Started is skipped.
        /// </summary>
        public QuestionResultList GetEssays(long testCatID)
        {
            QuestionResultList results = new QuestionResultList();
            IEnumerable<AggregateDataObject> queryResult = _context.GetEssays(testCatID, (long)QuestionType.Essay);
            foreach (AggregateDataObject aggregate in queryResult)
            {
                tstestscores scoreData = aggregate.GetDataObject<tstestscores>();
                long scoreFlags = scoreData.flags;
                // Started alone fails both conditions, so unsubmitted attempts never show up among
                // the essays to grade.
                if ((scoreFlags.IsFlagSet(TestScoreFlags.Started) && scoreFlags.IsFlagSet(TestScoreFlags.Partial))
                    || scoreFlags.IsFlagSet(TestScoreFlags.Completed))
                {
                    tsqresults essayResult = aggregate.GetDataObject<tsqresults>();

                    QuestionResult essay = new QuestionResult(
                        essayResult.tstestinstancenum,
                        essayResult.tstestnum,
                        essayResult.tsquestionnum,
                        scoreData.usernum,
                        essayResult.essayanswer);

                    // Both flags are true only for a stored value of exactly 1; any other value
                    // reads as false.
                    essay.EssayScored = (essayResult.essayscored == 1);
                    essay.IsCorrect = (essayResult.questioncorrect == 1);
                    // The test results in this set are ordered chronologically,
                    // so due to a legacy issue, allow for subsequent results to replace
                    // earlier ones for the same user and test in this list.
                    // The older tsqresults are still accessible via other means,
                    // we are only trying to return the latest result in this method.
                    QuestionResult existing = results.Find(e => 
                        e.TestID == essay.TestID && 
                        e.QuestionID == essay.QuestionID && 
                        e.UserID == essay.UserID);

                    // A replacement needs a strictly lower existing InstanceID and the same
                    // document on both instances. Example: user 7 answers question 3 of test 5 in
                    // instance 10 and then instance 12 for the same rgdocid, so 10 is removed and
                    // 12 added. With different documents both are kept. Each duplicate costs one
                    // extra instance lookup.
                    if (existing != null && existing.InstanceID < essay.InstanceID
                        && _context.GetSpecificTestInstanceByTestCatID(
                            existing.InstanceID,
                            existing.TestID,
                            existing.UserID).rgdocid == scoreData.rgdocid)
                    {
                        results.Remove(existing);
                    }

                    results.Add(essay);
                }
            }

            return results;
        }

        /// <summary>
        /// Hands the reset for this test and user straight to the context; nothing is read or
        /// checked here.
        /// </summary>
        public void ResetTestScoresForUser(long testID, long userID)
        {
            _context.ResetScoresForUserUpdateByTestIDAndUserID(testID, userID);
        }

        /// <summary>
        /// Returns null when the query result is null or converts to an empty list. Otherwise it
        /// returns the last score in the order the query produced, so that ordering decides which
        /// score wins when several match.
        /// </summary>
        public TestScore GetTestScoreForTestInstance(long testInstanceID, long testID)
        {
            IEnumerable<tstestscores> queryResults = _context.GetTestScoreForTestInstance(testInstanceID, testID);
            TestScoreList scores = queryResults?.ConvertTo<tstestscores, TestScoreList>(_dataSource);
            if (scores == null || scores.Count == 0)
                return null;
            return scores[scores.Count - 1];
        }

        /// <summary>
        /// Keeps only scores that have a positive UserID, are not practice runs, and belong to a
        /// user who is found, is not a service account and is not deleted. Each kept score gets the
        /// user's Name. There is one user lookup per candidate score.
        /// </summary>
        public TestScoreList GetAllTestScoresForCategory(Session session, long testCatID)
        {
            TestScoreList queryResults =
                new TestScoreList(_context.GetAllTestScoresForTestCategory(testCatID)
                    .As<tstestscores, TestScore>(u =>
                    {
                        // The mapping callback tags every converted TestScore with this data
                        // source name before filtering.
                        u.DataSourceName = _dataSource;
                    }));
            TestScoreList scoreList = new TestScoreList();

            foreach (TestScore score in queryResults)
            {
                if (score.UserID > 0 && !score.Practice)
                {
                    UserInfo user = _userInfoWrapper.FromID(session, score.UserID);
                    if (user != null && !user.IsServiceAccount && !user.IsDeleted)
                    {
                        score.UserName = user.Name;
                        scoreList.Add(score);
                    }
                }
            }

            return scoreList;
        }

        /// <summary>
        /// Looser than the category version: it only needs a positive UserID and a user that
        /// resolves. Practice scores and service or deleted accounts are kept.
        /// </summary>
        public TestScoreList GetAllTestScores(Session session, long testID)
        {
            TestScoreList queryResults =
                new TestScoreList(_context.GetAllTestScores(testID).As<tstestscores, TestScore>(u =>
                {
                    u.DataSourceName = _dataSource;
                }));
            TestScoreList scoreList = new TestScoreList();

            foreach (TestScore score in queryResults)
            {
                if (score.UserID > 0)
                {
                    UserInfo user = _userInfoWrapper.FromID(session, score.UserID);
                    if (user != null)
                    {
                        score.UserName = user.Name;
                        scoreList.Add(score);
                    }
                }
            }

            return scoreList;
        }

        /// <summary>
        /// Uses the session's current user ID and delegates to the overload below.
        /// </summary>
        public TestScoreList GetActiveTestScoresForUser(Session session, long testID, long docID)
        {
            return GetActiveTestScoresForUser(session.User.ID, testID, docID);
        }

        /// <summary>
        /// Returns whatever rows the context gives for this test, user and document, converted in
        /// query order; any active-only filtering happens in the query.
        /// </summary>
        public TestScoreList GetActiveTestScoresForUser(long userID, long testID, long docID)
        {
            IEnumerable<tstestscores> queryResult = _context.GetTestScoresForUser(testID, userID, docID);
            return queryResult.ConvertTo<tstestscores, TestScoreList>(_dataSource);
        }

        public TestList GetTestsForTestCategory(IEnumerable<long> testCategoryIDs)
        {
            // The category IDs go to the query as a single InClauseList.
            IEnumerable<tstests> queryResult = _context.GetTestsForTestCategory(new InClauseList(testCategoryIDs));
            return queryResult.ConvertTo<tstests, TestList>(_dataSource);
        }

        #endregion

        #region Test Creation

        /// <summary>
        /// Replaces a test's whole question set. Dictionary keys are question IDs and values are
        /// their sequence numbers. Because keys are unique, each question is inserted once. An
        /// empty dictionary leaves the test with no questions.
        /// </summary>
        public void SetQuestionsOnTest(long testID, Dictionary<long, long> questionIDs)
        {
            using (DatabaseTransaction transaction = _context.ObtainDatabaseTransaction())
            { 
                // remove existing questionIDs wrt the specific testID
                _context.DeleteQuestionsOnTest(testID);

                foreach (KeyValuePair<long, long> entry in questionIDs)
                {
                    long questionID = entry.Key;
                    long sequenceNum = entry.Value;
                    tstestxquestions data = new tstestxquestions()
                    {
                        isremoved = 0,
                        tstestnum = testID,
                        tsquestionnum = questionID,
                        seqnum = sequenceNum
                    };
                    _context.InsertQuestionOnTest(data);
                }
                // Commit runs only after every insert succeeds. If an insert throws, the
                // transaction is disposed uncommitted.
                transaction.Commit();
            }
        }

        #endregion

        #region Test/Doc Relations

        /// <summary>
        /// First, a document with no test (tstestnum -1), status 1 and an availabledate equal to
        /// BelviZaEmptyTime.Value is made available at the data source date. Then all documents get
        /// the test in one bulk update. No transaction wraps these steps, and docIDs is enumerated
        /// twice.
        /// </summary>
        public void AssignTestToDKTDocuments(long testID, IEnumerable<long> docIDs)
        {
            foreach (long docID in docIDs)
            {
                // The fetched document is used without a null check, so every ID must name an
                // existing document.
                rgdocument doc = _context.GetDKTDocument(docID);

                if (doc.tstestnum == -1 && doc.documentstatus == 1 && doc.availabledate == BelviZaEmptyTime.Value)
                {
                    _context.MakeDKTDocAvailableForUpdate(_context.GetDataSourceDate(), docID);
                }
            }
    
            _context.AssignTestToDKTDocForUpdate(testID, new InClauseList(docIDs));
        }

        /// <summary>
        /// Removes the test from all listed documents in one bulk call.
        /// </summary>
        public void UnassignTestFromDKTDocuments(long testID, IEnumerable<long> docIDs)
        {
            _context.UnAssignTestToDKTDoc(testID, new InClauseList(docIDs));
        }

        /// <summary>
        /// Returns the documents linked to the test, keyed by rgdocumentnum, with the joined item's
        /// itemname as the value.
        /// </summary>
        public Dictionary<long, string> GetDKTDocumentsAssignedToTest(long testID)
        {
            IEnumerable<AggregateDataObject> queryResult = _context.GetDKTDocumentsAssignedToTest(testID);
            Dictionary<long, string> docIDs = new Dictionary<long, string>();

            foreach (AggregateDataObject aggregate in queryResult)
            {
                itemdata item = aggregate.GetDataObject<itemdata>();
                rgdocument doc = aggregate.GetDataObject<rgdocument>();

                if (docIDs.ContainsKey(item.itemnum) == false)
                    docIDs.Add(doc.rgdocumentnum, item.itemname);
            }
            return docIDs;
        }

        #endregion

        #region Test Notifications

        /// <summary>
        /// Applies all five settings one after another, each with its own reads and writes and no
        /// shared transaction. The same userIDList becomes the admin list for the manual scoring,
        /// admin pass and admin fail notifications.
        /// </summary>
        public void SaveTestNotifications(long testId,
            bool notifyManualScoring,
            bool notifyScoringComplete,
            bool notifyUserPassFail,
            bool notifyAdminPass,
            bool notifyAdminFail,
            List<long> userIDList)
        {
            SaveManualScoringNotification(testId, notifyManualScoring, userIDList);
            SaveEssayScoringCompleteNotification(testId, notifyScoringComplete);
            SaveUserPassFailNotification(testId, notifyUserPassFail);
            SaveAdminPassNotification(testId, notifyAdminPass, userIDList);
            SaveAdminFailNotification(testId, notifyAdminFail, userIDList);
        }

        /// <summary>
        /// Test-level switch stored as a row without a user. A row is inserted or deleted only when
        /// the stored state differs from the request, so saving the same value twice never adds a
        /// duplicate row.
        /// </summary>
        public void SaveEssayScoringCompleteNotification(long testId, bool notificationEnabled)
        {
            bool currentValue = IsTestScoringCompleteNotificationEnabled(testId);
            
            if (currentValue != notificationEnabled)
            {
                if (notificationEnabled)
                {
                    tsnotifications data = new tsnotifications();
                    data.tstestnum = testId;
                    // Convert.ToInt64 stores the enum's underlying numeric value, the same value
                    // used by the count and delete queries.
                    data.notifytype = Convert.ToInt64(NotificationType.ScoringComplete);
                    _context.InsertTsNotifications(data);
                }
                else
                {
                    // Deletes by test and type, so every ScoringComplete row for the test goes,
                    // however many exist.
                    _context.DeleteNotification(testId, Convert.ToInt64(NotificationType.ScoringComplete));
                }
            }
        }

        /// <summary>
        /// Same toggle pattern as the scoring-complete switch, applied to the UserPassFail type.
        /// </summary>
        public void SaveUserPassFailNotification(long testId, bool notificationEnabled)
        {
            // If the flag has changed
            bool currentValue = IsUserPassFailNotificationEnabled(testId);
            if (currentValue != notificationEnabled)
            {
                if (notificationEnabled)
                {
                    tsnotifications data = new tsnotifications();
                    data.tstestnum = testId;
                    data.notifytype = Convert.ToInt64(NotificationType.UserPassFail);
                    _context.InsertTsNotifications(data);
                }
                else
                {
                    _context.DeleteNotification(testId, Convert.ToInt64(NotificationType.UserPassFail));
                }
            }
        }

        /// <summary>
        /// Thin wrappers that fix the notification type and share the per-admin diffing in
        /// UpdateAdminNotification.
        /// </summary>
        public void SaveManualScoringNotification(long testId, bool notificationEnabled, List<long> selectedAdminIDs)
        {
            UpdateAdminNotification(testId, NotificationType.ManualScoring, notificationEnabled, selectedAdminIDs);
        }

        public void SaveAdminPassNotification(long testId, bool notificationEnabled, List<long> selectedAdminIDs)
        {
            UpdateAdminNotification(testId, NotificationType.AdminPass, notificationEnabled, selectedAdminIDs);
        }

        public void SaveAdminFailNotification(long testId, bool notificationEnabled, List<long> selectedAdminIDs)
        {
            UpdateAdminNotification(testId, NotificationType.AdminFail, notificationEnabled, selectedAdminIDs);
        }

        /// <summary>
        /// Brings the stored per-admin rows in line with the request. Example: stored {1,2} and
        /// selected {2,3} while enabled deletes 1, inserts 3 and leaves 2. When disabled, 1 and 2
        /// are both deleted and nothing is inserted. selectedAdminIDs is read only when
        /// notificationEnabled is true, so it may be null only in that disabled case.
        /// </summary>
        private void UpdateAdminNotification(long testId, NotificationType notificationType, bool notificationEnabled, List<long> selectedAdminIDs)
        {
            List<long> currentAdminIDs = GetAdminSelectedForNotification(testId, notificationType);

            foreach (long id in currentAdminIDs)
            {
                // The short-circuit on notificationEnabled == false deletes every stored admin
                // without touching selectedAdminIDs.
                if (notificationEnabled == false || selectedAdminIDs.Contains(id) == false)
                {
                    _context.DeleteAdminNotification(testId, Convert.ToInt64(notificationType), id);
                }
            }

            if (notificationEnabled)
            {
                foreach (long id in selectedAdminIDs)
                {
                    // This checks only against the stored list, so an ID given twice in
                    // selectedAdminIDs is inserted twice.
                    if (currentAdminIDs.Contains(id) == false)
                    {
                        tsnotifications data = new tsnotifications();
                        data.tstestnum = testId;
                        data.notifytype = Convert.ToInt64(notificationType);
                        data.usernum = id;
                        _context.InsertTsNotifications(data);
                    }
                }
            }

        }

        /// <summary>
        /// Builds the settings view. The two test-level switches come from row counts. Each admin
        /// type is enabled when any of its rows exist, even if none of the stored user IDs resolve.
        /// Resolved users from all three admin types go into one SelectedAdminUsers list, so an
        /// admin selected for several types appears once per type.
        /// </summary>
        public TestNotifications GetTestNotifications(long testId)
        {
            TestNotifications notifications = new TestNotifications();
            notifications.NotifyScoringComplete = IsTestScoringCompleteNotificationEnabled(testId);
            notifications.NotifyUserPassFail = IsUserPassFailNotificationEnabled(testId);

            // One cached list serves all lookups below; IDs missing from it are skipped.
            UserInfoList allUsers = _cachedUserInfoProvider.GetCachedUserInfo(_dataSource);

            List<long> adminIDs = GetAdminSelectedForNotification(testId, NotificationType.ManualScoring);
            if (adminIDs.Count > 0)
            {
                notifications.NotifyManualScoring = true;
                foreach (long id in adminIDs)
                {
                    UserInfo userInfo = allUsers.Find(id);
                    if (userInfo != null)
                    {
                        notifications.SelectedAdminUsers.Add(userInfo);
                    }
                }
            }
            List<long> adminPassIDs = GetAdminSelectedForNotification(testId, NotificationType.AdminPass);
            if (adminPassIDs.Count > 0)
            {
                notifications.NotifyAdminPass = true;
                foreach (long id in adminPassIDs)
                {
                    UserInfo userInfo = allUsers.Find(id);
                    if (userInfo != null)
                    {
                        notifications.SelectedAdminUsers.Add(userInfo);
                    }
                }
            }
            List<long> adminFailIDs = GetAdminSelectedForNotification(testId, NotificationType.AdminFail);
            if (adminFailIDs.Count > 0)
            {
                notifications.NotifyAdminFail = true;

                foreach (long id in adminFailIDs)
                {
                    UserInfo userInfo = allUsers.Find(id);
                    if (userInfo != null)
                    {
                        notifications.SelectedAdminUsers.Add(userInfo);
                    }
                }
            }

            return notifications;
        }

        /// <summary>
        /// Enabled means at least one ScoringComplete row exists for the test.
        /// </summary>
        private bool IsTestScoringCompleteNotificationEnabled(long testId)
        {
            return _context.GetNotificationCount(testId, Convert.ToInt64(NotificationType.ScoringComplete)) > 0;
        }

        /// <summary>
        /// Enabled means at least one UserPassFail row exists for the test.
        /// </summary>
        private bool IsUserPassFailNotificationEnabled(long testId)
        {
            return _context.GetNotificationCount(testId, Convert.ToInt64(NotificationType.UserPassFail)) > 0;
        }

        /// <summary>
        /// Returns the usernum of every row of the type in query order, keeping duplicates; with no
        /// rows it returns an empty list, never null.
        /// </summary>
        private List<long> GetAdminSelectedForNotification(long testId, NotificationType notifyType)
        {
            List<long> results = new List<long>();
            IEnumerable<tsnotifications> queryResults = _context.GetNotifications(testId, 
                Convert.ToInt64(notifyType));
            
            foreach (tsnotifications data in queryResults)
            {
                results.Add(data.usernum);
            }

            return results;
        }

        #endregion
        /// <summary>
        /// Inserts when ID is 0 and updates otherwise. IsNew is set to true on both paths, and the
        /// same Test object passed in is returned.
        /// </summary>
        public Test Save(Test test)
        {
            tstests data = null;
            test.IsNew = true;
            if (test.ID == 0)
            {
                // The creation date comes from the database clock, not the local machine, and is
                // set only on insert.
                DateTime databaseDate = _context.GetDatabaseTime();

                // Remove all fractional seconds since they are not guaranteed to be valid in SQL server.
                test.CreationDate = new DateTime(
                    (databaseDate.Ticks - (databaseDate.Ticks % TimeSpan.TicksPerSecond)),
                    databaseDate.Kind );

                data = test.As<Test, tstests>();
                _context.InsertTest(data);
            }
            else
            {
                data = test.As<Test, tstests>();
                _context.UpdateTest(data);
            }

            return test;
        }

        /// <summary>
        /// MaxRetries -1 always allows a retake. Zero or any other negative value never does. A
        /// positive value allows one while existingScoreCount is at most MaxRetries: with
        /// MaxRetries 2, counts 0 to 2 pass and 3 fails. The test must exist, because the result of
        /// GetTestByID is dereferenced.
        /// </summary>
        public bool CanRetakeTest(long testID, long existingScoreCount)
        {
            bool canRetake = false;
            Test test = GetTestByID(testID);
            if (test.MaxRetries == -1)
            {
                //if -1, then infinite retries
                canRetake = true;
            }
            else if (test.MaxRetries > 0)
            {
                long retryCount = (test.MaxRetries);
                if (existingScoreCount <= retryCount)
                    canRetake = true;
            }
            return canRetake;
        }

        /// <summary>
        /// Reports the status of the latest instance (highest InstanceID) for this test, user and
        /// document. No instance, or a practice instance, gives None.
        /// </summary>
        public TestScoreFlags GetStatus(long testID, long userID, long docID)
        {
            TestScoreList scores =
                _context.GetExistingTestInstancesDKT(testID, userID, docID)
                .ConvertTo<tstestscores, TestScoreList>(_dataSource);
            TestScore topScore = null;
            // The strict < keeps the first of equal InstanceIDs; the same max pick recurs in
            // CreateTestInstance and GetTestInstanceForFeedback.
            foreach (TestScore score in scores)
            {
                if (topScore == null)
                {
                    topScore = score;
                }
                else
                {
                    topScore = topScore.InstanceID < score.InstanceID ? score : topScore;
                }
            }

            if (topScore == null || topScore.Practice)
            {
                return TestScoreFlags.None;
            }
            // Checks run in a fixed order, so Started+Partial wins over Started alone, and Partial
            // wins over Completed when both are set. Flags with none of these bits throw.
            if (topScore.IsStarted && topScore.IsPartiallyScored)
            {
                return TestScoreFlags.StartedPartial;
            }
            else if (topScore.IsStarted)
            {
                return TestScoreFlags.Started;
            }
            else if (topScore.IsPartiallyScored)
            {
                return TestScoreFlags.Partial;
            }
            else if (topScore.IsCompleted)
            {
                return TestScoreFlags.Completed;
            }
            else
            {
                throw new InvalidOperationException("Invalid status for test #" + testID);
            }
        }

        /// <summary>
        /// Starts a new instance when there is no prior score, when practice is requested, or when
        /// the latest score is Completed and CanRetakeTest allows another. If the latest is still
        /// Started, that instance is resumed. Otherwise it returns 0.
        /// </summary>
        public long CreateTestInstance(Session session, long testID, long docID, bool practice)
        {
            long testInstanceNum = 0;

            TestScore topScore = null;
            // Unlike GetStatus, the candidate scores come from the test wrapper's active-score
            // lookup, and their count is what CanRetakeTest compares against MaxRetries.
            TestScoreList scores = _testwrapper.GetActiveTestScores(session, testID, docID);

            foreach (TestScore score in scores)
            {
                if (topScore == null)
                {
                    topScore = score;
                }
                else
                {
                    topScore = topScore.InstanceID < score.InstanceID ? score : topScore;
                }
            }

            if (topScore == null ||
                practice ||
                (topScore.IsCompleted &&
                    CanRetakeTest(testID, scores.Count)))
            {
                tstestscores data = new tstestscores();
                data.practicetest = practice ? 1 : 0;
                data.usernum = session.User.ID;
                data.tstestnum = testID;
                data.rgdocid = docID;
                // The new row starts with its default flags plus Started, which is the state
                // ScoreTest and GetStatus expect for an open attempt.
                data.flags = data.flags.SetFlag(TestScoreFlags.Started, true);
                _context.InsertTestScores(data);
                // The instance number is read back from the row after InsertTestScores, so the
                // insert must fill it in.
                testInstanceNum = data.tstestinstancenum;
                // Every newly created instance, practice included, calls LockTest for the test.
                _context.LockTest(testID);
            }
            else if (topScore.IsStarted)
            {
                testInstanceNum = topScore.InstanceID;
            }

            return testInstanceNum;
        }

        /// <summary>
        /// Returns the highest InstanceID for this test, user and document whatever its flags or
        /// practice mark, or 0 when none exists.
        /// </summary>
        public long GetTestInstanceForFeedback(long testID, long docID, long userID)
        {
            long testInstanceNum = 0;

            TestScore topScore = null;
            foreach (TestScore score in _context.GetExistingTestInstancesDKT(testID, userID, docID).ConvertTo<tstestscores, TestScoreList>(_dataSource))
            {
                if (topScore == null)
                {
                    topScore = score;
                }
                else
                {
                    topScore = topScore.InstanceID < score.InstanceID ? score : topScore;
                }
            }

            if (topScore != null)
            {
                testInstanceNum = topScore.InstanceID;
            }

            return testInstanceNum;
        }

        /// <summary>
        /// Records a single-choice answer. answerorder holds the chosen answer's sequence number.
        /// </summary>
        public void InsertTestScore(long testID, long testInstanceNum, long questionNum, long seqnum)
        {
            tsqresults data = new tsqresults();
            data.tstestnum = testID;
            data.tstestinstancenum = testInstanceNum;
            data.tsquestionnum = questionNum;
            data.answerorder = seqnum;

            // The delete and insert share one transaction, committed only after the insert, so a
            // question keeps exactly one answer row per instance.
            using (DatabaseTransaction transaction = _context.BeginTransaction())
            {
                //If an earlier answer is already in, delete it
                _context.DeleteAnswersForTest(testInstanceNum, testID, questionNum);

                _context.InsertTsqResults(data);

                transaction.Commit();
            }
        }

        /// <summary>
        /// Records a multi-select answer as one row per chosen sequence number, after deleting
        /// earlier rows for the question. An empty seqnums clears the answer and inserts nothing.
        /// The row count matters later, because scoring compares it with the number of correct
        /// answers.
        /// </summary>
        public void InsertTestScoreMultiSelect(long testID, long testInstanceNum, long questionNum, IEnumerable<long> seqnums)
        {
            tsqresults data = new tsqresults();

            using (DatabaseTransaction transaction = _context.BeginTransaction())
            {
                //If earlier answers are already in, delete them.
                _context.DeleteAnswersForTest(testInstanceNum, testID, questionNum);
                foreach (long seqnum in seqnums)
                {
                    // The same tsqresults object is reused, with its fields set again before each
                    // insert.
                    data.tstestnum = testID;
                    data.tstestinstancenum = testInstanceNum;
                    data.tsquestionnum = questionNum;
                    data.answerorder = seqnum;

                    //Insert a record for each answer the user selected.
                    _context.InsertTsqResults(data);
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Stores the essay text in essayanswer, replacing any earlier answer for the question
        /// inside one committed transaction.
        /// </summary>
        public void InsertTestScoreEssay(long testID, long testInstanceNum, long questionNum, string response)
        {
            tsqresults data = new tsqresults();
            data.tstestnum = testID;
            data.tstestinstancenum = testInstanceNum;
            data.tsquestionnum = questionNum;
            data.essayanswer = response;
            using (DatabaseTransaction transaction = _context.ObtainDatabaseTransaction())
            {
                //If an earlier answer is already in, delete it
                _context.DeleteAnswersForTest(testInstanceNum, testID, questionNum);

                _context.InsertTsqResults(data);

                transaction.Commit();
            }
        }

        /// <summary>
        /// True when the context reports at least one ungraded essay row for this instance.
        /// </summary>
        public bool HasUngradedEssays(long testInstanceNum, long testID)
        {
            long essayCount = _context.GetUngradedEssaysCount(testInstanceNum, testID, (long)QuestionType.Essay);
            return essayCount > 0;
        }

        /// <summary>
        /// Completes an instance that ScoreTest left Started+Partial once its essays are graded.
        /// The correct count uses the same multi-select rule as ScoreTest. The row then moves to
        /// Completed, a certificate may be stored, the transaction commits and notifications go out
        /// with includesEssays true. A missing test throws InvalidTestException; a missing or
        /// non-partial instance rolls back and throws ArgumentNullException.
        /// </summary>
        public TestScore ScorePartialTest(Session session, long testInstanceNum, long testID, long userID)
        {
            using (DatabaseTransaction transaction = _context.ObtainDatabaseTransaction())
            {
                TsTestCount testCount = _context.GetMinScoreAndQCount(testID);
                if (testCount == null)
                {
                    throw new InvalidTestException("Test #" + testID + " cannot be found");
                }
                long minimumToPass = testCount.MinimumToPass;
                long numQuestions = testCount.Count;

                long passingResultsCount = 0;
                bool passedTest = false;

                //If this first time through set to true.  We don't want to count MultiSelect questions if they don't get all the answers right.
                bool firstTime = true;
                HashSet<long> questionsCorrect = new HashSet<long>();

                Dictionary<long, long> multiSelectQuestionAnswerMap = null;
                List<tsqresults> questionResults = _context.GetQuestionResponses(testInstanceNum, testID).ToList();
                // This query carries the question number in MinimumToPass and the number of
                // correct answers in Count, which is why the map is keyed by cnt.MinimumToPass.
                IEnumerable<TsTestCount> multiSelectQAnsCount = _context.GetAnswerCountForMultiSelectQuestions(testID, (long)QuestionType.MultiSelect, (long)AnswerType.MultiSelect);
                if (multiSelectQAnsCount.Any())
                {
                    multiSelectQuestionAnswerMap = new Dictionary<long, long>();
                    foreach (TsTestCount cnt in multiSelectQAnsCount)
                    {
                        long count = cnt.Count;
                        multiSelectQuestionAnswerMap.Add(cnt.MinimumToPass, count);
                    }
                }

                // A multi-select question whose number of response rows equals its number of
                // correct answers leaves the map. Questions left in the map had too few or too
                // many selections and are never counted correct.
                if (multiSelectQuestionAnswerMap != null && multiSelectQuestionAnswerMap.Count > 0)
                {
                    var brkdown = from qr in questionResults
                                    group qr by qr.tsquestionnum into lst
                                    select new
                                    {
                                        QuestionID = lst.Key,
                                        ResponseCount = lst.Count()
                                    };
                    long quesID;
                    long count;
                    foreach (var grp in brkdown)
                    {
                        quesID = grp.QuestionID;
                        if (multiSelectQuestionAnswerMap.TryGetValue(quesID, out count))
                        {
                            if (grp.ResponseCount == count)
                            {
                                multiSelectQuestionAnswerMap.Remove(quesID);
                            }
                        }
                    }
                }

                // Same two-pass walk as getCorrectQuestionCount. Pass one adds every question not
                // left in the map. Setting row to -1 makes the loop restart at 0, and pass two
                // removes any question with an incorrect row. With no responses the loop never
                // runs and the count stays 0.
                for (int row = 0; row < questionResults.Count; row++)
                {
                    tsqresults result = questionResults[row];

                    long questionID = result.tsquestionnum;
                    bool isCorrect = (result.questioncorrect == 1);

                    if (firstTime && (multiSelectQuestionAnswerMap == null || !multiSelectQuestionAnswerMap.ContainsKey(questionID)))
                    {
                        questionsCorrect.Add(questionID);
                    }
                    else if (!isCorrect)
                    {
                        questionsCorrect.Remove(questionID);
                    }

                    //When we've gone through the list of results once we'll toggle this off so we only catch questions we shouldn't count, not questions we shouldn't count BUT get off the first pass.
                    if (row + 1 == questionResults.Count && firstTime)
                    {
                        firstTime = false;
                        row = -1;
                    }
                }

                passingResultsCount = questionsCorrect.Count;
                // Zero correct never passes, even when minimumToPass is 0.
                if (passingResultsCount > 0 && passingResultsCount >= minimumToPass)
                {
                    passedTest = true;
                }

                //Lastly check to make sure that the current instanceID/userID combo is an un-scored test
                tstestscores data = _context.GetSpecificTestInstanceByTestCatID(testInstanceNum, testID, userID);
                if (data != null &&
                    data.flags.IsFlagSet(TestScoreFlags.Started) &&
                    data.flags.IsFlagSet(TestScoreFlags.Partial))
                {
                    long updatedFlags = data.flags;
                    updatedFlags = updatedFlags.SetFlag(TestScoreFlags.Started, false);
                    updatedFlags = updatedFlags.SetFlag(TestScoreFlags.Partial, false);
                    updatedFlags = updatedFlags.SetFlag(TestScoreFlags.Completed, true);
                    // Stays 0 when GenerateCertificate returns null, either because no certificate
                    // applies or because it failed and the error was logged.
                    long certificateDocumentId = 0;

                    CertificateProperties certProps = new CertificateProperties()
                    {
                        Passed = passedTest,
                        DocumentID = data.rgdocid,
                        Score = passingResultsCount,
                        session = session,
                        TestDate = data.testdatetime,
                        TestID = testID,
                        UserID = userID
                    };
                    Document doc = GenerateCertificate(certProps);
                    if (doc != null)
                    {
                        certificateDocumentId = doc.ID;
                    }

                    // The stored test time is kept as data.testdatetime, and the same value
                    // becomes TimeFinished on the returned score.
                    _context.UpdateTestScoreDKT(passingResultsCount, passedTest ? 1 : 0,
                                        numQuestions, data.testdatetime, updatedFlags, data.rgdocid, certificateDocumentId,
                                        testInstanceNum, testID, userID);
                    
                    // The commit happens before notifications are built, so an exception while
                    // sending leaves the completed score stored.
                    transaction.Commit();

                    TestScore score = new TestScore();
                    score.InstanceID = testInstanceNum;
                    score.Passed = passedTest;
                    score.QuestionCount = numQuestions;
                    score.Score = passingResultsCount;
                    score.TestID = testID;
                    score.UserID = userID;
                    score.Flags = (TestScoreFlags)updatedFlags;
                    score.TimeFinished = data.testdatetime;
                    score.RGDocID = data.rgdocid;
                    // includesEssays is true here, so the scoring-complete notification can go
                    // out, unlike the completion path in MarkTestComplete.
                    SendNotificationsUponTestCompletion(session, testID, score, true);
                    return score;
                }

                transaction.Rollback();
                throw new ArgumentNullException("Cannot find instance of Test with: " +
                    "Instance #" + testInstanceNum + " and Test #" + testID);
            }
        }

        /// <summary>
        /// For each answer row the context returns for this test and answer type, calls
        /// UpdateQuestionResults for this instance with that row's question and sequence numbers.
        /// ScoreTest runs this before reading questioncorrect from the responses.
        /// </summary>
        private IEnumerable<tsanswers> scoreQuestion(long testInstanceNum, long testID, long answerType)
        {
            IEnumerable<tsanswers> results = _context.GetQuestionResultsForScoring(testID, answerType);
            foreach (tsanswers result in results)
            {
                _context.UpdateQuestionResults(testInstanceNum, testID, result.tsquestionnum, result.seqnum);
            }
            return results;
        }

        // Multiple answers may be needed for certain questions.
        // For example, "Which of the following colors are primary: Blue, Yellow, Orange"
        // requires both Blue *and* Yellow
        // This method returns only the multi-select questions with more than one correct answer,
        // where the key is the question num, and the value is the number of correct answers.
        private Dictionary<long, long> getMultiSelectAnswers(long testID, long questionType, long answerType)
        {
            // Never returns null: with no multi-select rows the map is simply empty.
            Dictionary<long, long> questionAnswerMap = new Dictionary<long, long>();
            IEnumerable<TsTestCount> queryResult = _context.GetAnswerCountForMultiSelectQuestions(testID, (long)QuestionType.MultiSelect, (long)AnswerType.MultiSelect);
            if (queryResult.Any())
            {
                foreach (TsTestCount cnt in queryResult)
                {
                    long count = cnt.Count;
                    // Dictionary.Add throws ArgumentException if the query returns the same
                    // question number twice.
                    questionAnswerMap.Add(cnt.MinimumToPass, count);
                }
            }
            return questionAnswerMap;
        }

        /// <summary>
        /// Returns the IDs of questions counted correct. With isFirstPass true, pass one adds every
        /// question not in the map regardless of correctness. Pass two removes any question that
        /// has an incorrect row. Example: question 4 needs 2 answers and the user picks one right
        /// and one wrong. The counts match, so 4 leaves the map and is added, then the wrong row
        /// removes it. Picking only 1 leaves 4 in the map, so it is never counted.
        /// </summary>
        private HashSet<long> getCorrectQuestionCount(bool isFirstPass, Dictionary<long, long> multiSelectQuestionAnswerMap, List<tsqresults> questionResults)
        {
            HashSet<long> questionsCorrect = new HashSet<long>();
            for (int row = 0; row < questionResults.Count; row++)
            {
                tsqresults result = questionResults[row];

                long questionID = result.tsquestionnum;
                bool isCorrect = (result.questioncorrect == 1);

                if (isFirstPass && (multiSelectQuestionAnswerMap == null || !multiSelectQuestionAnswerMap.ContainsKey(questionID)))
                {
                    questionsCorrect.Add(questionID);
                }
                else if (!isCorrect)
                {
                    questionsCorrect.Remove(questionID);
                }

                //When we've gone through the list of results once we'll toggle this off so we only catch questions we shouldn't count, not questions we shouldn't count BUT get off the first pass.
                if (row + 1 == questionResults.Count && isFirstPass)
                {
                    isFirstPass = false;
                    // Setting row to -1 restarts the walk at index 0 after the loop increment;
                    // this happens once because isFirstPass is now false.
                    row = -1;
                }
            }
            return questionsCorrect;
        }

        /// <summary>
        /// Scores a submitted attempt. It throws before any write if the test is missing or any
        /// question is unanswered. Answers are always marked through scoreQuestion. A practice run,
        /// or a test without essays, is then counted and completed. A non-practice test with essays
        /// is only flagged Partial and the method returns null until ScorePartialTest completes it.
        /// </summary>
        public TestScore ScoreTest(Session session, long testInstanceNum, long testID, long userID, long documentID, bool practice)
        {
            using (DatabaseTransaction transaction = _context.ObtainDatabaseTransaction())
            {
                //If no questions are unanswered then we want to score the test.
                TsTestCount testCount = _context.GetMinScoreAndQCount(testID);
                if (testCount == null)
                {
                    throw new InvalidTestException("Test #" + testID + " cannot be found");
                }
                long minimumToPass = testCount.MinimumToPass;

                if (_context.GetUnansweredQuestionCount(testInstanceNum, testID) > 0)
                {
                    throw new IncompleteTestException("Not all questions have been answered for Test #" + testID + ".  Unable to score test at this time.");
                }

                long passingResultsCount = 0;
                long numQuestions = 0;
                bool passedTest = false;
                bool hasEssayQuestions = false;
                // A null count is treated like zero: the test is handled as having no essays.
                long? essayQuestionCount = _context.GetEssayQuestionCount(testID, (long)QuestionType.Essay);
                if (essayQuestionCount != null && essayQuestionCount > 0)
                {
                    hasEssayQuestions = true;
                }

                //Score the test
                scoreQuestion(testInstanceNum, testID, 0);

                // numQuestions stays 0 for the non-practice essay path; that path never completes
                // here, so the value is not stored.
                if (practice || !hasEssayQuestions)
                {
                    numQuestions = testCount.Count;

                    List<tsqresults> questionResults = _context.GetQuestionResponses(testInstanceNum, testID).ToList();

                    //get the distinct list of Multi-Select questions.
                    //multiSelectQuestions are the multi-select questions where the key is the question num, and the value is the number of correct answers.
                    Dictionary<long, long> multiSelectQuestionAnswerMap = getMultiSelectAnswers(testID, (long)QuestionType.MultiSelect, (long)AnswerType.MultiSelect);
                    if (multiSelectQuestionAnswerMap != null && multiSelectQuestionAnswerMap.Count > 0)
                    {
                        var brkdown = from qr in questionResults
                                      group qr by qr.tsquestionnum into lst
                                      select new
                                      {
                                          QuestionID = lst.Key,
                                          ResponseCount = lst.Count()
                                      };
                        long quesID;
                        long count;
                        foreach (var grp in brkdown)
                        {
                            quesID = grp.QuestionID;
                            if (multiSelectQuestionAnswerMap.TryGetValue(quesID, out count))
                            {
                                if (grp.ResponseCount == count)
                                {
                                    multiSelectQuestionAnswerMap.Remove(quesID);
                                }
                            }
                        }
                    }
                    // Every question left in the map by the step above is excluded by
                    // getCorrectQuestionCount.
                    bool isFirstPass = true;
                    HashSet<long> questionsCorrect = getCorrectQuestionCount(isFirstPass, multiSelectQuestionAnswerMap, questionResults);


                    passingResultsCount = questionsCorrect.Count;
                    // As in ScorePartialTest, at least one correct answer is needed to pass,
                    // whatever minimumToPass is.
                    if (passingResultsCount > 0 && passingResultsCount >= minimumToPass)
                    {
                        passedTest = true;
                    }
                }


                //Lastly check to make sure that the current instanceID/userID combo is an un-scored test
                tstestscores data = _context.GetSpecificTestInstanceByTestCatID(testInstanceNum, testID, userID);
                if (data != null)
                {
                    if (hasEssayQuestions)
                    {
                        //If the test includes an essay_question, mark the test as partially scored.
                        if (practice)
                        {
                            // MarkPracticeEssaysCorrect - Practice allowed for all the essay question of the test, these essay Questions are complete
                            long practiceCorrectEssayCount = MarkPracticeEssaysCorrect(testInstanceNum, testID);
                            passingResultsCount += practiceCorrectEssayCount;
                            if (passingResultsCount > 0 && passingResultsCount >= minimumToPass)
                            {
                                passedTest = true;
                            }
                            // MarkTestComplete commits the transaction, so this path returns
                            // straight away without touching it.
                            TestScore score = MarkTestComplete(session, transaction,
                                data, documentID, testID, userID, testInstanceNum,
                                passedTest, passingResultsCount, numQuestions);
                            return score;
                        }
                        else
                        {
                            // Only Partial is added here; Started stays set, so the row reads
                            // Started+Partial, the state ScorePartialTest and GetEssays look for.
                            long updatedFlags = data.flags;
                            updatedFlags = updatedFlags.SetFlag(TestScoreFlags.Partial, true);

                            _context.UpdatePartialTestScoreDKT(_context.GetDataSourceDate(),
                                                    updatedFlags, documentID, testInstanceNum, testID, userID);
                            transaction.Commit();

                            // Something needs to be scored
                            List<long> admins = GetAdminSelectedForNotification(testID, NotificationType.ManualScoring);
                            // The needs-scoring notice goes out only after the commit, and only
                            // when at least one admin is selected for manual scoring.
                            if (admins.HasItems())
                            {
                                Test test = _testwrapper.GetTestByID(session.DataSourceName, testID);
                                TestNeedsScoredNotification notification = new TestNeedsScoredNotification(
                                    session, test, admins);
                                _testNotificationWrapper.Send(notification);
                            }

                            // Null tells the caller the attempt is stored but awaits manual essay
                            // scoring.
                            return null;
                        }
                    }
                    else
                    {
                        TestScore score = MarkTestComplete(session, transaction,
                            data, documentID, testID, userID, testInstanceNum,
                            passedTest, passingResultsCount, numQuestions);
                        return score;
                    }
                }

                // Reached only when no score row exists for this instance, test and user.
                transaction.Rollback();
                throw new ArgumentNullException("Cannot find instance of Test with: " +
                    "Instance #" + testInstanceNum + " and Test #" + testID);
            }
        }

        /// <summary>
        /// Stores a certificate only when the test has the Certificate flag, and with
        /// StoreOnlyPassing only for a pass. Any exception, from lookups or storage, is logged at
        /// Error level and yields null. Scoring then goes on with certificate ID 0 instead of
        /// failing.
        /// </summary>
        private Document GenerateCertificate(CertificateProperties props)
        {
            Document doc = null;

            try
            {
                Test test = _testwrapper.GetTestByID(_dataSource, props.TestID);

                if (test.Flags.IsFlagSet(TestFlags.Certificate))
                {
                    bool storeOnlyPassing = test.Flags.IsFlagSet(TestFlags.StoreOnlyPassing);

                    User user = _userWrapper.FromID(_dataSource, props.UserID);
                    // The Certificate is disposed when the using block ends, whether or not data
                    // was stored.
                    using (Certificate cert = new Certificate(
                        props, test.Name, _userWrapper.DisplayName(user), test.CertificateDocType))
                    {
                        if (storeOnlyPassing)
                        {
                            if (props.Passed)
                            {
                                doc = cert.StoreCertificateData();
                            }
                        }
                        else
                        {
                            doc = cert.StoreCertificateData();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }

            return doc;
        }

        /// <summary>
        /// Sends the scoring-complete notice only when includesEssays is true and it is enabled,
        /// and the user pass/fail notice only when enabled. Exactly one admin notice, pass or fail,
        /// is always sent, carrying the selected admin IDs even when that list is empty.
        /// </summary>
        private void SendNotificationsUponTestCompletion(Session session, long testID, TestScore score, bool includesEssays)
        {
            Test test = _testwrapper.GetTestByID(session.DataSourceName, testID);

            if (includesEssays && IsTestScoringCompleteNotificationEnabled(testID))
            {
                TestScoringCompleteNotification notification = new TestScoringCompleteNotification(session, test, score);
                _testNotificationWrapper.Send(notification);
            }

            if (IsUserPassFailNotificationEnabled(testID))
            {
                TestUserPassFailNotification notification = new TestUserPassFailNotification(session, test, score);
                _testNotificationWrapper.Send(notification);
            }

            if (score.Passed)
            {
                List<long> notifyIDs = GetAdminSelectedForNotification(testID, NotificationType.AdminPass);

                TestAdminPassNotification passNotification = new TestAdminPassNotification(session, test, score, notifyIDs);
                _testNotificationWrapper.Send(passNotification);
            }
            else
            {
                List<long> notifyIDs = GetAdminSelectedForNotification(testID, NotificationType.AdminFail);

                TestAdminFailNotification failNotification = new TestAdminFailNotification(session, test, score, notifyIDs);
                _testNotificationWrapper.Send(failNotification);
            }
        }

        /// <summary>
        /// Calls UpdateEssayResult with 1 for every essay question on the test in this instance. It
        /// returns the number of essay questions, which is added to the practice score whatever the
        /// update changed.
        /// </summary>
        private long MarkPracticeEssaysCorrect(long testInstanceNum, long testID)
        {
            long practiceCorrectEssayCount = 0;
            QuestionList practiceEssayListOnTest = GetEssayQuestionsOnTest(testID);
            foreach (Question questionInTest in practiceEssayListOnTest)
            {
                // By default, when a test is viewed practice essay is set as complete
                _context.UpdateEssayResult( 1, testInstanceNum, testID, questionInTest.ID );
                practiceCorrectEssayCount++;
            }
            return practiceCorrectEssayCount;
        }

        /// <summary>
        /// Finishes an instance: clears Started, sets Completed and leaves Partial as it was. A
        /// certificate is stored only for non-practice rows. The score is updated and the caller's
        /// transaction committed. Notifications go out with includesEssays false, so the
        /// scoring-complete notice is never sent from here.
        /// </summary>
        private TestScore MarkTestComplete(Session session, DatabaseTransaction scope,
            tstestscores scoreInstance, long documentID, long testID,
            long userID, long testInstanceNum, bool passedTest,
            long passingResultsCount, long questionCount)
        {
            long updatedFlags = scoreInstance.flags;
            updatedFlags = updatedFlags.SetFlag(TestScoreFlags.Started, false);
            updatedFlags = updatedFlags.SetFlag(TestScoreFlags.Completed, true);

            // The data source date becomes the certificate date and the returned TimeFinished,
            // while the stored test time stays scoreInstance.testdatetime.
            DateTime currentDataSourceDate = _context.GetDataSourceDate();
            long certificateDocumentId = 0;

            if (scoreInstance.practicetest == 0)
            {
                CertificateProperties certProps = new CertificateProperties()
                {
                    Passed = passedTest,
                    DocumentID = documentID,
                    Score = passingResultsCount,
                    session = session,
                    TestDate = currentDataSourceDate,
                    TestID = testID,
                    UserID = userID
                };
                Document doc = GenerateCertificate(certProps);
                if (doc != null)
                {
                    certificateDocumentId = doc.ID;
                }
            }

            _context.UpdateTestScoreDKT(passingResultsCount, passedTest ? 1 : 0,
                                        questionCount, scoreInstance.testdatetime, updatedFlags, scoreInstance.rgdocid,
                                        certificateDocumentId, testInstanceNum, testID, userID);

            // This commits the transaction owned by the caller, and both callers return right
            // after.
            scope.Commit();

            // RGDocID is not set on this score, unlike the one ScorePartialTest returns.
            TestScore score = new TestScore();
            score.InstanceID = testInstanceNum;
            score.Passed = passedTest;
            score.QuestionCount = questionCount;
            score.Score = passingResultsCount;
            score.TestID = testID;
            score.UserID = userID;
            score.Flags = (TestScoreFlags)updatedFlags;
            score.TimeFinished = currentDataSourceDate;

            SendNotificationsUponTestCompletion(session, testID, score, false);
            return score;
        }
    }
}

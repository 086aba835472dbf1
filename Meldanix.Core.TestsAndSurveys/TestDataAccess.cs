/************************************************************************
*       FILENAME                : TestDataAccess.cs
*
*       DESCRIPTION             : This file impliments the data store of the ITestDataAccess
*	object
***********************************************************************/

using System;
using System.Collections;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Types;
using Meldanix.Core.Collaboration;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Logging;
using FenteLor;

using System.Linq;

using Meldanix.Core;
using Meldanix.Core.Collaboration.KnowledgeTransfer;
using Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications;


namespace Meldanix.Core.TestsAndSurveys {
    /// <summary>
    /// Data access for tests and their questions, user attempts (tstestscores instances), answers,
    /// scoring, certificates, notification settings and DKT document links. Each public method
    /// builds its own DataOperation or DatabaseContext from the data source name and runs the
    /// static queries declared at the bottom of the class; multi-step writes go through a
    /// TransactionScope. An attempt's progress lives in TestScoreFlags bits on its tstestscores
    /// row: CreateTestInstance sets TestStarted, ScoreTest either completes the row or adds
    /// TestPartiallyScored when essays need grading, and ScoreEssay finishes the row through
    /// ScorePartialTest once no essay is left ungraded.
    /// </summary>
    internal class TestDataAccess : DataAccessBase, ITestDataAccess {
        /// <summary>
        /// Copy of the constructor argument, read by the notification lookups and certificate
        /// generation; the other methods use the base class's DataSourceName instead.
        /// </summary>
        private string _dataSourceName;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="dataSourceName">The data source name</param>
        public TestDataAccess(string dataSourceName)
            : base(dataSourceName) {
            _dataSourceName = dataSourceName;
        }
        /// <summary>
        /// Fetches a test from the database.
        /// </summary>
        /// <param name="testID">Unique ID of the test</param>
        /// <returns>Test object with top level data filled, but not child objects</returns>
        public Test GetTestByID(long testID) {
            // Runs _getTest with the ID as its only parameter and maps the row onto Test;
            // questions are loaded separately through GetQuestionsForTest.
            return _getTest.ExecuteAs<Test>(NewDataOperation(), new object[] { testID });
        }
        /// <summary>
        /// Fetches a questions on a Test and all of its associated data using a filter 
        /// to assist in the speed of the query.
        /// </summary>
        /// <param name="testID">The unique ID of the test</param>
        /// <returns>List of all questions and answers</returns>
        public QuestionList GetQuestionsForTest(long testID) {
            QuestionList questions = new QuestionList();
            // One DataOperation is shared by the question query and the lock query below.
            DataOperation dataOperation = NewDataOperation();

            // Rows come back in the test's SEQNUM order. Because feedback is left outer joined, a
            // question with no feedback still appears, and its feedback object is null.
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> queryResult = _getTestQuestions.ExecuteList(dataOperation, new object[] { testID });
            if (queryResult.Any()) {
                foreach (Meldanix.Data.StaticQuery.AggregateDataObject aggObj in queryResult) {
                    Question newQuestion = new Question(aggObj.GetDataObject<FenteLor.tsquestions>());

                    FenteLor.tsquestionsfb fb = aggObj.GetDataObject<FenteLor.tsquestionsfb>();
                    // A missing feedback row becomes an empty string, so Feedback is never null
                    // for questions built here.
                    newQuestion.Feedback = fb != null ? fb.feedbacktext : string.Empty;

                    questions.Add(newQuestion);
                }
            }

            // The lock lookup is skipped when the test has no questions, so no query is sent with
            // an empty IN list.
            if (questions.Count > 0) {
                // _getLockedQuestions returns the distinct IDs among these questions that are
                // linked to any test with ISLOCKED = 1, not only this one. A question shared with
                // another locked test is therefore marked locked here too. CreateTestInstance sets
                // that lock when an attempt is created.
                IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> lockResult = _getLockedQuestions.ExecuteList(dataOperation,
                    new object[] { new Meldanix.Data.InClauseList(questions.Select(q => q.ID)) });
                foreach (Meldanix.Data.StaticQuery.AggregateDataObject queryAggregateDataObject in lockResult) {
                    FenteLor.tsquestions rowFromSchema = queryAggregateDataObject.GetDataObject<FenteLor.tsquestions>();
                    long qId = rowFromSchema.tsquestionnum;

                    // A returned ID that is not in the list is ignored.
                    Question matchingQuestion = questions.Find(qId);
                    if (null != matchingQuestion) {
                        matchingQuestion.IsLocked = true;
                    }
                }
            }

            return questions;
        }
        /// <summary>
        /// Given a testID, return all essay questions on that test
        /// </summary>
        /// <param name="testID">The ID of the test</param>
        /// <returns>Questions of type Essay</returns>
        public Meldanix.Core.TestsAndSurveys.QuestionList GetEssayQuestionsOnTest(long testID) {
            QuestionList questions = new QuestionList();
            DataOperation dataOperation = NewDataOperation();

            // Only the question number column is selected, so each Question built below holds
            // little more than its ID; MarkPracticeEssaysCorrect uses only that ID.
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> queryResult = _getEssayTestQuestions.ExecuteList(dataOperation,
                new object[] {testID});
            foreach(Meldanix.Data.StaticQuery.AggregateDataObject dataObject in queryResult) {
                Question q = new Question(dataObject.GetDataObject<FenteLor.tsquestions>());
                questions.Add(q);
            }
            return questions;
        }

        /// <summary>
        /// Gets a list of Essays for a given test category
        /// </summary>
        /// <param name="testCatID">The unique ID of the test category</param>
        /// <returns>List of essays from the question results table</returns>
        public QuestionResultList GetEssays(long testCatID) {
            QuestionResultList results = new QuestionResultList();
            DataOperation dataOperation = NewDataOperation();
            
            // One row per essay answer in a non-practice attempt of any test in the category,
            // joined with the attempt's user and flags.
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> queryResult = _getEssays.ExecuteList(dataOperation, new object[] { testCatID });
            foreach (Meldanix.Data.StaticQuery.AggregateDataObject dataObject in queryResult) {
                FenteLor.tstestscores testScoreDataObj = dataObject.GetDataObject<FenteLor.tstestscores>();
                long testFlags = testScoreDataObj.flags;

                // Only attempts that were submitted and wait for essay grading (TestStarted and
                // TestPartiallyScored both set) or are completed are kept. An attempt that is
                // merely started is skipped.
                if ((FlagUtility.IsFlagSet<TestScoreFlags>(testFlags, TestScoreFlags.TestStarted) && FlagUtility.IsFlagSet<TestScoreFlags>(testFlags, TestScoreFlags.TestPartiallyScored)) || FlagUtility.IsFlagSet<TestScoreFlags>(testFlags, TestScoreFlags.TestCompleted)) {
                    FenteLor.tsqresults qresults = dataObject.GetDataObject<FenteLor.tsqresults>();
                    QuestionResult essay = new QuestionResult(qresults.tstestinstancenum, qresults.tstestnum, qresults.tsquestionnum, testScoreDataObj.usernum, qresults.essayanswer);
                    // Both columns store 1 for true; any other value reads as false.
                    essay.EssayScored = (1L == qresults.essayscored);
                    essay.IsCorrect = (1L == qresults.questioncorrect);

                    // Looks for an essay already collected for the same test, question and user,
                    // which must come from another attempt.
                    QuestionResult existingEssay = results.Find(
                                        delegate(QuestionResult e) {
                                            return e.TestID == essay.TestID && e.QuestionID == essay.QuestionID && e.UserID == essay.UserID;
                                        });
                                        
                    // When the collected essay comes from a lower instance number, its attempt row
                    // is loaded and its rgdocid compared with this attempt's. Example: instances 4
                    // and 9 both for document 12 leave only instance 9's essay; instance 4 for
                    // document 12 and 9 for document 15 keep both. A collected essay with a higher
                    // instance number is kept alongside this one.
                    if (existingEssay != null && existingEssay.InstanceID < essay.InstanceID) {
                        //this is a partial retake. If the instances have the same documentID, they should be the same essay
                        FenteLor.tstestscores result =  _getSpecificTestInstance.Execute<FenteLor.tstestscores>(dataOperation, 
                            new object[] {existingEssay.InstanceID, existingEssay.TestID, existingEssay.UserID});
                        if (result.rgdocid == testScoreDataObj.rgdocid) {
                            results.Remove(existingEssay);
                        }
                    }

                    // The current essay is added whether or not an older one was removed.
                    results.Add(essay);
                }
            }
            
            return results;
        }
        /// <summary>
        /// Updates the flags property in the tstestscores object to deactivate all test scores for the given test and user
        /// </summary>
        /// <param name="testID">The ID of the test</param>
        /// <param name="userID">The ID of the user</param>
        public void ResetTestScoresForUser(long testID, long userID) {
            // Sets ISACTIVE to 1 on every attempt of the test by the user;
            // GetActiveTestScoresForUser matches only ISACTIVE 0, so reset attempts drop out of
            // it.
            _resetScoresForUser.Execute(NewDataOperation(), new object[] { testID, userID });
        }
        /// <summary>
        /// Given a test instance, return the metadata for it
        /// </summary>
        /// <param name="testInstanceID">Unique ID of the instance</param>
        /// <returns>Instance information of the test score</returns>
        public TestScore GetTestScoreForTestInstance(long testInstanceID, long testID) {
            // The query matches the exact instance and test and sorts ascending by instance
            // number, so the last element is the highest-numbered match.
            TestScoreList s = _getUserTestScores.ExecuteListAs<TestScoreList>(NewDataOperation(), new object[] { testInstanceID, testID });
            //This can sometimes happen in testing - if it does, don't sacrifice usability to get test passing
            if (s == null) {
                return null;
            }
            return s[s.Count - 1];
        }
        /// <summary>
        /// Gets a list of all test scores for a given test category. Does not include practice test runs or deleted users
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="testCatID">The ID of the test category to retrieve scores from</param>
        /// <returns>List of tstestscores</returns>
        public TestScoreList GetAllTestScoresForCategory(Session session, long testCatID) {
            // Every tstestscores row becomes a TestScore stamped with this data source name before
            // filtering.
            TestScoreList allResults = new TestScoreList(_getAllTestScoresForTestCategory.ExecuteList(NewDataOperation(), new object[] { testCatID }).As<FenteLor.tstestscores, TestScore>(delegate(TestScore u) { u.DataSourceName = DataSourceName; }));
            TestScoreList resultsWithUsers = new TestScoreList();
            foreach (TestScore result in allResults) {
                // Rows with no user (UserID 0 or below) and practice runs are dropped before the
                // per-row UserInfo.FromID lookup is made.
                if (result.UserID > 0 && !result.Practice) {
                    UserInfo info = UserInfo.FromID(session, result.UserID);
                    // Ignore a user record that does not exist
                    if (info != null && !info.IsServiceAccount && !info.IsDeleted) {
                        // UserName is filled in only on rows that are kept.
                        result.UserName = info.Name;
                        resultsWithUsers.Add(result);
                    }
                }
            }
            return resultsWithUsers;
        }

        /// <summary>
        /// Gets a list of all test scores for a given testID. Includes practice test runs.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="testID">The ID of the test to retrieve scores from</param>
        /// <returns>List of tstestscores</returns>
        public TestScoreList GetAllTestScores(Session session, long testID) {
            // Same pattern as GetAllTestScoresForCategory, but practice runs, service accounts and
            // deleted users stay; only rows without a user ID above 0 or without a found user are
            // dropped.
            TestScoreList allResults = new TestScoreList(_getAllTestScores.ExecuteList(NewDataOperation(), new object[] { testID }).As<FenteLor.tstestscores, TestScore>(delegate (TestScore u) { u.DataSourceName = DataSourceName; }));
            TestScoreList resultsWithUsers = new TestScoreList();
            foreach (TestScore result in allResults) {
                if (result.UserID > 0) {
                    UserInfo info = UserInfo.FromID(session, result.UserID);
                    if (info != null) {
                        result.UserName = info.Name;
                        resultsWithUsers.Add(result);
                    }
                }
            }
            return resultsWithUsers;
        }

        /// <summary>
        /// The user is the session user, not a parameter. The query keeps only non-practice rows
        /// with ISACTIVE 0 for this test and document, so rows reset by ResetTestScoresForUser are
        /// left out.
        /// </summary>
        public TestScoreList GetActiveTestScoresForUser(Session session, long testID, long docID) {
            return new TestScoreList(_getTestScoresForUser.ExecuteList(NewDataOperation(), new object[] { testID, session.User.ID, docID })
                .As<FenteLor.tstestscores, TestScore>(delegate (TestScore u) { u.DataSourceName = DataSourceName; }));
        }
        /// <summary>
        /// Gets a TestList of Tests. If testCategoryIDs is null, will get a list of all tests with a category, 
        /// otherwise will filter tests returned to tests with a category ID passed in.
        /// </summary>
        /// <param name="testCategoryIDs">A list of testCategory IDs to filter by or null to get</param>
        /// <returns>A list of tests from tstests with a TestCategoryID present in parameter list</returns>
        public TestList GetTestsForTestCategory(IEnumerable<long> testCategoryIDs) {
            // All category IDs go into one IN clause, so the list mixes tests from every given
            // category.
            return _getTestsForCategory.ExecuteListAs<TestList>(NewDataOperation(), new object[] { new Meldanix.Data.InClauseList(testCategoryIDs) });
        }

        /// <summary>
        /// Replaces a test's whole question list. Each key is a question ID and its value the
        /// sequence number that GetQuestionsForTest later sorts by; since keys are unique, a
        /// question appears once per test.
        /// </summary>
        public void SetQuestionsOnTest(long testID, Dictionary<long, long> questionIDs) {
            using (TransactionScope tran = ObtainTransactionScope()) {
                DataOperation op = NewDataOperation();
                // Existing links are deleted first, so questions missing from the dictionary are
                // removed; an empty dictionary leaves the test with no questions.
                _deleteQuestionsOnTest.Execute(op, new object[] { testID });
                foreach (KeyValuePair<long, long> keyValue in questionIDs) {
                    long questionID = keyValue.Key;
                    long seqNum = keyValue.Value;

                    tstestxquestions row = new tstestxquestions() {
                        isremoved = 0,
                        tstestnum = testID,
                        tsquestionnum = questionID,
                        seqnum = seqNum
                    };
                    // Every link row is inserted with isremoved 0.
                    op.Insert<tstestxquestions>(row);
                }
                // Commit runs only after the delete and every insert have gone through the same
                // DataOperation.
                tran.Commit();
            }
        }

        public void AssignTestToDKTDocuments(long testID, IEnumerable<long> docIDs) {
            DataOperation op = NewDataOperation();
            foreach (long docID in docIDs) {
                // Each document is read one at a time to decide whether it must be made available
                // before the test is assigned.
                rgdocument doc = _getDKTDocument.Execute<rgdocument>(op, new object[] {docID});
                // A document is made available only when it has no test (tstestnum -1),
                // documentstatus 1 and still holds BelviZaEmptyTime.Value as its available date;
                // its status then becomes 0 and its available date becomes the date part of the
                // data source's current time.
                if (doc.tstestnum == -1 && doc.documentstatus == 1 && doc.availabledate == BelviZaEmptyTime.Value) {
                    _makeDKTDocAvailable.Execute(op, new object[] { DataSource.GetDataSourceTime(DataSourceName).Date, docID});
                }
            }
            // One update then sets tstestnum on all listed documents, including those that were
            // already available.
            _assignTestToDKTDoc.Execute(op, new object[] { testID, new InClauseList(docIDs) });
        }

        public void UnassignTestFromDKTDocuments(long testID, IEnumerable<long> docIDs) {
            // Clears tstestnum to 0 only on listed documents currently assigned to this test;
            // documents assigned to another test are left as they are.
            _unassignTestToDKTDoc.Execute(NewDataOperation(), new object[] { testID, new InClauseList(docIDs) });
        }

        public Dictionary<long, string> GetDKTDocumentsAssignedToTest(long testID) {
            // Returns distinct pairs of item name and document number for documents assigned to
            // the test whose document status and item status are both 0.
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> dataResults = _getDKTDocsForTest.ExecuteList(NewDataOperation(), new object[] { testID });
            Dictionary<long, string> docNamesToIDs = new Dictionary<long, string>();
            foreach (Meldanix.Data.StaticQuery.AggregateDataObject data in dataResults) {
                itemdata item = data.GetDataObject<itemdata>();
                rgdocument doc = data.GetDataObject<rgdocument>();

                // The map is keyed by rgdocumentnum, with the item name as the value.
                if (!docNamesToIDs.ContainsKey(item.itemnum)) {
                    docNamesToIDs.Add(doc.rgdocumentnum, item.itemname);
                }
            }
            return docNamesToIDs;
        }

        public void SaveTestNotifications(long testId, bool notifyManualScoring, bool notifyScoringComplete, 
            bool notifyUserPassFail, bool notifyAdminPass, bool notifyAdminFail, List<long> userIDList ) {
            // The same userIDList is the admin selection for manual scoring, admin pass and admin
            // fail alike.
            SaveManualScoringNotification(testId, notifyManualScoring, userIDList);
            SaveEssayScoringCompleteNotification(testId, notifyScoringComplete);
            SaveUserPassFailNotification(testId, notifyUserPassFail);
            SaveAdminPassNotification(testId, notifyAdminPass, userIDList);
            SaveAdminFailNotification(testId, notifyAdminFail, userIDList);
        }

        public void SaveEssayScoringCompleteNotification(long testId, bool notificationEnabled) {
            // A change is written only when the stored state differs from the request. Enabling
            // inserts one ManualScoringComplete row with no user; disabling deletes every row of
            // that type for the test. A second call with the same value does nothing.
            if (IsTestScoringCompleteNotificationEnabled(testId) != notificationEnabled) {
                DatabaseContext dbContext = new DatabaseContext(DataSourceName);
                if (notificationEnabled) {
                    tsnotifications row = new tsnotifications();
                    row.tstestnum = testId;
                    row.notifytype = Convert.ToInt64(NotificationType.ManualScoringComplete);
                    dbContext.Insert<tsnotifications>(row, false);
                } else {
                    dbContext.Execute(_deleteNotification, new object[] {
                        testId, Convert.ToInt64(NotificationType.ManualScoringComplete)});
                }
            }
        }

        public void SaveUserPassFailNotification(long testId, bool notificationEnabled) {
            // Same toggle as SaveEssayScoringCompleteNotification, for the UserPassFail type.
            if (IsUserPassFailNotificationEnabled(testId) != notificationEnabled) {
                DatabaseContext dbContext = new DatabaseContext(DataSourceName);
                if (notificationEnabled) {
                    tsnotifications row = new tsnotifications();
                    row.tstestnum = testId;
                    row.notifytype = Convert.ToInt64(NotificationType.UserPassFail);
                    dbContext.Insert<tsnotifications>(row, false);
                } else {
                    dbContext.Execute(_deleteNotification, new object[] {
                        testId, Convert.ToInt64(NotificationType.UserPassFail)});
                }
            }
        }

        public void SaveManualScoringNotification(long testId, bool notificationEnabled, List<long> selectedAdminIDs) {
            // The three admin types keep one tsnotifications row per selected admin user and share
            // UpdateAdminNotification.
            UpdateAdminNotification(testId, NotificationType.ManualScoringRequired, notificationEnabled, selectedAdminIDs);
        }

        public void SaveAdminPassNotification(long testId, bool notificationEnabled, List<long> selectedAdminIDs) {
            UpdateAdminNotification(testId, NotificationType.AdminPass, notificationEnabled, selectedAdminIDs);
        }

        public void SaveAdminFailNotification(long testId, bool notificationEnabled, List<long> selectedAdminIDs) {
            UpdateAdminNotification(testId, NotificationType.AdminFail, notificationEnabled, selectedAdminIDs);
        }

        /// <summary>
        /// Brings the stored rows of one admin type in line with the selection by difference.
        /// Example: stored users {3, 5}, selected {5, 8}, enabled: row 3 is deleted, 5 kept, 8
        /// inserted. The same call with notificationEnabled false deletes 3 and 5 and inserts
        /// nothing. An ID listed twice in the selection and not already stored is inserted once per
        /// occurrence.
        /// </summary>
        private void UpdateAdminNotification(long testId, NotificationType notificationType, bool notificationEnabled, List<long> selectedAdminIDs) {
            DatabaseContext dbContext = new DatabaseContext(DataSourceName);
            // Stored IDs are read once before any change, so the insert loop compares against the
            // state before this call's deletions.
            List<long> idsSelectedForNotification = GetAdminSelectedForNotification(testId, notificationType);
            foreach (long idInTable in idsSelectedForNotification) {
                //this one exists already and wasn't selected this time OR the notification is not enabled,
                //delete it since it's no longer selected/enabled
                if (!notificationEnabled || !selectedAdminIDs.Contains(idInTable)) {
                    dbContext.Execute(_deleteAdminNotification, new object[] {
                        testId, Convert.ToInt64(notificationType), idInTable});
                }
            }
            if (notificationEnabled) {
                foreach (long selectedID in selectedAdminIDs) {
                    // Users already stored are not inserted again, so repeated saves with the same
                    // selection add no rows.
                    if (!idsSelectedForNotification.Contains(selectedID)) {
                        tsnotifications row = new tsnotifications();
                        row.tstestnum = testId;
                        row.notifytype = Convert.ToInt64(notificationType);
                        row.usernum = selectedID;
                        // Rows go through DatabaseContext directly, not through a transaction, so
                        // each delete and insert is written on its own.
                        dbContext.Insert<tsnotifications>(row, false);
                    }
                }
            }
        }

        public TestNotifications GetTestNotifications(long testId) {
            TestNotifications toReturn = new TestNotifications();
            // The two single-row types are read as plain yes/no settings.
            toReturn.NotifyScoringComplete = IsTestScoringCompleteNotificationEnabled(testId);
            toReturn.NotifyUserPassFail = IsUserPassFailNotificationEnabled(testId);

            // Admin IDs are resolved against the cached list of active users of this data source.
            UserInfoList allUsersList = CachedUserInfoProvider.GetCachedUserInfo(DataSourceName).ActiveUsers;

            List<long> selectedAdminIDs = GetAdminSelectedForNotification(testId, NotificationType.ManualScoringRequired);
            // An admin flag is true when at least one row of that type exists, even if none of its
            // users is found among active users; unfound users are skipped.
            if (selectedAdminIDs.Count > 0) {
                toReturn.NotifyManualScoring = true;
                foreach (long adminId in selectedAdminIDs) {
                    UserInfo admin = allUsersList.Find(adminId);
                    if (null != admin) {
                        // All three admin types add to the same SelectedAdminUsers list, so an
                        // admin chosen for two types appears twice.
                        toReturn.SelectedAdminUsers.Add(admin);
                    }
                }
            }
            selectedAdminIDs = GetAdminSelectedForNotification(testId, NotificationType.AdminPass);
            if (selectedAdminIDs.Count > 0) {
                toReturn.NotifyAdminPass = true;
                foreach (long adminId in selectedAdminIDs) {
                    UserInfo admin = allUsersList.Find(adminId);
                    if (null != admin) {
                        toReturn.SelectedAdminUsers.Add(admin);
                    }
                }
            }
            selectedAdminIDs = GetAdminSelectedForNotification(testId, NotificationType.AdminFail);
            if (selectedAdminIDs.Count > 0) {
                toReturn.NotifyAdminFail = true;
                foreach (long adminId in selectedAdminIDs) {
                    UserInfo admin = allUsersList.Find(adminId);
                    if (null != admin) {
                        toReturn.SelectedAdminUsers.Add(admin);
                    }
                }
            }
            return toReturn;
        }

        private bool IsTestScoringCompleteNotificationEnabled(long testId) {
            // Enabled means at least one tsnotifications row of this type exists for the test.
            return new DatabaseContext(_dataSourceName).ExecuteCount(_getNotificationsForTest,
                new object[] {testId, NotificationType.ManualScoringComplete}) > 0;
        }

        private bool IsUserPassFailNotificationEnabled(long testId) {
            return new DatabaseContext(_dataSourceName).ExecuteCount(_getNotificationsForTest,
                new object[] {testId, NotificationType.UserPassFail}) > 0;
        }

        /// <summary>
        /// Collects the usernum of every stored row of the given type in query order; an empty list
        /// means that type is switched off.
        /// </summary>
        private List<long> GetAdminSelectedForNotification(long testId, NotificationType notifyType) {
            List<long> selectedAdminUserIds = new List<long>();
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> results = dbContext.Execute(_getNotificationsForTest,
                new object[] { testId, notifyType });
            foreach (Meldanix.Data.StaticQuery.AggregateDataObject result in results) {
                tsnotifications row = result.GetDataObject<tsnotifications>();
                selectedAdminUserIds.Add(row.usernum);
            }
            return selectedAdminUserIds;
        }
        /// <summary>
        /// Creates a specific row in DB for use with datamanager / keywordtype attribution
        /// </summary>
        /// <param name="test">The test being saved</param>
        /// <returns>The test object with filled in metadata</returns>
        public Test Save(Test test) {
            // IsNew is set to true on every save, whether the row is inserted or updated.
            test.IsNew = true;
            DataOperation op = NewDataOperation();
            // An ID of 0 marks a test that is not stored yet.
            if (test.ID == 0) {
                DateTime ods = DataSource.GetDataSourceTime(DataSourceName);
                // The creation time is cut to whole seconds by removing the sub-second ticks while
                // keeping the DateTimeKind; 10:15:42.731 becomes 10:15:42.000.
                test.CreationDate = new DateTime(ods.Ticks - (ods.Ticks % TimeSpan.TicksPerSecond), ods.Kind);
                op.Insert<Test>(test);
            } else {
                WhereClause where = new WhereClause();
                where.Add(tstests.Columns.TSTESTNUM, test.ID);
                // An existing test is updated in the row whose TSTESTNUM equals its ID.
                op.Update<Test>(test, where);
            }
            return test;
        }
        /// <summary>
        /// Picks the icon for a user's test on a document. The starting value is TestAssigned, or
        /// NoTest when the document was acknowledged or rejected, and it stays when the user has no
        /// non-practice attempt yet.
        /// </summary>
        internal TestStatusIcon GetStatusIcon(Session session, long testID, long docID, bool isAcknowledged, bool isRejected) {
            TestStatusIcon icon = TestStatusIcon.TestAssigned;
            if (isAcknowledged || isRejected) {
                icon = TestStatusIcon.NoTest;
            }

            // A test ID of 0 or below means no test is attached, which gives NoTest whatever the
            // acknowledgement state.
            if (testID > 0) {
                //We need to look for existing tests if this is a DKT document and the test has been assigned or started
                DataOperation op = NewDataOperation();
                // Only non-practice attempts for this user, test and document are returned, so
                // practice runs never affect the icon.
                TestScoreList testScores = _getExistingTestInstancesDKT.ExecuteListAs<TestScoreList>(op, new object[] { testID, session.User.ID, docID });
                // Tracks the highest instance number; it stays -1 when the list is empty.
                long maxInstanceID = -1;
                foreach (TestScore testInstance in testScores) {
                    if (maxInstanceID < testInstance.InstanceID) {
                        maxInstanceID = testInstance.InstanceID;
                    }
                }
                if (maxInstanceID > -1) {
                    // The latest attempt is reloaded in full, because _getExistingTestInstancesDKT
                    // loads only the instance number, practice flag and flags.
                    TestScore max = GetTestScoreForTestInstance(maxInstanceID, testID);
                    if (max != null && !max.Practice) {
                        // Completed is checked first. A completed, failed attempt gives TestFailed
                        // only when DocumentHasFailedTest finds no retake left; otherwise the user
                        // can retake.
                        if (max.IsCompleted) {
                            if (max.Passed) {
                                icon = TestStatusIcon.TestPassed;
                            } else if (DocumentHasFailedTest(session, docID, testID)) {
                                icon = TestStatusIcon.TestFailed;
                            } else {
                                icon = TestStatusIcon.CanRetake;
                            }
                        } else if (max.IsPartiallyScored) {
                            icon = TestStatusIcon.AwaitingScoring;
                        } else if (max.IsStarted) {
                            icon = TestStatusIcon.TestInProgress;
                        }
                    }
                }
            } else {
                icon = TestStatusIcon.NoTest;
            }

            return icon;
        }
        /// <summary>
        /// Reports the state of the latest non-practice attempt as flags.
        /// </summary>
        public TestScoreFlags GetStatus(long testID, long userID, long docID) {
            DataOperation op = NewDataOperation();
            TestScoreList testScores = _getExistingTestInstancesDKT.ExecuteListAs<TestScoreList>(op, new object[] { testID, userID, docID });
            TestScore maxInstance = null;
            // The latest attempt is the one with the highest instance number.
            foreach(TestScore testInstance in testScores) {
                if (maxInstance == null) {
                    maxInstance = testInstance;
                } else if (maxInstance.InstanceID < testInstance.InstanceID) {
                    maxInstance = testInstance;
                }
            }
            // Checks run in this order: no attempt or practice gives TestNotStarted; Started with
            // PartiallyScored gives both bits; Started alone; PartiallyScored alone; Completed. A
            // latest row with none of these bits throws InvalidOperationException.
            if (maxInstance == null || maxInstance.Practice) {
                return TestScoreFlags.TestNotStarted;
            } else if (maxInstance.IsStarted && maxInstance.IsPartiallyScored) {
                return TestScoreFlags.TestStarted | TestScoreFlags.TestPartiallyScored;
            } else if (maxInstance.IsStarted) {
                return TestScoreFlags.TestStarted;
            } else if (maxInstance.IsPartiallyScored) {
                return TestScoreFlags.TestPartiallyScored;
            } else if (maxInstance.IsCompleted) {
                return TestScoreFlags.TestCompleted;
            }
            throw new InvalidOperationException("Invalid status for test #" + testID);
        }
        /// <summary>
        /// Returns the instance number the session user should work on, creating a new attempt when
        /// needed, or 0 when none may be started or resumed.
        /// </summary>
        public long CreateTestInstance(Session session, long testID, long docID, bool practice) {
            DataOperation op = NewDataOperation();
            long testInstanceNum = 0;
            TestScore maxScore = null;
            TestScoreList testScores = Test.GetActiveTestScores(session, testID, docID);
            // The latest active attempt is the one with the highest instance number.
            foreach (TestScore score in testScores) {
                if (maxScore == null) {
                    maxScore = score;
                } else if (maxScore.InstanceID < score.InstanceID) {
                    maxScore = score;
                }
            }
            // A new attempt is created when the user has none, when a practice run is asked for,
            // or when the latest attempt is completed and CanRetakeTest allows another; the count
            // passed in is the number of active scores, the latest included.
            if (maxScore == null || practice || (maxScore.IsCompleted && CanRetakeTest(session, testID, testScores.Count))) {
                tstestscores scoreInfo = new tstestscores();
                scoreInfo.practicetest = practice ? 1 : 0;
                scoreInfo.usernum = session.User.ID;
                scoreInfo.tstestnum = testID;
                scoreInfo.rgdocid = docID;
                // TestStarted is added to the new row's flags, the state ScoreTest later moves to
                // completed or partially scored.
                scoreInfo.flags |= (long)TestScoreFlags.TestStarted;
                op.Insert<tstestscores>(scoreInfo);
                // The instance number is read from the row after Insert.
                testInstanceNum = scoreInfo.tstestinstancenum;
                // Every new attempt, practice included, locks the test, which GetQuestionsForTest
                // then reports on its questions.
                _lockTest.Execute(op, new object[] {testID});
            } else if (maxScore.IsStarted) {
                testInstanceNum = maxScore.InstanceID;
            }
            return testInstanceNum;
        }
        /// <summary>
        /// Returns the highest non-practice instance number of the given user, not the session
        /// user, on this test and document, or 0 when there is none.
        /// </summary>
        internal long GetTestInstanceForFeedback(Session session, long testID, long docID, long userID) {
            long testInstanceNum = 0;
            TestScore maxScore = null;
            DataOperation op = NewDataOperation();
            TestScoreList testScores = _getExistingTestInstancesDKT.ExecuteListAs<TestScoreList>(op, new object[] { testID, userID, docID });
            foreach (TestScore score in testScores) {
                if (maxScore == null) {
                    maxScore = score;
                } else if (maxScore.InstanceID < score.InstanceID) {
                    maxScore = score;
                }
            }
            if (maxScore != null) {
                testInstanceNum = maxScore.InstanceID;
            }
            return testInstanceNum;
        }
        /// <summary>
        /// Decides whether another attempt may start from the test's MaxRetries and the number of
        /// existing scores.
        /// </summary>
        internal bool CanRetakeTest(Session session, long testID, long existingScoreCount) {
            bool retPass = false;
            Test fullTest = GetTestByID(testID);
            // MaxRetries -1 allows unlimited attempts; 0 or any other negative value never allows
            // another.
            if (fullTest.MaxRetries == -1) {
                retPass = true;
            } else if (fullTest.MaxRetries > 0) {
                long maxRetriesCount = fullTest.MaxRetries;
                // Example with MaxRetries 2: existing counts of 1 and 2 allow a new attempt, a
                // count of 3 does not.
                if (existingScoreCount <= maxRetriesCount) {
                    retPass = true;
                }
            }
            return retPass;
        }
        /// <summary>
        /// True only when the latest active score for the document is completed and failed and
        /// CanRetakeTest refuses another attempt; a test ID of 0 or below always gives false.
        /// </summary>
        internal bool DocumentHasFailedTest(Session session, long docID, long testID) {
            bool retPass = false;
            if (testID > 0) {
                TestScore maxScore = null;
                TestScoreList testScores = Test.GetActiveTestScores(session, testID, docID);
                foreach (TestScore score in testScores) {
                    if (maxScore == null) {
                        maxScore = score;
                    } else if (maxScore.InstanceID < score.InstanceID) {
                        maxScore = score;
                    }
                }
                if (maxScore != null && maxScore.IsCompleted && !maxScore.Passed && !CanRetakeTest(session, testID, testScores.Count)) {
                    retPass = true;
                }
            }
            return retPass;
        }
        /// <summary>
        /// Inserts a qesutionresult for storing the data in a database when someone select a answer on a test
        /// </summary>
        /// <param name="testID">ID of the test</param>
        /// <param name="testInstanceNum">The current instance of test. Used to lookup the 
        ///     results in tstestscores</param>
        /// <param name="questionNum">The question object</param>
        /// <param name="seqnum">The normal seqnum of the question</param>
        public void InsertTestScore(long testID, long testInstanceNum, long questionNum, long seqnum) {
            // One answer per question: answerorder holds the chosen answer's sequence number,
            // which ScoreTest compares with the correct answers' seqnum.
            FenteLor.tsqresults row = new FenteLor.tsqresults();
            row.tstestnum = testID;
            row.tstestinstancenum = testInstanceNum;
            row.tsquestionnum = questionNum;
            row.answerorder = seqnum;
            // Delete and insert share one transaction, so answering again replaces the earlier
            // answer instead of adding a second row.
            using (TransactionScope tran = ObtainTransactionScope()) {
                DataOperation op = NewDataOperation();
                _deleteAnswersForTest.Execute(op, new object[] {testInstanceNum, testID, questionNum});
                op.Insert<tsqresults>(row);
                tran.Commit();
            }
        }
        /// <summary>
        /// Inserts a qesutionresult for storing the data in a database when someone select a answer on a multiselect question type
		///     It will add a row for each selected checkbox item
        /// </summary>
        /// <param name="testID">ID of the test</param>
        /// <param name="testInstanceNum">The current instance of test. Used to lookup the 
        ///     results in tstestscores</param>
        /// <param name="questionNum">The question object</param>
        /// <param name="seqnums">Sequence numbers of the checkbox items to be saved</param>
        public void InsertTestScoreMultiSelect(long testID, long testInstanceNum, long questionNum, IEnumerable<long> seqnums) {
            // Every earlier row for the question is deleted, then one row is inserted per selected
            // sequence number, the row count that the multi-select check in scoring compares with
            // the number of correct answers.
            tsqresults row = new tsqresults();
            using (TransactionScope tran = ObtainTransactionScope()) {
                DataOperation op = NewDataOperation();
                _deleteAnswersForTest.Execute(op, new object[] {testInstanceNum, testID, questionNum});
                // An empty selection deletes and inserts nothing, leaving the question with no
                // result row, which ScoreTest treats as unanswered.
                foreach (long i in seqnums) {
                    row.tstestnum = testID;
                    row.tstestinstancenum = testInstanceNum;
                    row.tsquestionnum = questionNum;
                    row.answerorder = i;
                    op.Insert<tsqresults>(row);
                }
                tran.Commit();
            }
        }
        /// <summary>
        /// Inserts a queston result for storing the data of an essay question.  Saved into the database
        /// Saved into database.
        /// </summary>
        /// <param name="testID">ID of the test</param>
        /// <param name="testInstanceNum">The current instance of test. Used to lookup the 
        ///     results in tstestscores</param>
        /// <param name="questionNum">The question object</param>
        /// <param name="response">The essay response</param>
        public void InsertTestScoreEssay(long testID, long testInstanceNum, long questionNum, string response) {
            // Essay answers keep their text in essayanswer; their correctness is written later by
            // ScoreEssay or, for practice runs, by MarkPracticeEssaysCorrect.
            FenteLor.tsqresults row = new FenteLor.tsqresults();
            row.tstestnum = testID;
            row.tstestinstancenum = testInstanceNum;
            row.tsquestionnum = questionNum;
            row.essayanswer = response;
            using (TransactionScope tran = ObtainTransactionScope()) {
                DataOperation op = NewDataOperation();
                // As with the other answer kinds, a saved essay replaces any earlier essay row for
                // the question in this attempt.
                _deleteAnswersForTest.Execute(op, new object[] {testInstanceNum, testID, questionNum});
                op.Insert<tsqresults>(row);
                tran.Commit();
            }
        }
        internal void ScoreEssay(Session session, QuestionResult essayResult, bool isCorrect) {
            // Records a grader's verdict on one essay: questioncorrect becomes 1 or 0 and
            // essayscored becomes 1.
            _updateEssayResult.Execute(NewDataOperation(), new object[] {
                isCorrect ? 1 : 0, essayResult.InstanceID, essayResult.TestID, essayResult.QuestionID});

            // When this was the last ungraded essay of the attempt, the whole attempt is scored;
            // earlier verdicts leave it partially scored.
            if (!HasUngradedEssays(essayResult.InstanceID, essayResult.TestID)) {
                TestScore score = ScorePartialTest(session, essayResult.InstanceID, essayResult.TestID, essayResult.UserID);
                if (score.Passed) {
                    // A pass then marks the user's association with the attempt's document as
                    // viewed.
                    AcknowledgeDKTDocument(session, score.RGDocID, score.UserID);
                }
            }
        }
        /// <summary>
        /// Sets Viewed on the association between the document and the user and saves it.
        /// </summary>
        internal void AcknowledgeDKTDocument(Session session, long rgdocid, long userID) {
            try {
                Meldanix.Core.Collaboration.KnowledgeTransfer.DataAccess dkt = new Meldanix.Core.Collaboration.KnowledgeTransfer.DataAccess(session);
                Meldanix.Core.Collaboration.KnowledgeTransfer.Document doc = dkt.GetDocumentByID(rgdocid);
                DocumentUserAssociation assoc = dkt.GetAssociationForDocAndUser(doc, userID);
                assoc.Viewed = true;
                assoc.Save();
            } catch (Exception e) {
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }
        /// <summary>
        /// Determines if an instance of a test has any ungraded essays based on which essays have their 
        /// </summary>
        /// <param name="testInstanceNum">The instance of the test</param>
        /// <param name="testID">The ID of the test</param>
        /// <returns>True if there are any essays with ESSAYSCORED == 0</returns>
        public bool HasUngradedEssays(long testInstanceNum, long testID) {
            // Counts essay-type result rows of this attempt whose essayscored is 0; ScoreEssay
            // treats a zero count as the signal to finish scoring.
            return _getUngradedEssaysCount.Execute(NewDataOperation(), new object[] {testInstanceNum, testID}).GetSqlCount(tsqresults.Columns.ESSAYSCORED) > 0;
        }
        /// <summary>
        /// Finishes an attempt that ScoreTest left partially scored, once every essay is graded.
        /// Throws InvalidTestException when the test row is missing, and rolls back and throws
        /// ArgumentNullException when the attempt row is missing or lacks TestStarted or
        /// TestPartiallyScored, so a second call for the same attempt fails.
        /// </summary>
        public TestScore ScorePartialTest(Session session, long testInstanceNum, long testID, long userID) {
            using (TransactionScope tran = ObtainTransactionScope()) {
                DataOperation op = NewDataOperation();
                Meldanix.Data.StaticQuery.AggregateDataObject scorePath = _getMinScoreAndQCount.Execute(op, new object[] { testID });
                if (scorePath == null) {
                    throw new InvalidTestException("Test #" + testID + " cannot be found");
                }
                long minimumToPass = scorePath.GetDataObject<FenteLor.tstests>().minimumtopass;
                // The total is the number of questions linked to the test.
                long totalQuestions = scorePath.GetSqlCount(tstestxquestions.Columns.TSQUESTIONNUM).Value;
                bool correctAll = true;
                HashSet<long> correctQuestions = new HashSet<long>();
                Dictionary<long, long> multiSelectAnswerCounts = null;
                long correctCount = 0;
                bool testResult = false;
                // Every result row of this attempt with its questioncorrect value; multi-select
                // questions have one row per selected answer, and essays carry the verdict set by
                // ScoreEssay.
                Meldanix.Data.Legacy.DataObjectList<FenteLor.tsqresults> responses = _getQuestionResponses.ExecuteList<FenteLor.tsqresults>(op, new object[] { testInstanceNum, testID });

                //get all multi-select questions and count of answers to compare responses
                IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> results = _getAnswerCountForMultiSelectQuestions.ExecuteList(op, new object[] { testID });
                if (results.Any()) {
                    multiSelectAnswerCounts = new Dictionary<long, long>();
                    foreach (Meldanix.Data.StaticQuery.AggregateDataObject aggObj in results) {
                        FenteLor.tsanswers rowFromSchema = aggObj.GetDataObject<FenteLor.tsanswers>();
                        long qAnswerCount = aggObj.GetSqlCount(FenteLor.tsanswers.Columns.TSQUESTIONNUM).Value;
                        multiSelectAnswerCounts.Add(rowFromSchema.tsquestionnum, qAnswerCount);
                    }
                }
                //adding to a set everything with the right answers or dirt, also remove multiselect with incorrect response count
                if (null != multiSelectAnswerCounts && multiSelectAnswerCounts.Count > 0) {
                    foreach (var group in responses.GroupBy(qr => qr.tsquestionnum)
                        .Select( lst => new { QuestionID = lst.Key, ResponseCount = lst.Count() })) {
                        long correctQAnswerCount;
                        long qId = group.QuestionID;
                        if (multiSelectAnswerCounts.TryGetValue(qId, out correctQAnswerCount)) {
                            if(group.ResponseCount == correctQAnswerCount) {
                                multiSelectAnswerCounts.Remove(qId);
                            }
                        }
                    }
                }

                // Two passes over the same rows. In the first pass (correctAll true) every
                // question not left in the map is added to the set. At the last row i is reset to
                // -1, so the loop restarts with correctAll false, and the second pass removes each
                // question that has any row with questioncorrect other than 1. Example: question 4
                // has rows {1}, question 7 rows {1, 0}: after pass one the set is {4, 7}, after
                // pass two {4}.
                for (int i = 0; i < responses.Count; i++) {
                    FenteLor.tsqresults qrow = responses[i];
                    long qNum = qrow.tsquestionnum;
                    bool isCorrect = qrow.questioncorrect == 1;
                    if (correctAll && (null == multiSelectAnswerCounts || !multiSelectAnswerCounts.ContainsKey(qNum ))) {
                        correctQuestions.Add(qNum);
                    } else if(!isCorrect) {
                        correctQuestions.Remove(qNum);
                    }
                    if ((i + 1 == responses.Count) && correctAll) {
                        correctAll = false;
                        i = -1;
                    }
                }
                correctCount = correctQuestions.Count;
                // A pass needs at least one correct question and at least minimumtopass; with
                // minimumtopass 0 and nothing correct the attempt still fails.
                if (correctCount > 0 && correctCount >= minimumToPass) {
                    testResult = true;
                }

                // The attempt row supplies the flags, document and submission time written below.
                tstestscores result = _getSpecificTestInstance.Execute<FenteLor.tstestscores>(op, new object[] {testInstanceNum, testID, userID});

                // Both TestStarted and TestPartiallyScored must be set, which only ScoreTest's
                // essay branch produces.
                if (result != null && (result.flags & (long)TestScoreFlags.TestStarted) == (long)TestScoreFlags.TestStarted && (result.flags & (long)TestScoreFlags.TestPartiallyScored) == (long)TestScoreFlags.TestPartiallyScored) {
                    long flags = result.flags;
                    // Clearing both bits and setting TestCompleted makes GetStatus, GetStatusIcon
                    // and GetEssays treat the attempt as completed.
                    flags = FlagUtility.SetFlag<TestScoreFlags>(flags, TestScoreFlags.TestStarted, false);
                    flags = FlagUtility.SetFlag<TestScoreFlags>(flags, TestScoreFlags.TestPartiallyScored, false);
                    flags = FlagUtility.SetFlag<TestScoreFlags>(flags, TestScoreFlags.TestCompleted, true);
                    
                    long certificateID = 0;
                    // The certificate date is the attempt's stored testdatetime, written by
                    // ScoreTest at submission, not the grading time.
                    CertificateProperties certProps = new CertificateProperties() {
                        Passed = testResult, 
                        DocumentID = result.rgdocid, 
                        Score = correctCount, 
                        session = session, 
                        TestDate = result.testdatetime,
                        TestID = testID, 
                        UserID = userID
                    };
                    // GenerateCertificate returns null when no certificate is made or it fails,
                    // which leaves certificate number 0.
                    Document certDoc = GenerateCertificate(certProps);
                    if (certDoc != null) {
                        certificateID = certDoc.ID;
                    }

                    // Arguments follow the update's placeholders: score, passed, total questions,
                    // test time, flags, document, certificate, then the instance, test and user
                    // that select the row.
                    _updateTestScoreDKT.Execute(op, new object[] {correctCount, testResult ? 1 : 0, totalQuestions, result.testdatetime, flags, result.rgdocid, certificateID, testInstanceNum, testID, userID});
                    // Commit comes before notifications, so a failing notification cannot undo the
                    // stored score.
                    tran.Commit();

                    // The returned score is built from the values just written rather than
                    // reloaded.
                    TestScore newScore = new TestScore();
                    newScore.InstanceID = testInstanceNum;
                    newScore.Passed = testResult;
                    newScore.QuestionCount = totalQuestions;
                    newScore.Score = correctCount;
                    newScore.TestID = testID;
                    newScore.UserID = userID;
                    newScore.Flags = (TestScoreFlags)flags;
                    newScore.TimeFinished = result.testdatetime;
                    newScore.RGDocID = result.rgdocid;
                    // includesEssays is true here, which lets the scoring-complete notification go
                    // out when it is enabled.
                    SendNotificationsUponTestCompletion(session, testID, newScore, true);
                    return newScore;
                } else {
                    // Nothing was written for this attempt, and the rollback discards the
                    // transaction before the exception leaves.
                    tran.Rollback();
                    throw new System.ArgumentNullException("Cannot find instance of Test with: Instance #" + testInstanceNum + " and Test #" + testID);
                }
            }
        }
        /// <summary>
        /// Scores a submitted attempt. Returns the completed TestScore, or null when the test has
        /// essays and this is not a practice run; the attempt is then left partially scored for
        /// ScoreEssay to finish. Throws IncompleteTestException when any question of the test has
        /// no result row for this attempt.
        /// </summary>
        public TestScore ScoreTest(Session session, long testInstanceNum, long testID, long userID, long documentID, bool practice) {
            bool testResult = false;
            bool containsEssays = false;
            long correctCount = 0;
            long totalQuestions = 0;
            HashSet<long> correctQuestions = new HashSet<long>();
            Dictionary<long, long> multiSelectAnswerCounts = null;
            using (TransactionScope tran = ObtainTransactionScope()) {
                DataOperation op = NewDataOperation();
                // A missing test row throws InvalidTestException; its minimumtopass and question
                // count are used below.
                Meldanix.Data.StaticQuery.AggregateDataObject scorePath = _getMinScoreAndQCount.Execute(op, new object[] { testID });
                if (scorePath == null) {
                    throw new InvalidTestException("Test #" + testID + " cannot be found");
                }
                long minimumToPass = scorePath.GetDataObject<FenteLor.tstests>().minimumtopass;

                //Make sure that all questions have been attempted and answered
                Meldanix.Data.StaticQuery.AggregateDataObject unanswered = _getUnansweredQuestionCount.Execute(op, new object[] { testInstanceNum, testID });
                if (unanswered != null) {
                    long? count = unanswered.GetSqlCount(tstestxquestions.Columns.TSQUESTIONNUM);
                    if (count.Value > 0) {
                        throw new IncompleteTestException("Not all questions have been answered for Test #" + testID + ".  Unable to score test at this time.");
                    }
                }
                
                //Determines if the test contains any essays
                Meldanix.Data.StaticQuery.AggregateDataObject essay = _getEssayQuestionCount.Execute(op, new object[] { testID });
                if (null != _getEssayQuestionCount) {
                    // A positive essay count marks the test as containing essays, which decides
                    // between scoring now and waiting for grading.
                    long? count = essay.GetSqlCount(tsquestions.Columns.TSQUESTIONNUM);
                    if (count.Value > 0) {
                        containsEssays = true;
                    }
                }

                // Marks answers correct before they are read: for each correct answer of each
                // question on the test, this attempt's rows whose answerorder equals that answer's
                // seqnum get questioncorrect 1. Rows matching no correct answer keep their stored
                // value.
                IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> existingResults = _getQuestionResultsForScoring.ExecuteList(op, new object[] { testID });
                foreach (Meldanix.Data.StaticQuery.AggregateDataObject aggObj in existingResults) {
                    FenteLor.tsanswers rowFromSchema = aggObj.GetDataObject<FenteLor.tsanswers>();
                    _updateQuestionResults.Execute(op, new object[] {testInstanceNum, testID, rowFromSchema.tsquestionnum, rowFromSchema.seqnum});
                }
                

                // A score is computed now only for practice runs or tests without essays;
                // otherwise totalQuestions and correctCount stay 0 at this point.
                if (practice || !containsEssays) {
                    //Having essays guarantees that the user's score will be calculated even upon completion
                    totalQuestions = scorePath.GetSqlCount(tstestxquestions.Columns.TSQUESTIONNUM).Value;

                    // Responses are read after the marking above, so they carry the
                    // questioncorrect values just set.
                    Meldanix.Data.Legacy.DataObjectList<FenteLor.tsqresults> responses = _getQuestionResponses.ExecuteList<FenteLor.tsqresults>(op, new object[] { testInstanceNum, testID });

                    //get all multi-select questions and count of answers to compare responses
                    IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> results = _getAnswerCountForMultiSelectQuestions.ExecuteList(op, new object[] { testID });
                    // Same multi-select map as in ScorePartialTest: each multi-select question
                    // with its number of correct answers.
                    if (results.Any()) {
                        multiSelectAnswerCounts = new Dictionary<long, long>();
                        foreach (Meldanix.Data.StaticQuery.AggregateDataObject aggObj in results) {
                            FenteLor.tsanswers rowFromSchema = aggObj.GetDataObject<FenteLor.tsanswers>();
                            long qAnswerCount = aggObj.GetSqlCount(FenteLor.tsanswers.Columns.TSQUESTIONNUM).Value;
                            multiSelectAnswerCounts.Add(rowFromSchema.tsquestionnum, qAnswerCount);
                        }
                    }
                    //adding to a set everything with the right answers or dirt, also remove multiselect with incorrect response count
                    if (null != multiSelectAnswerCounts && multiSelectAnswerCounts.Count > 0) {
                        foreach (var group in responses.GroupBy(qr => qr.tsquestionnum)
                            .Select(lst => new { QuestionID = lst.Key, ResponseCount = lst.Count() })) {
                            long correctQAnswerCount;
                            long qId = group.QuestionID;
                            if (multiSelectAnswerCounts.TryGetValue(qId, out correctQAnswerCount)) {
                                if (group.ResponseCount == correctQAnswerCount) {
                                    multiSelectAnswerCounts.Remove(qId);
                                }
                            }
                        }
                    }

                    bool correctAll = true;
                    // Same two-pass tally as in ScorePartialTest: pass one adds questions not left
                    // in the multi-select map, pass two removes any question with a row whose
                    // questioncorrect is not 1.
                    for (int i = 0; i < responses.Count; i++) {
                        FenteLor.tsqresults qrow = responses[i];
                        long qNum = qrow.tsquestionnum;
                        bool isCorrect = qrow.questioncorrect == 1;
                        if (correctAll && (null == multiSelectAnswerCounts || !multiSelectAnswerCounts.ContainsKey(qNum))) {
                            correctQuestions.Add(qNum);
                        } else if (!isCorrect) {
                            correctQuestions.Remove(qNum);
                        }
                        if ((i + 1 == responses.Count) && correctAll) {
                            correctAll = false;
                            i = -1;
                        }
                    }
                    correctCount = correctQuestions.Count;
                    // A pass needs at least one correct question and at least minimumtopass.
                    if (correctCount > 0 && correctCount >= minimumToPass) {
                        testResult = true;
                    }
                }

                // The attempt row is needed by every branch below; without it the transaction is
                // rolled back and ArgumentNullException thrown.
                tstestscores result = _getSpecificTestInstance.Execute<FenteLor.tstestscores>(op, new object[] {testInstanceNum, testID, userID});
                if (result != null) {

                    //If the test contains essays at all, display "Your test has been completed awaiting scoring of the essay responses."
                    if (containsEssays) {
                        if (practice) {
                            //If this is a practice run, auto-flag all essays as correct
                            long practiceEssayCount = MarkPracticeEssaysCorrect(testInstanceNum, testID);
                            // Essay questions are marked correct only after the responses were
                            // read, so their count is added on top of the tally and pass or fail
                            // is decided again with the larger number.
                            correctCount += practiceEssayCount;
                            if (correctCount > 0 && correctCount >= minimumToPass) {
                                testResult = true;
                            }
                            // MarkTestComplete commits the transaction and returns the score.
                            return MarkTestComplete(session, tran, result, documentID, testID, userID, testInstanceNum, testResult, 
                                correctCount, totalQuestions);
                        } else {
                            //In this case we don't want to set the flag for having finished scoring a test (for now)
                            //Additionally, we don't want to update the tstestinstancenum value either, since
                            //it isn't really complete until the essays are scored

                            long flags = result.flags;
                            // TestPartiallyScored is added while TestStarted stays set, the
                            // combination that GetEssays, GetStatus and ScorePartialTest look for.
                            flags = FlagUtility.SetFlag<TestScoreFlags>(flags, TestScoreFlags.TestPartiallyScored, true);
                            // Stores the submission time, flags and document; score, pass and
                            // certificate columns wait for ScorePartialTest.
                            _updatePartialTestScoreDKT.Execute(op, new object[] {
                                DataSource.GetDataSourceTime(session.DataSourceName), flags, documentID, testInstanceNum, testID, userID});
                            // The partial state is committed before any admin is notified.
                            tran.Commit();

                            //send notifications that test needs scoring to appropriate admins if enabled
                            List<long> selectedAdminIDs = GetAdminSelectedForNotification(testID, NotificationType.ManualScoringRequired);
                            // Admins chosen for ManualScoringRequired are notified; nothing is
                            // sent when no admin is stored.
                            if (selectedAdminIDs.HasItems()) {
                                Test test = Test.GetTestByID(session.DataSourceName, testID);
                                TestNeedsScoredNotification scoringNotification = new TestNeedsScoredNotification(session, test, selectedAdminIDs);
                                scoringNotification.Send();
                            }
                            // Null tells the caller that no score exists yet.
                            return null;
                        }
                    } else {
                        // Tests without essays are completed at once with the tally computed
                        // above.
                        return MarkTestComplete(session, tran, result, documentID, testID, userID, testInstanceNum, testResult, 
                            correctCount, totalQuestions);
                    }
                } else {
                    // The rollback discards the answer marking done above before the exception
                    // leaves.
                    tran.Rollback();
                    throw new System.ArgumentNullException("Cannot find instance of Test with: Instance #" + testInstanceNum + " and Test #" + testID);
                }
            }
        }

        /// <summary>
        /// Sets questioncorrect 1 and essayscored 1 on this attempt's rows for every essay question
        /// of the test and returns how many essay questions there are.
        /// </summary>
        private long MarkPracticeEssaysCorrect(long testInstanceNum, long testID) {
            //testID - all essay questions in tsquestions+tstestxquestions -> responses in tsqresults
            long practiceEssayCount = 0;
            // This DataOperation is separate from the one ScoreTest holds inside its transaction.
            DataOperation op = NewDataOperation();
            foreach (Question essayQ in GetEssayQuestionsOnTest(testID)) {
                _updateEssayResult.Execute(op, new object[] {1, testInstanceNum, testID, essayQ.ID});
                // The count grows once per essay question on the test, whether or not the update
                // matched a row.
                practiceEssayCount++;
            }
            return practiceEssayCount;
        }
        /// <summary>
        /// Completes an attempt without pending essays inside the caller's transaction and commits
        /// it.
        /// </summary>
        private TestScore MarkTestComplete(Session session, TransactionScope scope, tstestscores scoreInstance, long documentID, long testID, 
            long userID, long testInstanceNum, bool passedTest, long passingResultsCount, long questionCount) {

            long flags = scoreInstance.flags;
            // TestStarted is cleared and TestCompleted set; TestPartiallyScored is left as it was.
            flags = FlagUtility.SetFlag<TestScoreFlags>(flags, TestScoreFlags.TestStarted, false);
            flags = FlagUtility.SetFlag<TestScoreFlags>(flags, TestScoreFlags.TestCompleted, true);

            // The finish time is the data source's current time, used for the certificate, the
            // stored testdatetime and the returned score.
            DateTime testCompleteTime = DataSource.GetDataSourceTime(session.DataSourceName);

            long certificateID = 0;
            // Practice attempts never get a certificate, so their certificate number stays 0.
            if (scoreInstance.practicetest == 0) {
                CertificateProperties certProps = new CertificateProperties() {
                    Passed = passedTest, 
                    DocumentID = documentID, 
                    Score = passingResultsCount, 
                    session = session, 
                    TestDate = testCompleteTime,
                    TestID = testID, 
                    UserID = userID
                };
                Document certDoc = GenerateCertificate(certProps);
                if (certDoc != null) {
                    certificateID = certDoc.ID;
                }
            }

            DataOperation op = NewDataOperation();
            // Arguments follow the update's placeholders: score, passed, question count, finish
            // time, flags, document, certificate, then instance, test and user.
            _updateTestScoreDKT.Execute(op, new object[] {passingResultsCount, passedTest ? 1 : 0, questionCount, testCompleteTime, flags, documentID, certificateID, testInstanceNum, testID, userID});
            // Commits the scope passed in by ScoreTest, which returns straight after this call.
            scope.Commit();

            // The returned score is built from the values just written rather than reloaded.
            TestScore newScore = new TestScore();
            newScore.InstanceID = testInstanceNum;
            newScore.Passed = passedTest;
            newScore.QuestionCount = questionCount;
            newScore.Score = passingResultsCount;
            newScore.TestID = testID;
            newScore.UserID = userID;
            newScore.Flags = (TestScoreFlags)flags;
            newScore.TimeFinished = testCompleteTime;
            // includesEssays is false, so the scoring-complete notification is never sent from
            // here.
            SendNotificationsUponTestCompletion(session, testID, newScore, false);
            return newScore;
        }
        /// <summary>
        /// Creates and stores a certificate document for an attempt, or returns null when none is
        /// made.
        /// </summary>
        private Document GenerateCertificate(CertificateProperties props) {
            Document certificateDocument = null;
            try {
                Test test = Test.GetTestByID(_dataSourceName, props.TestID);
                // Nothing is made unless the test has the GenerateCertificate flag.
                if (FlagUtility.IsFlagSet(test.Flags, TestFlags.GenerateCertificate)) {
                    // With GenerateCertificateOnlyOnPass set, only passed attempts get a
                    // certificate; otherwise every attempt that reaches here gets one.
                    bool certOnlyOnPass = FlagUtility.IsFlagSet(test.Flags, TestFlags.GenerateCertificateOnlyOnPass);
                    User usr = User.FromID(_dataSourceName, props.UserID);
                    // The Certificate is disposed by the using block after its data is stored.
                    using (Certificate cert = new Certificate(props, test.Name, usr.DisplayName, test.CertificateDocType)) {
                        if (certOnlyOnPass) {
                            if (props.Passed) {
                                certificateDocument = cert.StoreCertificateData();
                            }
                        } else {
                            certificateDocument = cert.StoreCertificateData();
                        }
                    }
                }
            } catch (Exception e) {
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return certificateDocument;
        }

        /// <summary>
        /// Loads the test once and sends the completion notifications.
        /// </summary>
        private void SendNotificationsUponTestCompletion(Session session, long testID, TestScore score, bool includesEssays) {
            Test test = Test.GetTestByID(session.DataSourceName, testID);
            // The scoring-complete notification needs both includesEssays and its stored setting.
            if (includesEssays && IsTestScoringCompleteNotificationEnabled(testID)) {
                TestScoringCompleteNotification testComplete = new TestScoringCompleteNotification(session, test, score);
                testComplete.Send();
            }
            // The user pass/fail notification depends only on its stored setting.
            if (IsUserPassFailNotificationEnabled(testID)) {
                TestUserPassFailNotification testComplete = new TestUserPassFailNotification(session, test, score);
                testComplete.Send();
            }
            List<long> selectedAdminIDs;
            // Exactly one admin notification is built, pass or fail by score.Passed, with the
            // stored admin list of that type, and it is sent even when that list is empty.
            if (score.Passed) {
                selectedAdminIDs = GetAdminSelectedForNotification(testID, NotificationType.AdminPass);
                TestAdminPassNotification adminResults = new TestAdminPassNotification(session, test, score, selectedAdminIDs);
                adminResults.Send();
            } else {
                selectedAdminIDs = GetAdminSelectedForNotification(testID, NotificationType.AdminFail);
                TestAdminFailNotification adminResults = new TestAdminFailNotification(session, test, score, selectedAdminIDs);
                adminResults.Send();
            }
        }

        // Answers data access queries

        private static Meldanix.Data.StaticQuery.IQuery _getAnswerCountForMultiSelectQuestions = Meldanix.Data.StaticQuery.Select.Columns(tsanswers.Columns.TSQUESTIONNUM, tsanswers.Columns.TSQUESTIONNUM.SQLCountOf()).
            From<tsanswers>().InnerJoin<tsquestions>().On.Column(tsanswers.Columns.TSQUESTIONNUM).Equals.Column(tsquestions.Columns.TSQUESTIONNUM).
            InnerJoin<tstestxquestions>().On.Column(tstestxquestions.Columns.TSQUESTIONNUM).Equals.Column(tsquestions.Columns.TSQUESTIONNUM).
            InnerJoin<tstests>().On.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Column(tstests.Columns.TSTESTNUM).And.Column(tstests.Columns.TSTESTNUM).Equals.Value.
            Where.Column(tsquestions.Columns.TSQUESTIONTYPE).Equals.ConstantValue(QuestionType.MultiSelect).
            And.Column(tsanswers.Columns.TSANSWERTYPE).Equals.ConstantValue(AnswerType.Correct).
            OrderAscendingBy.Column(tsanswers.Columns.TSQUESTIONNUM).EndQuery;

        /// <summary>
        /// Reads the question number and questioncorrect of every result row for one attempt;
        /// parameters are the instance number, then the test ID.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getQuestionResponses = Meldanix.Data.StaticQuery.Select.Columns(tsqresults.Columns.TSQUESTIONNUM, tsqresults.Columns.QUESTIONCORRECT).
            From<tsqresults>().
            Where.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value.And.Column(tsqresults.Columns.TSTESTNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Counts essay questions linked to a test; the only parameter is the test ID.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getEssayQuestionCount = Meldanix.Data.StaticQuery.Select.Columns(tsquestions.Columns.TSQUESTIONNUM.SQLCountOf()).
            From<tsquestions>().InnerJoin<tstestxquestions>().On.Column(tsquestions.Columns.TSQUESTIONNUM).Equals.Column(tstestxquestions.Columns.TSQUESTIONNUM).
            Where.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Value.And.Column(tsquestions.Columns.TSQUESTIONTYPE).Equals.ConstantValue(QuestionType.Essay).EndQuery;

        // Test data access queries

        private static Meldanix.Data.StaticQuery.IQuery _getTest = Meldanix.Data.StaticQuery.Select.From<tstests>().
            Where.Column(tstests.Columns.TSTESTNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Sets ISLOCKED to 1 on one test; _getLockedQuestions reads that column.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<tstests> _lockTest = Meldanix.Data.Update<tstests>.Set.Column(tstests.Columns.ISLOCKED).Equals.ConstantValue(1).Where.Column(tstests.Columns.TSTESTNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Non-practice attempts of one user on one test and document, newest first; parameters are
        /// test, user, document. Only instance number, practice flag and flags are loaded, so other
        /// TestScore fields are not filled from it.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getExistingTestInstancesDKT = Meldanix.Data.StaticQuery.Select.Columns(tstestscores.Columns.TSTESTINSTANCENUM, tstestscores.Columns.PRACTICETEST, tstestscores.Columns.FLAGS).
            From<tstestscores>().
            Where.Column(tstestscores.Columns.TSTESTNUM).Equals.Value.And.Column(tstestscores.Columns.USERNUM).Equals.Value.And.Column(tstestscores.Columns.RGDOCID).Equals.Value.And.Column(tstestscores.Columns.PRACTICETEST).Equals.ConstantValue(0).
            OrderDescendingBy.Column(tstestscores.Columns.TSTESTINSTANCENUM).EndQuery;

        /// <summary>
        /// One attempt row, selected by instance number, test and user in that order.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getSpecificTestInstance = Meldanix.Data.StaticQuery.Select.
            From<tstestscores>().
            Where.Column(tstestscores.Columns.TSTESTINSTANCENUM).Equals.Value.
            And.Column(tstestscores.Columns.TSTESTNUM).Equals.Value.
            And.Column(tstestscores.Columns.USERNUM).Equals.Value.EndQuery;
        /// <summary>
        /// Question count and minimumtopass of one test, read together by both scoring methods.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getMinScoreAndQCount = Meldanix.Data.StaticQuery.Select.Columns(tstestxquestions.Columns.TSQUESTIONNUM.SQLCountOf(), tstests.Columns.MINIMUMTOPASS).From<tstests>().InnerJoin<tstestxquestions>().On.Column(tstests.Columns.TSTESTNUM).Equals.Column(tstestxquestions.Columns.TSTESTNUM).Where.Column(tstests.Columns.TSTESTNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Parameter is the test ID; sorting by SEQNUM returns the order stored by
        /// SetQuestionsOnTest.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getTestQuestions = Meldanix.Data.StaticQuery.Select.Columns(tsquestions.Columns.All, tsquestionsfb.Columns.FEEDBACKTEXT).
            From<tsquestions>().InnerJoin<tstestxquestions>().On.Column(tsquestions.Columns.TSQUESTIONNUM).Equals.Column(tstestxquestions.Columns.TSQUESTIONNUM).
            LeftOuterJoin<tsquestionsfb>().On.Column(tsquestionsfb.Columns.TSQUESTIONNUM).Equals.Column(tsquestions.Columns.TSQUESTIONNUM).
            Where.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Value.OrderAscendingBy.Column(tstestxquestions.Columns.SEQNUM).EndQuery;

        /// <summary>
        /// Essay question numbers on one test; parameter is the test ID.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getEssayTestQuestions = Meldanix.Data.StaticQuery.Select.Columns(tsquestions.Columns.TSQUESTIONNUM).From<tsquestions>().
            InnerJoin<tstestxquestions>().On.Column(tsquestions.Columns.TSQUESTIONNUM).Equals.Column(tstestxquestions.Columns.TSQUESTIONNUM).
            Where.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Value.And.Column(tsquestions.Columns.TSQUESTIONTYPE).Equals.ConstantValue(QuestionType.Essay).EndQuery;

        /// <summary>
        /// Parameter is an InClauseList of question IDs; the lock condition sits in the join with
        /// tstests.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getLockedQuestions = Meldanix.Data.StaticQuery.Select.Distinct.Columns(tsquestions.Columns.TSQUESTIONNUM).
            From<tsquestions>().InnerJoin<tstestxquestions>().On.Column(tsquestions.Columns.TSQUESTIONNUM).Equals.Column(tstestxquestions.Columns.TSQUESTIONNUM).
            InnerJoin<tstests>().On.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Column(tstests.Columns.TSTESTNUM).And.Column(tstests.Columns.ISLOCKED).Equals.ConstantValue(1).
            Where.Column(tsquestions.Columns.TSQUESTIONNUM).In.Values.EndQuery;

        /// <summary>
        /// Parameter is the test category ID; joining on both test number and instance number ties
        /// each essay answer to the attempt that produced it.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getEssays = Meldanix.Data.StaticQuery.Select.Columns
            (tsqresults.Columns.TSTESTINSTANCENUM, tsqresults.Columns.TSQUESTIONNUM, tsqresults.Columns.ESSAYANSWER, tsqresults.Columns.QUESTIONCORRECT, tsqresults.Columns.ESSAYSCORED, tsqresults.Columns.TSTESTNUM, 
            tstestscores.Columns.USERNUM, tstestscores.Columns.FLAGS). 
            From<tsqresults>().
            InnerJoin<tsquestions>().On.Column(tsqresults.Columns.TSQUESTIONNUM).Equals.Column(tsquestions.Columns.TSQUESTIONNUM).
            InnerJoin<tstestscores>().On.Column(tsqresults.Columns.TSTESTNUM).Equals.Column(tstestscores.Columns.TSTESTNUM).
            And.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Column(tstestscores.Columns.TSTESTINSTANCENUM).
            InnerJoin<tstests>().On.Column(tsqresults.Columns.TSTESTNUM).Equals.Column(tstests.Columns.TSTESTNUM).
            Where.Column(tstestscores.Columns.PRACTICETEST).Equals.ConstantValue(0).And.Column(tstests.Columns.TSTESTCATEGORYNUM).Equals.Value.And.Column(tsquestions.Columns.TSQUESTIONTYPE).Equals.ConstantValue(QuestionType.Essay).EndQuery;

        /// <summary>
        /// Parameters are the instance number and test ID; counts essay answers whose ESSAYSCORED
        /// is still 0.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getUngradedEssaysCount = Meldanix.Data.StaticQuery.Select.Columns(tsqresults.Columns.ESSAYSCORED.SQLCountOf()).
            From<tsqresults>().
            InnerJoin<tsquestions>().On.Column(tsqresults.Columns.TSQUESTIONNUM).Equals.Column(tsquestions.Columns.TSQUESTIONNUM).
            Where.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value.And.Column(tsqresults.Columns.TSTESTNUM).Equals.Value.
            And.Column(tsqresults.Columns.ESSAYSCORED).Equals.ConstantValue(0).
            And.Column(tsquestions.Columns.TSQUESTIONTYPE).Equals.ConstantValue(QuestionType.Essay).EndQuery;

        /// <summary>
        /// Sorted ascending by instance number so GetTestScoreForTestInstance can take the last
        /// row.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getUserTestScores = Meldanix.Data.StaticQuery.Select.
            From<tstestscores>().
            Where.Column(tstestscores.Columns.TSTESTINSTANCENUM).Equals.Value.And.Column(tstestscores.Columns.TSTESTNUM).Equals.Value.OrderAscendingBy.Column(tstestscores.Columns.TSTESTINSTANCENUM).EndQuery;

		// for the DKT
        private static Meldanix.Data.StaticQuery.IQuery _getAllTestScoresForTestCategory = Meldanix.Data.StaticQuery.Select.From<tstestscores>().InnerJoin<tstests>().On.Column(tstestscores.Columns.TSTESTNUM).Equals.Column(tstests.Columns.TSTESTNUM).And.Column(tstests.Columns.TSTESTCATEGORYNUM).Equals.Value.EndQuery;

		// for DKDB
        private static Meldanix.Data.StaticQuery.IQuery _getAllTestScores = Meldanix.Data.StaticQuery.Select.From<tstestscores>().InnerJoin<tstests>().On.Column(tstestscores.Columns.TSTESTNUM).Equals.Column(tstests.Columns.TSTESTNUM).And.Column(tstests.Columns.TSTESTNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Parameters are the test (in the join), the user and the document; only rows with
        /// ISACTIVE 0 and PRACTICETEST 0 match.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getTestScoresForUser = Meldanix.Data.StaticQuery.Select.From<tstestscores>().InnerJoin<tstests>().On.Column(tstestscores.Columns.TSTESTNUM).Equals.Column(tstests.Columns.TSTESTNUM).And.Column(tstests.Columns.TSTESTNUM).Equals.Value.Where.Column(tstestscores.Columns.USERNUM).Equals.Value.And.Column(tstestscores.Columns.RGDOCID).Equals.Value.And.Column(tstestscores.Columns.ISACTIVE).Equals.ConstantValue(0).And.Column(tstestscores.Columns.PRACTICETEST).Equals.ConstantValue(0).EndQuery;

        /// <summary>
        /// Parameter is an InClauseList of category IDs.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getTestsForCategory = Meldanix.Data.StaticQuery.Select.From<tstests>().Where.Column(tstests.Columns.TSTESTCATEGORYNUM).In.Values.EndQuery;

        /// <summary>
        /// Deletes every question link of one test; SetQuestionsOnTest then inserts the new set.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<tstestxquestions> _deleteQuestionsOnTest = Meldanix.Data.Delete<tstestxquestions>.Where.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Value.EndQuery;

		// DKT related queries
        
		private static Meldanix.Data.StaticQuery.IQuery _getDKTDocument = Meldanix.Data.StaticQuery.Select.From<rgdocument>().Where.Column(rgdocument.Columns.RGDOCUMENTNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Parameters are the new available date, then the document number; DOCUMENTSTATUS is
        /// always set to 0.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<rgdocument> _makeDKTDocAvailable = Meldanix.Data.Update<rgdocument>.Set.Column(rgdocument.Columns.DOCUMENTSTATUS).Equals.ConstantValue(0).Column(rgdocument.Columns.AVAILABLEDATE).Equals.Value.Where.Column(rgdocument.Columns.RGDOCUMENTNUM).Equals.Value.EndQuery;
        
		/// <summary>
		/// Parameters are the test ID, then an InClauseList of document numbers.
		/// </summary>
		private static Meldanix.Data.IModifierQuery<rgdocument> _assignTestToDKTDoc = Meldanix.Data.Update<rgdocument>.Set.Column(rgdocument.Columns.TSTESTNUM).Equals.Value.Where.Column(rgdocument.Columns.RGDOCUMENTNUM).In.Values.EndQuery;

        /// <summary>
        /// Parameters are the test ID that must match the current assignment, then the document
        /// list; TSTESTNUM becomes 0.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<rgdocument> _unassignTestToDKTDoc = Meldanix.Data.Update<rgdocument>.Set.Column(rgdocument.Columns.TSTESTNUM).Equals.ConstantValue(0).Where.Column(rgdocument.Columns.TSTESTNUM).Equals.Value.And.Column(rgdocument.Columns.RGDOCUMENTNUM).In.Values.EndQuery;

        /// <summary>
        /// Parameter is the test ID; only documents and items with status 0 match.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getDKTDocsForTest = Meldanix.Data.StaticQuery.Select.Distinct.Columns(FenteLor.itemdata.Columns.ITEMNAME, FenteLor.rgdocument.Columns.RGDOCUMENTNUM).
            From<itemdata>().InnerJoin<rgdocument>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(FenteLor.rgdocument.Columns.ITEMNUM).
            Where.Column(rgdocument.Columns.TSTESTNUM).Equals.Value.And.Column(rgdocument.Columns.DOCUMENTSTATUS).Equals.ConstantValue(0).And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(0).EndQuery;

		// Test score queries
        
		private static Meldanix.Data.IModifierQuery<tsqresults> _deleteAnswersForTest = Meldanix.Data.Delete<tsqresults>.Where.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value.And.Column(tsqresults.Columns.TSTESTNUM).Equals.Value.And.Column(tsqresults.Columns.TSQUESTIONNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Correct answers (question and seqnum) of every question on one test, with the test ID in
        /// the join; ScoreTest uses each pair to mark matching result rows.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getQuestionResultsForScoring = Meldanix.Data.StaticQuery.Select.
            Columns(tsanswers.Columns.TSQUESTIONNUM, tsanswers.Columns.SEQNUM).
            From<tsanswers>().InnerJoin<tstestxquestions>().On.Column(tsanswers.Columns.TSQUESTIONNUM).Equals.Column(tstestxquestions.Columns.TSQUESTIONNUM).And.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Value.
            Where.Column(tsanswers.Columns.TSANSWERTYPE).Equals.ConstantValue(AnswerType.Correct).OrderAscendingBy.Column(tsanswers.Columns.TSQUESTIONNUM).EndQuery;

        /// <summary>
        /// Parameters are the instance number (in the join), then the test ID; each returned row is
        /// a question of the test with no result row for that attempt.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getUnansweredQuestionCount = Meldanix.Data.StaticQuery.Select.
            Columns(tstestxquestions.Columns.TSQUESTIONNUM, tstestxquestions.Columns.SEQNUM).
            From<tstestxquestions>().
            LeftOuterJoin<tsqresults>().On.
            Column(tstestxquestions.Columns.TSQUESTIONNUM).Equals.Column(tsqresults.Columns.TSQUESTIONNUM).
            And.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Column(tsqresults.Columns.TSTESTNUM).And.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value.
            Where.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Value.And.Column(tsqresults.Columns.TSQUESTIONNUM).Is.Null.EndQuery;

        /// <summary>
        /// Parameters are instance, test, question and answer sequence number; QUESTIONCORRECT is
        /// always set to 1.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<tsqresults> _updateQuestionResults = Meldanix.Data.Update<FenteLor.tsqresults>.Set.Column(tsqresults.Columns.QUESTIONCORRECT).Equals.ConstantValue(1).
            Where.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value.And.Column(tsqresults.Columns.TSTESTNUM).Equals.Value.
            And.Column(tsqresults.Columns.TSQUESTIONNUM).Equals.Value.And.Column(tsqresults.Columns.ANSWERORDER).Equals.Value.EndQuery;

        /// <summary>
        /// Parameters are the correct value (1 or 0), instance, test and question; ESSAYSCORED
        /// always becomes 1, which is what HasUngradedEssays counts against.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<tsqresults> _updateEssayResult = Meldanix.Data.Update<FenteLor.tsqresults>.Set.Column(tsqresults.Columns.QUESTIONCORRECT).Equals.Value.
            Column(tsqresults.Columns.ESSAYSCORED).Equals.ConstantValue(1).Where.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value.
            And.Column(tsqresults.Columns.TSTESTNUM).Equals.Value.And.Column(tsqresults.Columns.TSQUESTIONNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Writes the final result of one attempt; the last three parameters select the row by
        /// instance, test and user.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<tstestscores> _updateTestScoreDKT = Meldanix.Data.Update<tstestscores>.Set.Column(tstestscores.Columns.TSSCORE).Equals.Value.
            Column(tstestscores.Columns.TSPASSED).Equals.Value.Column(tstestscores.Columns.TOTALQUESTIONS).Equals.Value.Column(tstestscores.Columns.TESTDATETIME).Equals.Value.Column(tstestscores.Columns.FLAGS).Equals.Value.
            Column(tstestscores.Columns.RGDOCID).Equals.Value.Column(tstestscores.Columns.TSCERTNUM).Equals.Value.
            Where.Column(tstestscores.Columns.TSTESTINSTANCENUM).Equals.Value.And.Column(tstestscores.Columns.TSTESTNUM).Equals.Value.And.Column(tstestscores.Columns.USERNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Sets only the flags of one attempt, selected by instance, test and user.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<tstestscores> _updateTestScoreStatus = Meldanix.Data.Update<tstestscores>.Set.Column(tstestscores.Columns.FLAGS).Equals.Value.Where.Column(tstestscores.Columns.TSTESTINSTANCENUM).Equals.Value.And.Column(tstestscores.Columns.TSTESTNUM).Equals.Value.And.Column(tstestscores.Columns.USERNUM).Equals.Value.EndQuery;
        
		/// <summary>
		/// Parameters are submission time, flags and document, then instance, test and user; score
		/// columns are left as they are.
		/// </summary>
		private static Meldanix.Data.IModifierQuery<tstestscores> _updatePartialTestScoreDKT = Meldanix.Data.Update<tstestscores>.Set.Column(tstestscores.Columns.TESTDATETIME).Equals.Value.Column(tstestscores.Columns.FLAGS).Equals.Value.Column(tstestscores.Columns.RGDOCID).Equals.Value.Where.Column(tstestscores.Columns.TSTESTINSTANCENUM).Equals.Value.And.Column(tstestscores.Columns.TSTESTNUM).Equals.Value.And.Column(tstestscores.Columns.USERNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Parameters are the test, then the user; every attempt of that user on that test gets
        /// ISACTIVE 1.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<tstestscores> _resetScoresForUser = Meldanix.Data.Update<tstestscores>.Set.Column(tstestscores.Columns.ISACTIVE).Equals.ConstantValue(1).Where.Column(tstestscores.Columns.TSTESTNUM).Equals.Value.And.Column(tstestscores.Columns.USERNUM).Equals.Value.EndQuery;

		// Notification related queries

        private static Meldanix.Data.StaticQuery.IQuery _getNotificationsForTest = Meldanix.Data.StaticQuery.Select.From<tsnotifications>().
            Where.Column(tsnotifications.Columns.TSTESTNUM).Equals.Value.And.Column(tsnotifications.Columns.NOTIFYTYPE).Equals.Value.EndQuery;
        
        /// <summary>
        /// Deletes all rows of one type for a test, whatever their usernum.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<tsnotifications> _deleteNotification = Meldanix.Data.Delete<tsnotifications>.Where.Column(tsnotifications.Columns.TSTESTNUM).Equals.Value.And.Column(tsnotifications.Columns.NOTIFYTYPE).Equals.Value.EndQuery;

        /// <summary>
        /// Deletes a single user's row of one type for a test; parameters are test, type, user.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<tsnotifications> _deleteAdminNotification = Meldanix.Data.Delete<tsnotifications>.Where.Column(tsnotifications.Columns.TSTESTNUM).Equals.Value.And.Column(tsnotifications.Columns.NOTIFYTYPE).Equals.Value.And.Column(tsnotifications.Columns.USERNUM).Equals.Value.EndQuery;

    }
}

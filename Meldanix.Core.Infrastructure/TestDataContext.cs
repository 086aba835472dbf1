/*
 * Reads and writes the test tables (tstests, tstestxquestions, tsquestions, tsanswers, tsqresults,
 * tstestscores, tsnotifications) and the rgdocument rows linked to tests. Most methods bind their
 * arguments into one of the prebuilt static queries at the bottom of the class and run it on the
 * shared DatabaseContext. They then map the returned rows to typed data objects, or return the
 * long result of a modifier query. Methods are linked through the columns they set and filter on:
 * LockTest feeds the locked-question lookup, ResetScoresForUser hides rows from
 * GetTestScoresForUser, and UpdateEssayResult shrinks the ungraded essay count. BeginTransaction
 * and ObtainDatabaseTransaction both hand out a transaction from the same context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using static Meldanix.Data.FunctionExtensions;

namespace Meldanix.Core.Infrastructure
{
	public class TestDataContext : ITestDataContext
	{
		/// <summary>
		/// The one context that every query, insert and transaction in the class goes through; the
		/// constructor sets it once.
		/// </summary>
		private DatabaseContext _context;

		/// <summary>
		/// Bound into the existing-instances query, so that query matches only tstestscores rows
		/// whose PRACTICETEST column is 0, the same value other queries write inline.
		/// </summary>
		private const long PRACTICETEST = 0;

		/// <summary>
		/// Internal, so outside code gets instances through the Create factories; the context is
		/// stored as given, with no checks.
		/// </summary>
		internal TestDataContext(DatabaseContext context)
		{
			_context = context;
		}

		/// <summary>
		/// Opens a new DatabaseContext for the named data source and passes it to the other
		/// overload.
		/// </summary>
		public static ITestDataContext Create(string dataSourceName)
		{
			return Create(new DatabaseContext(dataSourceName));
		}

		public static ITestDataContext Create(DatabaseContext context)
		{
			return new TestDataContext(context);
		}

		/// <summary>
		/// Returns the first tstests row whose TSTESTNUM matches, or null when no row comes back,
		/// because the null-conditional skips GetDataObject.
		/// </summary>
		public tstests GetTestByID(long testID)
		{
			return _context.Execute(_getTest, testID)
				.FirstOrDefault()?.GetDataObject<tstests>();
		}

		/// <summary>
		/// Rows stay as AggregateDataObject because each one combines every tsquestions column with
		/// FEEDBACKTEXT from a second table; they arrive in the SEQNUM order of the test's links.
		/// </summary>
		public IEnumerable<AggregateDataObject> GetQuestionsForTestByTestId(long testID)
		{
			return _context.Execute(_getTestQuestions, testID);
		}

		/// <summary>
		/// Narrows the given question numbers to those placed on at least one test with ISLOCKED =
		/// 1 and returns bare question numbers; a list with nothing on a locked test yields an
		/// empty sequence.
		/// </summary>
		public IEnumerable<long> GetLockedQuestionsForTestByTestId(InClauseList testID)
		{
			return _context.Execute(_getLockedQuestions, testID)
				.Select(x => x.GetDataObject<tsquestions>().tsquestionnum);
		}

		/// <summary>
		/// Only TSQUESTIONNUM is selected, so only that column comes from the query; the essay
		/// argument is matched against TSQUESTIONTYPE.
		/// </summary>
		public IEnumerable<tsquestions> GetEssayQuestionsOnTest(long testID, long essay)
		{
			return _context.Execute(_getEssayTestQuestions, testID, essay)
				.Select(x => x.GetDataObject<tsquestions>());
		}

		/// <summary>
		/// Returns the result rows of non-practice attempts for every test in the category whose
		/// question has the given type, each with the attempt's USERNUM and FLAGS.
		/// </summary>
		public IEnumerable<AggregateDataObject> GetEssays(long testCatID, long essay)
		{
			return _context.Execute(_getEssays, testCatID, essay);
		}

		/// <summary>
		/// Whatever the method name says, the lookup filters on instance number, test number and
		/// user number, and returns the first match or null.
		/// </summary>
		public tstestscores GetSpecificTestInstanceByTestCatID(long instanceId, long testId, long userId)
		{
			return _context.Execute(_getSpecificTestInstance, instanceId, testId, userId)
				.FirstOrDefault()?.GetDataObject<tstestscores>();
		}

		/// <summary>
		/// Sets ISACTIVE to 1 on every tstestscores row of this user and test, across all
		/// instances; rows changed here stop matching GetTestScoresForUser, which requires ISACTIVE
		/// = 0.
		/// </summary>
		public long ResetScoresForUserUpdateByTestIDAndUserID(long testID, long userID)
		{
			return _context.Execute(_resetScoresForUser, testID, userID);
		}

		public IEnumerable<tstestscores> GetTestScoreForTestInstance(long testInstanceID, long testID)
		{
			return _context.Execute(_getUserTestScores, testInstanceID, testID)
				.Select(x => x.GetDataObject<tstestscores>());
		}

		/// <summary>
		/// Category numbers are matched through an IN clause, so one call covers several
		/// categories.
		/// </summary>
		public IEnumerable<tstests> GetTestsForTestCategory(InClauseList testCategoryIDs)
		{
			return _context.Execute(_getTestsForCategory, testCategoryIDs)
				.Select(x => x.GetDataObject<tstests>());
		}

		/// <summary>
		/// Removes every question link of the test; following this with InsertQuestionOnTest calls
		/// rebuilds the list, and the SEQNUM values inserted set the order
		/// GetQuestionsForTestByTestId returns.
		/// </summary>
		public long DeleteQuestionsOnTest(long testID)
		{
			return _context.Execute(_deleteQuestionsOnTest, testID);
		}

		public void InsertQuestionOnTest(tstestxquestions txq)
		{
			_context.Insert(txq);
		}

		/// <summary>
		/// Returns the first rgdocument with that RGDOCUMENTNUM, or null when there is none.
		/// </summary>
		public rgdocument GetDKTDocument(long rgDocID)
		{
			return _context.Execute(_getDKTDocument, rgDocID)
				.FirstOrDefault()?.GetDataObject<rgdocument>();
		}

		/// <summary>
		/// Sets DOCUMENTSTATUS to 0 and AVAILABLEDATE to the given value;
		/// GetDKTDocumentsAssignedToTest requires status 0, so a document appears there only once
		/// its status is 0.
		/// </summary>
		public long MakeDKTDocAvailableForUpdate(DateTime availableData, long rgDocID)
		{
			return _context.Execute(_makeDKTDocAvailable, availableData, rgDocID);
		}

		/// <summary>
		/// Points the TSTESTNUM of every listed document at this test, replacing any earlier test
		/// link those documents had.
		/// </summary>
		public long AssignTestToDKTDocForUpdate(long testID, InClauseList docIDs)
		{
			return _context.Execute(_assignTestToDKTDoc, testID, docIDs);
		}

		/// <summary>
		/// Hands back a transaction straight from the context, just as BeginTransaction does.
		/// </summary>
		public DatabaseTransaction ObtainDatabaseTransaction()
		{
			return _context.BeginTransaction();
		}

		/// <summary>
		/// The category filter sits in the join to tstests, so only scores of tests in that
		/// category come back.
		/// </summary>
		public IEnumerable<tstestscores> GetAllTestScoresForTestCategory(long testCatID)
		{
			return _context.Execute(_getAllTestScoresForTestCategory, testCatID)
				.Select(x => x.GetDataObject<tstestscores>());
		}

		public IEnumerable<tstestscores> GetAllTestScores(long testID)
		{
			return _context.Execute(_getAllTestScores, testID)
				.Select(x => x.GetDataObject<tstestscores>());
		}

		/// <summary>
		/// Returns only rows with ISACTIVE = 0 and PRACTICETEST = 0; by placeholder order, testNum
		/// binds to the test number in the join, testID binds to USERNUM, and docID binds to
		/// RGDOCID.
		/// </summary>
		public IEnumerable<tstestscores> GetTestScoresForUser(long testNum, long testID, long docID)
		{
			return _context.Execute(_getTestScoresForUser, testNum, testID, docID)
				.Select(x => x.GetDataObject<tstestscores>());
		}

		/// <summary>
		/// Takes the time from the context's database clock and drops the time of day; a reading of
		/// 14:30 on some day yields midnight of that day.
		/// </summary>
		public DateTime GetDataSourceDate()
		{
			return _context.GetDatabaseDateTimeOffset().Date;
		}

		/// <summary>
		/// Sets TSTESTNUM to 0 only on listed documents still linked to this test, so documents in
		/// the list that point at another test are left alone.
		/// </summary>
		public long UnAssignTestToDKTDoc(long testID, InClauseList docIDs)
		{
            return _context.Execute(_unassignTestToDKTDoc, testID, docIDs);
		}

		/// <summary>
		/// Returns distinct ITEMNAME and RGDOCUMENTNUM pairs for documents linked to the test where
		/// both the document's DOCUMENTSTATUS and the item's STATUS are 0.
		/// </summary>
		public IEnumerable<AggregateDataObject> GetDKTDocumentsAssignedToTest(long testID)
		{
			return _context.Execute(_getDKTDocsForTest, testID);
		}

		public void InsertTsNotifications(tsnotifications notify)
		{
			_context.Insert(notify);
		}

		/// <summary>
		/// Deletes every notification of that type for the test, whatever its USERNUM;
		/// DeleteAdminNotification narrows the delete to one USERNUM.
		/// </summary>
		public long DeleteNotification(long testId, long notificationType)
		{
			return _context.Execute(_deleteNotification, testId, notificationType);
		}

		public long DeleteAdminNotification(long testId, long notificationType, long id)
		{
			return _context.Execute(_deleteAdminNotification, testId, notificationType, id);
		}

		/// <summary>
		/// Runs the same select as GetNotifications through ExecuteCount, so the count and the list
		/// share one filter.
		/// </summary>
		public long GetNotificationCount(long testId, long notificationType)
		{
			return _context.ExecuteCount(_getNotificationsForTest, testId, notificationType);
		}

		public IEnumerable<tsnotifications> GetNotifications(long testId, long notifyType)
		{
			return _context.Execute(_getNotificationsForTest, testId, notifyType)
				.Select(x => x.GetDataObject<tsnotifications>());
		}

		/// <summary>
		/// Unlike GetDataSourceDate, this keeps the time of day; it takes the DateTimeOffset's
		/// DateTime, which drops the offset.
		/// </summary>
		public DateTime GetDatabaseTime()
		{
			return _context.GetDatabaseDateTimeOffset().DateTime;
		}

		/// <summary>
		/// The query is built on each call because its SET list comes from the object passed in;
		/// the WHERE value is the object's own tstestnum, so that key picks the row that gets
		/// updated.
		/// </summary>
		public long UpdateTest(tstests test)
		{
			var f = Update<tstests>.Set.DataObject(test)
				.Where.Column(tstests.Columns.TSTESTNUM).Equals.Value.EndQuery;

			return _context.Execute(f, test.tstestnum);
		}

		public bool InsertTest(tstests test)
		{
			return _context.Insert(test);
		}

		/// <summary>
		/// Returns the non-practice instances of this test for the user and document, highest
		/// TSTESTINSTANCENUM first, each carrying only the instance number, PRACTICETEST and FLAGS.
		/// </summary>
		public IEnumerable<tstestscores> GetExistingTestInstancesDKT(long testID, long userID, long docID)
		{
			return _context.Execute(_getExistingTestInstancesDKTQuery, testID, userID, docID)
				.Select(x => x.GetDataObject<tstestscores>());
		}

		/// <summary>
		/// Sets ISLOCKED to 1; from then on, this test's questions pass the filter in
		/// GetLockedQuestionsForTestByTestId.
		/// </summary>
		public long LockTest(long testID)
		{
			return _context.Execute(_lockTest, testID);
		}

		public bool InsertTestScores(tstestscores scores)
		{
			return _context.Insert(scores);
		}

		public DatabaseTransaction BeginTransaction()
		{
			return _context.BeginTransaction();
		}

		/// <summary>
		/// Deletes the results for one question of one test instance; following it with
		/// InsertTsqResults replaces that question's stored answer.
		/// </summary>
		public long DeleteAnswersForTest(long testInstanceNum, long testID, long questionNum)
		{
			return _context.Execute(_deleteAnswersForTestQuery, testInstanceNum, testID, questionNum);
		}

		public bool InsertTsqResults(tsqresults result)
		{
			return _context.Insert(result);
		}

		/// <summary>
		/// Counts the instance's results still at ESSAYSCORED = 0 whose question has the given
		/// type; each UpdateEssayResult call sets one of them to 1, so with three ungraded essays,
		/// grading one makes this return 2.
		/// </summary>
		public long GetUngradedEssaysCount(long testInstanceNum, long testID, long questionEssay)
		{
			return _context.Execute(_getUngradedEssaysCount, testInstanceNum, testID, questionEssay)
				.FirstOrDefault().GetSqlCount(tsqresults.Columns.ESSAYSCORED).Value;
		}

		public TsTestCount GetMinScoreAndQCount(long testID)
		{
			// Reads the test's MINIMUMTOPASS and the number of its tstestxquestions links from one
			// row; a test with minimumtopass 15 and 20 linked questions gives TsTestCount(15, 20).
			var ds = _context.Execute(_getMinScoreAndQCount, testID)
							.FirstOrDefault();
			if(ds != null){
				var minimumToPass = ds.GetDataObject<tstests>().minimumtopass;
				var testUpperBound = ds.GetSqlCount(tstestxquestions.Columns.TSQUESTIONNUM).Value;

				return new TsTestCount(minimumToPass, testUpperBound);
			} else {
				// When no row comes back, the parameterless TsTestCount is returned rather than
				// null.
				return new TsTestCount();
			}
		}

		public IEnumerable<tsqresults> GetQuestionResponses(long testInstanceNum, long testID)
		{
			return _context.Execute(_getQuestionResponses, testInstanceNum, testID)
				.Select(x => x.GetDataObject<tsqresults>());
		}

		public IEnumerable<TsTestCount> GetAnswerCountForMultiSelectQuestions(long testID, long QuestionType, long AnswerType)
		{
            var result = new List<TsTestCount>();

            // Each row becomes one TsTestCount holding a question number and the count of its
            // tsanswers of the given answer type, for questions of the given type on the test; a
            // row for question 7 with count 4 becomes TsTestCount(7, 4).
            foreach(var o in _context.Execute(_getAnswerCountForMultiSelectQuestions, testID, QuestionType, AnswerType))
            {
                var qnum = o.GetDataObject<tsanswers>().tsquestionnum;
                var count = (long)o.GetSqlCount(tsanswers.Columns.TSQUESTIONNUM).Value;

                result.Add(new TsTestCount(qnum, count));
            }
            return result;
		}

		/// <summary>
		/// The ten arguments bind in order to the seven SET columns and then the three WHERE
		/// columns: passingResultsCount goes to TSSCORE, passedTest to TSPASSED, questionCount to
		/// TOTALQUESTIONS and certDocID to TSCERTNUM.
		/// </summary>
		public long UpdateTestScoreDKT(long passingResultsCount, long passedTest, long questionCount, DateTime testdatetime, long flags, long rgdocid, long certDocID, long testInstanceNum, long testID, long userID)
		{
			return _context.Execute(_updateTestScoreDKT, passingResultsCount, passedTest, questionCount, testdatetime, flags,
				 					 rgdocid, certDocID, testInstanceNum, testID, userID);
		}

		/// <summary>
		/// Counts the test's questions that have no tsqresults row for this instance; with ten
		/// linked questions and seven answered, the result is 3.
		/// </summary>
		public long GetUnansweredQuestionCount(long testInstanceNum, long testID)
		{
			return _context.Execute(_getUnansweredQuestionCount, testInstanceNum, testID)
				.FirstOrDefault().GetSqlCount(tstestxquestions.Columns.TSQUESTIONNUM).Value;
		}

       public long? GetEssayQuestionCount(long testID, long questionEssay)
        {
            // When no row comes back, the null-conditional makes the method return null rather
            // than a count.
            var x = _context.Execute(_getEssayQuestionCount, testID, questionEssay).FirstOrDefault();
            return x?.GetSqlCount(tsquestions.Columns.TSQUESTIONNUM).Value;
        }

		/// <summary>
		/// Returns the question number and SEQNUM of each answer of the given type for questions on
		/// the test, ordered by question; these pairs fit the last two arguments
		/// UpdateQuestionResults takes.
		/// </summary>
		public IEnumerable<tsanswers> GetQuestionResultsForScoring( long testID, long AnswerType)
		{
			return _context.Execute(_getQuestionResultsForScoring, testID, AnswerType)
				.Select(x => x.GetDataObject<tsanswers>());
		}

		/// <summary>
		/// Sets QUESTIONCORRECT to 1 on the instance's result for that question whose ANSWERORDER
		/// equals seqnum; results with any other order are untouched.
		/// </summary>
		public long UpdateQuestionResults(long testInstanceNum, long testID, long tsquestionnum, long seqnum)
		{
			return _context.Execute(_updateQuestionResults, testInstanceNum, testID, tsquestionnum, seqnum);
		}

		/// <summary>
		/// Writes only the date, flags and document number, leaving TSSCORE, TSPASSED,
		/// TOTALQUESTIONS and TSCERTNUM as they were.
		/// </summary>
		public long UpdatePartialTestScoreDKT(DateTime testDateTime, long flags, long documentID, long testInstanceNum, long testID, long userID)
		{
			return _context.Execute(_updatePartialTestScoreDKT, testDateTime, flags, documentID, testInstanceNum, testID, userID);
		}

		/// <summary>
		/// Stores the given value in QUESTIONCORRECT and sets ESSAYSCORED to 1, which drops the
		/// result out of GetUngradedEssaysCount; the last argument binds to TSQUESTIONNUM.
		/// </summary>
		public long UpdateEssayResult(long essayScored, long testInstanceNum, long testID, long ID)
		{
			return _context.Execute(_updateEssayResult, essayScored, testInstanceNum, testID, ID);
		}

		/// <summary>
		/// These static queries are built once, when the class is first used, and every instance
		/// shares them; each Value or Values placeholder takes the matching Execute argument in
		/// order of appearance, so keep the two in step when changing either.
		/// </summary>
		private static IQuery _getTest = Select.From<tstests>()
			.Where.Column(tstests.Columns.TSTESTNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// The left outer join keeps questions that have no feedback row; for those questions
		/// FEEDBACKTEXT has no value.
		/// </summary>
		private static IQuery _getTestQuestions = Select.Columns(tsquestions.Columns.All, tsquestionsfb.Columns.FEEDBACKTEXT)
			.From<tsquestions>()
			.InnerJoin<tstestxquestions>().On.Column(tsquestions.Columns.TSQUESTIONNUM).Equals.Column(tstestxquestions.Columns.TSQUESTIONNUM)
			.LeftOuterJoin<tsquestionsfb>().On.Column(tsquestionsfb.Columns.TSQUESTIONNUM).Equals.Column(tsquestions.Columns.TSQUESTIONNUM)
			.Where.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Value
			.OrderAscendingBy.Column(tstestxquestions.Columns.SEQNUM)
			.EndQuery;

		/// <summary>
		/// Distinct, so a question placed on several locked tests is listed once; the ISLOCKED
		/// check sits in the join condition.
		/// </summary>
		private static IQuery _getLockedQuestions = Select.Distinct.Columns(tsquestions.Columns.TSQUESTIONNUM)
			.From<tsquestions>()
			.InnerJoin<tstestxquestions>().On.Column(tsquestions.Columns.TSQUESTIONNUM).Equals.Column(tstestxquestions.Columns.TSQUESTIONNUM)
			.InnerJoin<tstests>().On.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Column(tstests.Columns.TSTESTNUM)
				.And.Column(tstests.Columns.ISLOCKED).Equals.ConstantValue(1)
			.Where.Column(tsquestions.Columns.TSQUESTIONNUM).In.Values
			.EndQuery;

		private static IQuery _getEssayTestQuestions = Select.Columns(tsquestions.Columns.TSQUESTIONNUM)
			.From<tsquestions>()
			.InnerJoin<tstestxquestions>().On.Column(tsquestions.Columns.TSQUESTIONNUM).Equals.Column(tstestxquestions.Columns.TSQUESTIONNUM)
			.Where.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Value
			.And.Column(tsquestions.Columns.TSQUESTIONTYPE).Equals.Value
			.EndQuery;

		/// <summary>
		/// Joining tstestscores on both test number and instance number ties each result to its own
		/// attempt, and joining tstests supplies the category to filter on.
		/// </summary>
		private static IQuery _getEssays = Select.Columns(tsqresults.Columns.TSTESTINSTANCENUM, tsqresults.Columns.TSQUESTIONNUM, tsqresults.Columns.ESSAYANSWER,
				tsqresults.Columns.QUESTIONCORRECT, tsqresults.Columns.ESSAYSCORED, tsqresults.Columns.TSTESTNUM,
				tstestscores.Columns.USERNUM, tstestscores.Columns.FLAGS)
			.From<tsqresults>()
			.InnerJoin<tsquestions>().On.Column(tsqresults.Columns.TSQUESTIONNUM).Equals.Column(tsquestions.Columns.TSQUESTIONNUM)
			.InnerJoin<tstestscores>().On.Column(tsqresults.Columns.TSTESTNUM).Equals.Column(tstestscores.Columns.TSTESTNUM)
				.And.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Column(tstestscores.Columns.TSTESTINSTANCENUM)
			.InnerJoin<tstests>().On.Column(tsqresults.Columns.TSTESTNUM).Equals.Column(tstests.Columns.TSTESTNUM)
			.Where.Column(tstestscores.Columns.PRACTICETEST).Equals.ConstantValue(0)
			.And.Column(tstests.Columns.TSTESTCATEGORYNUM).Equals.Value
			.And.Column(tsquestions.Columns.TSQUESTIONTYPE).Equals.Value
			.EndQuery;

		private static IQuery _getSpecificTestInstance = Select.From<tstestscores>()
			.Where.Column(tstestscores.Columns.TSTESTINSTANCENUM).Equals.Value
			.And.Column(tstestscores.Columns.TSTESTNUM).Equals.Value
			.And.Column(tstestscores.Columns.USERNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery<tstestscores> _resetScoresForUser = Update<tstestscores>
			.Set.Column(tstestscores.Columns.ISACTIVE).Equals.ConstantValue(1)
			.Where.Column(tstestscores.Columns.TSTESTNUM).Equals.Value
			.And.Column(tstestscores.Columns.USERNUM).Equals.Value
			.EndQuery;

		private static IQuery _getUserTestScores = Select.From<tstestscores>()
			.Where.Column(tstestscores.Columns.TSTESTINSTANCENUM).Equals.Value
			.And.Column(tstestscores.Columns.TSTESTNUM).Equals.Value
			.OrderAscendingBy.Column(tstestscores.Columns.TSTESTINSTANCENUM)
			.EndQuery;

		private static IQuery _getTestsForCategory = Select.From<tstests>()
			.Where.Column(tstests.Columns.TSTESTCATEGORYNUM).In.Values
			.EndQuery;

		private static IModifierQuery _deleteQuestionsOnTest = Delete<tstestxquestions>
			.Where.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Value
			.EndQuery;

		private static IQuery _getDKTDocument = Select.From<rgdocument>()
			.Where.Column(rgdocument.Columns.RGDOCUMENTNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery _makeDKTDocAvailable = Update<rgdocument>
			.Set.Column(rgdocument.Columns.DOCUMENTSTATUS).Equals.ConstantValue(0)
			.Column(rgdocument.Columns.AVAILABLEDATE).Equals.Value
			.Where.Column(rgdocument.Columns.RGDOCUMENTNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery _assignTestToDKTDoc = Update<rgdocument>
			.Set.Column(rgdocument.Columns.TSTESTNUM).Equals.Value
			.Where.Column(rgdocument.Columns.RGDOCUMENTNUM).In.Values
			.EndQuery;

		private static IQuery _getAllTestScoresForTestCategory = Select.From<tstestscores>()
			.InnerJoin<tstests>().On.Column(tstestscores.Columns.TSTESTNUM).Equals.Column(tstests.Columns.TSTESTNUM)
				.And.Column(tstests.Columns.TSTESTCATEGORYNUM).Equals.Value
			.EndQuery;

		private static IQuery _getAllTestScores = Select.From<tstestscores>()
			.InnerJoin<tstests>().On.Column(tstestscores.Columns.TSTESTNUM).Equals.Column(tstests.Columns.TSTESTNUM)
				.And.Column(tstests.Columns.TSTESTNUM).Equals.Value
			.EndQuery;

		private static IQuery _getTestScoresForUser = Select.From<tstestscores>()
			.InnerJoin<tstests>().On.Column(tstestscores.Columns.TSTESTNUM).Equals.Column(tstests.Columns.TSTESTNUM)
				.And.Column(tstests.Columns.TSTESTNUM).Equals.Value
			.Where.Column(tstestscores.Columns.USERNUM).Equals.Value
			.And.Column(tstestscores.Columns.RGDOCID).Equals.Value
			.And.Column(tstestscores.Columns.ISACTIVE).Equals.ConstantValue(0)
			.And.Column(tstestscores.Columns.PRACTICETEST).Equals.ConstantValue(0)
			.EndQuery;

		private static IModifierQuery _unassignTestToDKTDoc = Update<rgdocument>
			.Set.Column(rgdocument.Columns.TSTESTNUM).Equals.ConstantValue(0)
			.Where.Column(rgdocument.Columns.TSTESTNUM).Equals.Value
			.And.Column(rgdocument.Columns.RGDOCUMENTNUM).In.Values
			.EndQuery;

		private static IQuery _getDKTDocsForTest = Select.Distinct.Columns(itemdata.Columns.ITEMNAME, rgdocument.Columns.RGDOCUMENTNUM)
			.From<itemdata>()
			.InnerJoin<rgdocument>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(rgdocument.Columns.ITEMNUM)
			.Where.Column(rgdocument.Columns.TSTESTNUM).Equals.Value
			.And.Column(rgdocument.Columns.DOCUMENTSTATUS).Equals.ConstantValue(0)
			.And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(0)
			.EndQuery;

		private static IModifierQuery _deleteNotification = Delete<tsnotifications>
			.Where.Column(tsnotifications.Columns.TSTESTNUM).Equals.Value
			.And.Column(tsnotifications.Columns.NOTIFYTYPE).Equals.Value
			.EndQuery;

		private static IModifierQuery _deleteAdminNotification = Delete<tsnotifications>
			.Where.Column(tsnotifications.Columns.TSTESTNUM).Equals.Value
			.And.Column(tsnotifications.Columns.NOTIFYTYPE).Equals.Value
			.And.Column(tsnotifications.Columns.USERNUM).Equals.Value
			.EndQuery;

		private static IQuery _getNotificationsForTest = Select.From<tsnotifications>()
			.Where.Column(tsnotifications.Columns.TSTESTNUM).Equals.Value
			.And.Column(tsnotifications.Columns.NOTIFYTYPE).Equals.Value
			.EndQuery;

		/// <summary>
		/// PRACTICETEST is bound from the class constant, not from an argument, so callers pass
		/// only test, user and document.
		/// </summary>
		private static IQuery _getExistingTestInstancesDKTQuery = Select.Columns(tstestscores.Columns.TSTESTINSTANCENUM, tstestscores.Columns.PRACTICETEST, tstestscores.Columns.FLAGS)
			.From<tstestscores>()
			.Where.Column(tstestscores.Columns.TSTESTNUM).Equals.Value
			.And.Column(tstestscores.Columns.USERNUM).Equals.Value
			.And.Column(tstestscores.Columns.RGDOCID).Equals.Value
			.And.Column(tstestscores.Columns.PRACTICETEST).Equals.ConstantValue(PRACTICETEST)
			.OrderDescendingBy.Column(tstestscores.Columns.TSTESTINSTANCENUM)
			.EndQuery;

		private static IModifierQuery _lockTest = Update<tstests>
			.Set.Column(tstests.Columns.ISLOCKED).Equals.ConstantValue(1)
			.Where.Column(tstests.Columns.TSTESTNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery _deleteAnswersForTestQuery = Delete<tsqresults>
			.Where.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value
			.And.Column(tsqresults.Columns.TSTESTNUM).Equals.Value
			.And.Column(tsqresults.Columns.TSQUESTIONNUM).Equals.Value
			.EndQuery;

		private static IQuery _getUngradedEssaysCount = Select.Columns(FunctionExtensions.SQLCountOf(tsqresults.Columns.ESSAYSCORED))
			.From<tsqresults>()
			.InnerJoin<tsquestions>().On.Column(tsqresults.Columns.TSQUESTIONNUM).Equals.Column(tsquestions.Columns.TSQUESTIONNUM)
			.Where.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value
			.And.Column(tsqresults.Columns.TSTESTNUM).Equals.Value
			.And.Column(tsqresults.Columns.ESSAYSCORED).Equals.ConstantValue(0)
			.And.Column(tsquestions.Columns.TSQUESTIONTYPE).Equals.Value
			.EndQuery;

		private static IQuery _getMinScoreAndQCount = Select.Columns(FunctionExtensions.SQLCountOf(tstestxquestions.Columns.TSQUESTIONNUM), tstests.Columns.MINIMUMTOPASS)
			.From<tstests>()
			.InnerJoin<tstestxquestions>().On.Column(tstests.Columns.TSTESTNUM).Equals.Column(tstestxquestions.Columns.TSTESTNUM)
			.Where.Column(tstests.Columns.TSTESTNUM).Equals.Value
			.EndQuery;

		private static IQuery _getQuestionResponses = Select.Columns(tsqresults.Columns.TSQUESTIONNUM, tsqresults.Columns.QUESTIONCORRECT)
			.From<tsqresults>()
			.Where.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value
			.And.Column(tsqresults.Columns.TSTESTNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// The test filter sits on the tstests join, and the question and answer types follow in
		/// the WHERE, so the argument order is test, question type, answer type.
		/// </summary>
		private static IQuery _getAnswerCountForMultiSelectQuestions = Select.Columns(tsanswers.Columns.TSQUESTIONNUM, FunctionExtensions.SQLCountOf(tsanswers.Columns.TSQUESTIONNUM))
			.From<tsanswers>()
			.InnerJoin<tsquestions>().On.Column(tsanswers.Columns.TSQUESTIONNUM).Equals.Column(tsquestions.Columns.TSQUESTIONNUM)
			.InnerJoin<tstestxquestions>().On.Column(tstestxquestions.Columns.TSQUESTIONNUM).Equals.Column(tsquestions.Columns.TSQUESTIONNUM)
			.InnerJoin<tstests>().On.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Column(tstests.Columns.TSTESTNUM)
				.And.Column(tstests.Columns.TSTESTNUM).Equals.Value
			.Where.Column(tsquestions.Columns.TSQUESTIONTYPE).Equals.Value
			.And.Column(tsanswers.Columns.TSANSWERTYPE).Equals.Value
			.OrderAscendingBy.Column(tsanswers.Columns.TSQUESTIONNUM)
			.EndQuery;

		private static IModifierQuery _updateTestScoreDKT = Update<tstestscores>
			.Set.Column(tstestscores.Columns.TSSCORE).Equals.Value
			.Column(tstestscores.Columns.TSPASSED).Equals.Value
			.Column(tstestscores.Columns.TOTALQUESTIONS).Equals.Value
			.Column(tstestscores.Columns.TESTDATETIME).Equals.Value
			.Column(tstestscores.Columns.FLAGS).Equals.Value
			.Column(tstestscores.Columns.RGDOCID).Equals.Value
			.Column(tstestscores.Columns.TSCERTNUM).Equals.Value
			.Where.Column(tstestscores.Columns.TSTESTINSTANCENUM).Equals.Value
			.And.Column(tstestscores.Columns.TSTESTNUM).Equals.Value
			.And.Column(tstestscores.Columns.USERNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// The instance number sits in the join condition, not the WHERE, so results from other
		/// instances fail to match and leave nulls; the Is.Null test then keeps only questions with
		/// no result in this instance. In the WHERE, it would discard every unanswered row.
		/// </summary>
		private static IQuery _getUnansweredQuestionCount = Select.Columns(FunctionExtensions.SQLCountOf(tstestxquestions.Columns.TSQUESTIONNUM))
			.From<tstestxquestions>()
			.LeftOuterJoin<tsqresults>().On.Column(tstestxquestions.Columns.TSQUESTIONNUM).Equals.Column(tsqresults.Columns.TSQUESTIONNUM)
				.And.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Column(tsqresults.Columns.TSTESTNUM)
				.And.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value
			.Where.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Value
			.And.Column(tsqresults.Columns.TSQUESTIONNUM).Is.Null
			.EndQuery;

		private static IQuery _getEssayQuestionCount = Select.Columns(FunctionExtensions.SQLCountOf(tsquestions.Columns.TSQUESTIONNUM))
			.From<tsquestions>()
			.InnerJoin<tstestxquestions>().On.Column(tsquestions.Columns.TSQUESTIONNUM).Equals.Column(tstestxquestions.Columns.TSQUESTIONNUM)
			.Where.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Value
			.And.Column(tsquestions.Columns.TSQUESTIONTYPE).Equals.Value
			.EndQuery;

		/// <summary>
		/// The test filter is part of the join to tstestxquestions, so only answers to questions on
		/// that test come back.
		/// </summary>
		private static IQuery _getQuestionResultsForScoring = Select.Columns(tsanswers.Columns.TSQUESTIONNUM, tsanswers.Columns.SEQNUM)
			.From<tsanswers>()
			.InnerJoin<tstestxquestions>().On.Column(tsanswers.Columns.TSQUESTIONNUM).Equals.Column(tstestxquestions.Columns.TSQUESTIONNUM)
				.And.Column(tstestxquestions.Columns.TSTESTNUM).Equals.Value
			.Where.Column(tsanswers.Columns.TSANSWERTYPE).Equals.Value
			.OrderAscendingBy.Column(tsanswers.Columns.TSQUESTIONNUM)
			.EndQuery;

		private static IModifierQuery _updateQuestionResults = Update<tsqresults>
			.Set.Column(tsqresults.Columns.QUESTIONCORRECT).Equals.ConstantValue(1)
			.Where.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value
			.And.Column(tsqresults.Columns.TSTESTNUM).Equals.Value
			.And.Column(tsqresults.Columns.TSQUESTIONNUM).Equals.Value
			.And.Column(tsqresults.Columns.ANSWERORDER).Equals.Value
			.EndQuery;

		private static IModifierQuery _updatePartialTestScoreDKT = Update<tstestscores>
			.Set.Column(tstestscores.Columns.TESTDATETIME).Equals.Value
			.Column(tstestscores.Columns.FLAGS).Equals.Value
			.Column(tstestscores.Columns.RGDOCID).Equals.Value
			.Where.Column(tstestscores.Columns.TSTESTINSTANCENUM).Equals.Value
			.And.Column(tstestscores.Columns.TSTESTNUM).Equals.Value
			.And.Column(tstestscores.Columns.USERNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery _updateEssayResult = Update<tsqresults>
			.Set.Column(tsqresults.Columns.QUESTIONCORRECT).Equals.Value
			.Column(tsqresults.Columns.ESSAYSCORED).Equals.ConstantValue(1)
			.Where.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value
			.And.Column(tsqresults.Columns.TSTESTNUM).Equals.Value
			.And.Column(tsqresults.Columns.TSQUESTIONNUM).Equals.Value
			.EndQuery;
	}
}

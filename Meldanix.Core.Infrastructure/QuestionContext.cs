using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Database context for question dependent operations.
    /// </summary>
    public class QuestionContext : IQuestionContext
    {
        private static IQuery _getQuestion
            // SELECT *
            // FROM tsquestions
            // WHERE tsquestionnum = @p1
            = Select.From<tsquestions>()
                    .Where.Column(tsquestions.Columns.TSQUESTIONNUM).Equals.Value
          .EndQuery;

        private static IQuery _getAnswersForQuestion
            // SELECT *
            // FROM tsanswers
            // WHERE tsquestionnum = @p1
            = Select.From<tsanswers>()
                    .Where.Column(tsanswers.Columns.TSQUESTIONNUM).Equals.Value
          .EndQuery;

        /// <summary>
        /// The left join keeps questions without feedback; their feedback text comes back empty.
        /// </summary>
        private static IQuery _getQuestionFeedback
            //        SELECT tsquestions.*, tsquestionsfb.feedbacktext
            //          FROM tsquestions
            //      LEFT JOIN tsquestionsfb
            //            ON tsquestionsfb.tsquestionnum = tsquestions.tsquestionnum
            //         WHERE tsquestions.tsqcategorynum in
            //               (@p1)
            = Select.Columns(tsquestions.Columns.All, tsquestionsfb.Columns.FEEDBACKTEXT)
                .From<tsquestions>()
           .LeftOuterJoin<tsquestionsfb>()
               .On.Column(tsquestionsfb.Columns.TSQUESTIONNUM).Equals.Column(tsquestions.Columns.TSQUESTIONNUM)
           .Where.Column(tsquestions.Columns.TSQCATEGORYNUM).In.Values
          .EndQuery;

        /// <summary>
        /// Clears every answer for a question, typically before inserting a new set.
        /// </summary>
        private static IModifierQuery<tsanswers> _deleteAnswersOnQuestion
            // DELETE
            // FROM tsanswers
            // WHERE tsquestionnum = @p1
            = Delete<tsanswers>.Where
            .Column(tsanswers.Columns.TSQUESTIONNUM).Equals.Value
          .EndQuery;

        /// <summary>
        /// Returns tests that use the question and are locked; an empty result means none lock it.
        /// </summary>
        private static IQuery _getLockedTests
            // SELECT *
            // FROM tstests
            // INNER JOIN tstestxquestions
            //      ON tstestxquestions.tstestnum = tstests.tstestnum
            // WHERE tstestxquestions.tsquestionnum = @p1
            //       AND tstests.islocked = 1
            = Select.From<tstests>()
           .InnerJoin<tstestxquestions>()
               .On.Column(tstests.Columns.TSTESTNUM).Equals.Column(tstestxquestions.Columns.TSTESTNUM)
           .Where.Column(tstestxquestions.Columns.TSQUESTIONNUM).Equals.Value
                 .And.Column(tstests.Columns.ISLOCKED).Equals.ConstantValue(1)
          .EndQuery;

        /// <summary>
        /// Clears feedback for a question so InsertFeedback can add a fresh row.
        /// </summary>
        private static IModifierQuery<tsquestionsfb> _saveFeedbackDelete
            // DELETE
            // FROM tsquestionsfb
            // WHERE tsquestionnum = @p1
            = Delete<tsquestionsfb>.Where
            .Column(tsquestionsfb.Columns.TSQUESTIONNUM).Equals.Value
          .EndQuery;

        /// <summary>
        /// Shared with the creator; transactions started through it cover these calls.
        /// </summary>
        private DatabaseContext _context;

        internal QuestionContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Create a new QuestionContext with the specified data source name
        /// </summary>
        /// <param name="dataSourceName">The data source name to use to connect to the database</param>
        /// <returns>The database context</returns>
        public static IQuestionContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Create a new QuestionContext context using an existing database context.
        /// </summary>
        /// <param name="context">The existing database context.</param>
        /// <returns>The QuestionContext.</returns>
        public static IQuestionContext Create(DatabaseContext context)
        {
            return new QuestionContext(context);
        }

        /// <summary>
        /// Gets the question by specified ID.
        /// </summary>
        /// <param name="questionID">The question ID to search by.</param>
        /// <returns></returns>
        public tsquestions GetQuestionByID(long questionID)
        {
            return _context.Execute(_getQuestion, questionID)
                .Select(x => x.GetDataObject<tsquestions>())
                .FirstOrDefault();
        }

        /// <summary>
        /// Gets the locked tests that contain the specified question ID.
        /// </summary>
        /// <param name="questionID">The question ID to search by.</param>
        /// <returns></returns>
        public IEnumerable<tstests> IsLocked(long questionID)
        {
            // Despite the name this returns the locked tests; callers test for any rows.
            return _context.Execute(_getLockedTests, questionID)
                .Select(x => x.GetDataObject<tstests>());
        }

        /// <summary>
        /// Gets the question answers for the specified question ID.
        /// </summary>
        /// <param name="questionID">The question ID to search by.</param>
        /// <returns></returns>
        public IEnumerable<tsanswers> GetQuestionAnswers(long questionID)
        {
            return _context.Execute(_getAnswersForQuestion, questionID)
                .Select(x => x.GetDataObject<tsanswers>());
        }

        /// <summary>
        /// Gets the questions for question category.
        /// </summary>
        /// <param name="questionCategoryIDs">The collection of question category to filter questions by.</param>
        /// <returns></returns>
        public IEnumerable<AggregateDataObject> GetQuestionsForQuestionCategory(InClauseList questionCategoryIDs)
        {
            // The InClauseList fills the IN placeholder with every category number it holds.
            return _context.Execute(_getQuestionFeedback, questionCategoryIDs);
        }

        /// <summary>
        /// Inserts a question.
        /// </summary>
        /// <param name="question">The question.</param>
        public void InsertQuestion(tsquestions question)
        {
            // The insert result is discarded, so a failed insert is not reported here.
            _context.Insert(question);
        }

        /// <summary>
        /// Updates the question.
        /// </summary>
        /// <param name="question">The question.</param>
        /// <returns></returns>
        public long UpdateQuestion(tsquestions question)
        {
            // Built per call because the SET list comes from the passed object's values.
            IModifierQuery query = Meldanix.Data.Update<tsquestions>.Set.DataObject(question)
                .Where.Column(tsquestions.Columns.TSQUESTIONNUM).Equals.Value
               .EndQuery;

            // Returns rows affected; zero means no question had that number.
            return _context.Execute(query, question.tsquestionnum);
        }

        /// <summary>
        /// Inserts a question feedback.
        /// </summary>
        /// <param name="questionsfb">The feedback object.</param>
        /// <returns></returns>
        public bool InsertFeedback(tsquestionsfb questionsfb)
        {
            return _context.Insert(questionsfb);
        }

        /// <summary>
        /// Deletes the feedback, and returns rows affected.
        /// </summary>
        /// <param name="questionID">The question ID to delete by.</param>
        /// <returns></returns>
        public long DeleteFeedback(long questionID)
        {
            return _context.Execute(_saveFeedbackDelete, questionID);
        }

        /// <summary>
        /// Inserts the answers for question.
        /// </summary>
        /// <param name="answers">The answers.</param>
        public bool InsertAnswers(tsanswers answers)
        {
            return _context.Insert(answers);
        }

        /// <summary>
        /// Deletes all answers for the question.
        /// </summary>
        /// <param name="ID">The question identifier.</param>
        /// <returns></returns>
        public long DeleteAnswers(long ID)
        {
            return _context.Execute(_deleteAnswersOnQuestion, ID);
        }

        /// <summary>
        /// Starts a database transaction.
        /// </summary>
        /// <returns></returns>
        public DatabaseTransaction ObtainDatabaseTransaction()
        {
            // Lets callers group delete-then-insert steps so they commit or roll back together.
            return _context.BeginTransaction();
        }
    }
}

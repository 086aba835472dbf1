using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Interface for CRUD operations on the test system
    /// </summary>
    public interface IQuestionContext
    {
        /// <summary>
        /// Gets the question by ID.
        /// </summary>
        /// <param name="questionID">The question ID.</param>
        /// <returns>Question</returns>
        tsquestions GetQuestionByID(long questionID);

        /// <summary>
        /// Determines whether this question is in use in an actual test.
        /// </summary>
        /// <param name="questionID">The question ID.</param>
        /// <returns>IEnumerable of tstests using the question</returns>
        IEnumerable<tstests> IsLocked(long questionID);

        /// <summary>
        /// Inserts the feedback information into the database.
        /// </summary>
        /// <param name="questionsfb">Feedback.</param>
        /// <returns>True if the question feedback was added.</returns>
        bool InsertFeedback(tsquestionsfb questionsfb);

        /// <summary>
        /// Deletes the feedback information from the database.
        /// </summary>
        /// <param name="questionID">The question ID.</param>
        /// <returns>Number of rows deleted.</returns>
        long DeleteFeedback(long questionID);

        /// <summary>
        /// Deletes the answers from the database.
        /// </summary>
        /// <param name="ID">The question ID.</param>
        /// <returns>Number of rows deleted.</returns>
        long DeleteAnswers(long ID);

        /// <summary>
        /// Inserts the answer.
        /// </summary>
        /// <param name="answers">The answer.</param>
        /// <returns>True if the answer was added.</returns>
        bool InsertAnswers(tsanswers answers);

        /// <summary>
        /// Gets the question answers.
        /// </summary>
        /// <param name="questionID">The question ID.</param>
        /// <returns>IEnumerable of answers to question</returns>
        IEnumerable<tsanswers> GetQuestionAnswers(long questionID);

        /// <summary>
        /// Gets all the questions for multiple question categories.
        /// </summary>
        /// <param name="questionCategoryIDs">The question category IDs.</param>
        /// <returns>IEnumerable of questions that fall under the question categories</returns>
        IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetQuestionsForQuestionCategory(InClauseList questionCategoryIDs);

        /// <summary>
        /// Inserts a question.
        /// </summary>
        /// <param name="question">Question to insert.</param>
        void InsertQuestion(tsquestions question);

        /// <summary>
        /// Updates the question.
        /// </summary>
        /// <param name="question">Question to update.</param>
        /// <returns>Number of rows updated.</returns>
        long UpdateQuestion(tsquestions question);

        /// <summary>
        /// Obtains the database transaction.
        /// </summary>
        /// <returns>Database transaction</returns>
        DatabaseTransaction ObtainDatabaseTransaction();
    }
}

/*
 * Declares reading a question and its answers by ID, attaching an answer list to a question,
 * listing questions across several categories, and saving.
 */
using System.Collections.Generic;

namespace Meldanix.Core.TestsAndSurveys
{
    public interface IQuestionDataAccess
    {
        Question GetQuestionByID(long questionID);

        void SetAnswersOnQuestion(Question question, AnswerList answers);

        AnswerList GetQuestionAnswers(long questionID);

        QuestionList GetQuestionsForQuestionCategory(IEnumerable<long> questionCategoryIDs);

        void Save(Question question);
    }
}

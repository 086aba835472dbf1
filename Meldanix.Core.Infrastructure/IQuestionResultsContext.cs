/*
 * Declares two reads: question results for an instance and test ID, and tsanswers for questions
 * passed as an InClauseList.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IQuestionResultsContext
    {
        IEnumerable<AggregateDataObject> GetQuestionResultsForTest(long instanceID, long testID);

        IEnumerable<tsanswers> GetAnswersForQuestion(InClauseList multiSelectQuestions, long multiSelect);
    }
}

/*
 * Declares fetching question results for one instance of a test.
 */
namespace Meldanix.Core.TestsAndSurveys
{
    public interface IQuestionResultsDataAccess
    {
        QuestionResultList GetQuestionResults(long instanceID, long testID);
    }
}

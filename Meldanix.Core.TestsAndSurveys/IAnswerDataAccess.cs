/*
 * Declares a single operation: saving an Answer, which returns an Answer.
 */
namespace Meldanix.Core.TestsAndSurveys
{
    public interface IAnswerDataAccess
    {
        Answer Save(Answer answer);
    }
}

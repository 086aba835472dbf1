/*
 * Creates an IQuestionDataAccess for the given data source name.
 */
namespace Meldanix.Core.TestsAndSurveys
{
    public interface IQuestionDataAccessFactory
    {
        IQuestionDataAccess Create(string dataSource);
    }
}

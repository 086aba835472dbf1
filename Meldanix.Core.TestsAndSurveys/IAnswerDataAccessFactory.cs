/*
 * Creates an IAnswerDataAccess for the given data source name.
 */
namespace Meldanix.Core.TestsAndSurveys
{
    public interface IAnswerDataAccessFactory
    {
        IAnswerDataAccess Create(string dataSource);
    }
}

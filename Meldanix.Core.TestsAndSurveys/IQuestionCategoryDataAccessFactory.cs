/*
 * Creates an IQuestionCategoryDataAccess for the given data source name.
 */
namespace Meldanix.Core.TestsAndSurveys
{
    public interface IQuestionCategoryDataAccessFactory
    {
        IQuestionCategoryDataAccess Create(string dataSource);
    }
}

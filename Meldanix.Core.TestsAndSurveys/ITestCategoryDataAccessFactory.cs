/*
 * Creates an ITestCategoryDataAccess for the given data source name.
 */
namespace Meldanix.Core.TestsAndSurveys
{
    public interface ITestCategoryDataAccessFactory
    {
        ITestCategoryDataAccess Create(string dataSourceName);
    }
}

/*
 * Default factory that builds a TestCategoryDataAccess bound to the given data source name on each
 * call.
 */
namespace Meldanix.Core.TestsAndSurveys
{
    internal class TestCategoryDataAccessFactory : ITestCategoryDataAccessFactory
    {
        public ITestCategoryDataAccess Create(string dataSourceName)
        {
            return new TestCategoryDataAccess(dataSourceName);
        }
    }
}

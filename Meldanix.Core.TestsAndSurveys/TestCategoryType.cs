/*
 * Lists the states a test category can be in.
 */
namespace Meldanix.Core.TestsAndSurveys
{
    public enum TestCategoryType
    {
        Enabled,
        Disabled,
        New
    }
}

/*
 * Lists the statuses a test can show, from no test to retake.
 */
namespace Meldanix.Core.TestsAndSurveys
{
    public enum TestStatusIcon
    {
        NoTest,
        TestAssigned,
        TestInProgress,
        AwaitingScoring,
        TestPassed,
        TestFailed,
        CanRetake
    }
}

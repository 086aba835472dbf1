/*
 * Test progress flags; TestNotStarted and None are both zero, so HasFlag on either is always true.
 */
using System;

namespace Meldanix.Core.TestsAndSurveys
{
    [Flags]
    public enum TestScoreFlags
    {
        TestNotStarted = 0x0,
        TestCompleted = 0x1,
        TestStarted = 0x2,
        TestPartiallyScored = 0x4,
        Completed = 8,
        None = 0,
        Partial = 16,
        Started = 32,
        StartedPartial = 64,
    }
}

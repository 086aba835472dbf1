/*
 * Holds a minimum-to-pass threshold and a count, set only by the constructor; the parameterless
 * constructor leaves both zero.
 */
using System;

namespace Meldanix.Core.Infrastructure
{
    public class TsTestCount
    {
        public Int64 MinimumToPass { get; }
        public Int64 Count { get; }

        public TsTestCount(Int64 minimumtopass, Int64 count)
        {
            MinimumToPass = minimumtopass;
            Count = count;
        }

        public TsTestCount()
        {

        }
    }
}

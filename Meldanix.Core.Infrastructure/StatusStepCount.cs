/*
 * Holds a status step, scan process and sub-status together with a count, all set once by the
 * constructor and read through get-only properties.
 */
namespace Meldanix.Core.Infrastructure
{
    public class StatusStepCount
    {
        /// <summary>
        /// No argument is checked, so every value is stored exactly as passed.
        /// </summary>
        public StatusStepCount(
            FenteLor.statusstep statusstep,
            FenteLor.scanprocessxsq scanprocess,
            long substatus,
            long count)
        {
            StatStep = statusstep;
            ScanProcess = scanprocess;
            SubStatus = substatus;
            Count = count;
        }

        public FenteLor.statusstep StatStep { get; }

        public FenteLor.scanprocessxsq ScanProcess { get; }

        public long SubStatus { get; }

        public long Count { get; }
    }
}

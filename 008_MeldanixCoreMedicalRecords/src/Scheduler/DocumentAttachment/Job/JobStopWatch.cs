using System.Diagnostics;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Start replaces the stopwatch with a fresh one, so each Start counts again from zero.
    /// </summary>
    internal sealed class JobStopWatch : IStopWatch
    {
        private Stopwatch _stopwatch = new Stopwatch();

        public void Start()
        {
            _stopwatch = Stopwatch.StartNew();
        }

        public void Stop()
        {
            _stopwatch.Stop();
        }

        public long ElapsedMilliseconds => _stopwatch.ElapsedMilliseconds;
    }
}

/*
 * Times a job run in milliseconds by wrapping a System.Diagnostics.Stopwatch behind IStopWatch,
 * which the job actions then pass on as their timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Diagnostics;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Start replaces the stopwatch with a fresh one, so each Start counts again from zero.
    /// </summary>
    internal sealed class JobStopWatch : IStopWatch
    {
        /// <summary>
        /// Starts out stopped, so ElapsedMilliseconds reads 0 before the first Start.
        /// </summary>
        private Stopwatch _stopwatch = new Stopwatch();

        public void Start()
        {
            _stopwatch = Stopwatch.StartNew();
        }

        public void Stop()
        {
            // After Stop the value stays fixed until the next Start.
            _stopwatch.Stop();
        }

        public long ElapsedMilliseconds => _stopwatch.ElapsedMilliseconds;
    }
}

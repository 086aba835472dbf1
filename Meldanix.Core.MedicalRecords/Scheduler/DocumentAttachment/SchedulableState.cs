/*
 * A job's creation properties receive this as their state. It exposes the cancel flag, stopwatch
 * and progress sink read-only, so every step of one run sees the same three objects.
 */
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
using System;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    /// Holds the cancel flag, stopwatch and progress sink for one scheduled run. All three are
    /// required and never change after construction.
    /// </summary>
    internal sealed class SchedulableState : ISchedulableState
    {
        public SchedulableState( ICancelStatus taskStatus, IStopWatch stopWatch, IUpdateProgress progress )
        {
            // The checks run in parameter order, so when several arguments are null the exception
            // names taskStatus.
            Guard.VerifyArgumentNotNull( taskStatus, nameof( taskStatus ) );
            Guard.VerifyArgumentNotNull( stopWatch, nameof( stopWatch ) );
            Guard.VerifyArgumentNotNull( progress, nameof( progress ) );

            TaskStatus = taskStatus;
            StopWatch = stopWatch;
            Progress = progress;
        }

        /// <summary>
        /// These properties have no setters, so the objects cannot be swapped during a run. Only
        /// their own internal state can change.
        /// </summary>
        public ICancelStatus TaskStatus { get; }
        public IStopWatch StopWatch { get; }
        public IUpdateProgress Progress { get; }
    }
}

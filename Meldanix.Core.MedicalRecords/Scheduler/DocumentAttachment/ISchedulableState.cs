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
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    ///     Provides a single container for all the different processing related objects which need to be passed around
    ///     rather than look them up from the database.
    ///     Current state objects include
    ///     A cancel task
    ///     A progress updater
    ///     And a stop watch which times processing per object and per job.
    /// </summary>
    internal interface ISchedulableState
    {
        /// <summary>
        /// Cancel status, checked between documents.
        /// </summary>
        ICancelStatus TaskStatus { get; }

        /// <summary>
        /// Times processing per object and per job.
        /// </summary>
        IStopWatch StopWatch { get; }

        /// <summary>
        /// Reports progress to the task.
        /// </summary>
        IUpdateProgress Progress { get; }
    }
}

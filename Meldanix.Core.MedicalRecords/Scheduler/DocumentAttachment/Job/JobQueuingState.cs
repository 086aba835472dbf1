/*
 * JobQueuer.QueueJobs returns a new state on each call and sets its properties with object
 * initializers. IsFinished and IsQueueFull are derived from CurrentState, and CurrentMinDocumentID
 * holds the point to resume from.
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
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// A new state defaults to CanContinueQueuing with a minimum document ID of 0.
    /// </summary>
    internal sealed class JobQueuingState : IJobQueuingState
    {

        public JobQueuingState()
        {
            CurrentState = QueueState.CanContinueQueuing;
        }

        /// <summary>
        /// This stays at 0 for a Finished result, since QueueJobs sets it only for the other two
        /// states.
        /// </summary>
        public long CurrentMinDocumentID { get; set; }

        public QueueState CurrentState { get; set; }

        public bool IsFinished => CurrentState == QueueState.Finished;

        public bool IsQueueFull => CurrentState == QueueState.QueueFull;
    }
}

/*
 * Single-method contract that turns a job's status container into attachment tasks and queues
 * them, given a timer read only through ITimer.ElapsedMilliseconds.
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
    internal interface IProcessJobCore
    {
        void CreateAndQueueAttachmentTasks(IJobStatusContainer processingStatus, ITimer jobTimer);
    }
}

/*
 * Result of one queuing pass: the current minimum document ID, plus two flags, finished and queue
 * full, that tell the caller whether and why queuing stopped.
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
    internal interface IJobQueuingState
    {
        long CurrentMinDocumentID { get; }
        bool IsFinished { get; }
        bool IsQueueFull { get; }
    }
}

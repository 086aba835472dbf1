/*
 * Names the outcomes of a queuing step: continue, queue full or finished, with Unknown first so
 * that it is the default value of an unset field.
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
    internal enum QueueState
    {
        Unknown,
        CanContinueQueuing,
        QueueFull,
        Finished
    }
}

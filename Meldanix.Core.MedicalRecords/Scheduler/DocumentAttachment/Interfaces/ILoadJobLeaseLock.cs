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
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Interfaces
{
    /// <summary>
    ///     An interface containing information relevant to the load of a specific job.  It contains 
    ///     a reference to the lease lock for the current running task/job
    /// </summary>
    /// <remarks>
    ///     Originally this class was held with the document attach task, but in order to provide better encapsulation and
    ///     reusability, we have moved it here.
    /// </remarks>
    internal interface ILoadJobLeaseLock : IDisposable
    {
        /// <summary>
        ///     Each queue has a lock on the database to ensure that only one set of workers can be working on the queue at any
        ///     one time
        /// </summary>
        ILeaseLock LeaseLock { get; }

        /// <summary>
        ///     Retrieves a current queue info from the loaded queue
        /// </summary>
        IDocumentAttachmentJob CurrentJob { get; }

    }
}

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
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    ///     A job container for a batch style document attachment job/process tasks.
    /// </summary>
    /// <remarks>
    ///     This class is the same as the ILoadJobComponents class
    ///     with an additional property indicating which batch is being worked
    ///     with.
    /// </remarks>
    internal interface IBatchLoadJobComponents : ILoadJobComponents
    {
        
        /// <summary>
        /// The current batch to which the components correspond
        /// </summary>
        IParsedQueue Batch { get; }

        /// <summary>
        /// The load and process job pair that owns this batch; its BatchID should match the batch's
        /// ID.
        /// </summary>
        IBatchJobPair BatchJobPair { get; }
    }
}

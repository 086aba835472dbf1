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
    ///     A bucket for all of the discrete objects which are required by the variable part of the document attachment
    ///     operations.
    /// </summary>
    /// <remarks>
    ///     This ojbect is biased for the Batch attachment job, which has slightly longer running components associated with
    ///     it,
    ///     so while not shared with the direct attachment,  may theoretically be shared by a replacement
    /// </remarks>
    internal interface IBatchJobProperties
    {
        /// <summary>
        ///     The ability to ascertain whether or not the related batch attachment job(s) were supposed to have
        ///     been cancelled
        /// </summary>
        ICancelStatus CancelStatus { get; }

        /// <summary>
        ///     An object which is able to update a given attachment jobs status appropriately
        /// </summary>
        IJobStatusContainerProvider StatusContainerProvider { get; }

        /// <summary>
        ///     The container which allows us to load the batch job load &amp; processing jobs.
        /// </summary>
        ILoadJobComponentsProvider ComponentLoader { get; }

    }
}

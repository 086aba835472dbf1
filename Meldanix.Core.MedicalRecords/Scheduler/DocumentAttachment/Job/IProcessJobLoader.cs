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
    #region Using Directives

    using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;

    #endregion

    /// <summary>
    /// Service for loading a job from the database. Used when a job is in <see cref="DocumentAttachmentJobStatus.Loading"/> state.
    /// </summary>
    internal interface IProcessJobLoader
    {
        /// <summary>
        /// Loads a job given the <see cref="IJobStatusContainer"/> with default values set depending on the job.
        /// </summary>
        /// <param name="loadJob">The <see cref="IDocumentAttachmentJob"/> which has been loaded from the database.</param>
        /// <returns>The <see cref="IJobStatusContainer">job container</see> with the loaded job data set.</returns>
        IJobStatusContainer FromLoadJob(IDocumentAttachmentJob loadJob);
    }
}

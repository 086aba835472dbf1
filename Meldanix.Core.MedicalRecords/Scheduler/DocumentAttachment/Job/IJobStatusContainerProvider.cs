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
    /// Interface for generating an instance of a processing status i.e. this is a provider for an instance of a processing status.
    /// </summary>
    internal interface IJobStatusContainerProvider : IProcessJobLoader
    {
        /// <summary>
        /// Creates a processing status returning an instance of that processing status without setting it into the system.
        /// </summary>
        /// <param name="job">The job from which to create a processing status.</param>
        /// <returns>A non-initialized instance of a <see cref="IJobStatusContainer"/>.</returns>
        IJobStatusContainer CreateProcessingStatus(IDocumentAttachmentJob job);
    }
}

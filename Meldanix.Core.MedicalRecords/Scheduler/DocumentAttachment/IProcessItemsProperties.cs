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
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    ///     A petite object to promote encapsulation wrt all of the behaviors/execution engines prseent in a processing job.
    /// </summary>
    /// <remarks>
    ///     This class existed prior to the existence of the Interfaces folder
    /// </remarks>
    internal interface IProcessItemsProperties
    {
        /// <summary>
        /// Attachment mode that overrides the job's own setting.
        /// </summary>
        DocumentAttachmentJobAttachmentMode JobAttachmentModeOverride { get; }
        /// <summary>
        /// Engine that runs the processing of items.
        /// </summary>
        IProcessJobCore ProcessJobCore { get; }

        /// <summary>
        /// Creates a status container that tracks the given job's progress during processing.
        /// </summary>
        IJobStatusContainer CreateProcessingStatus(Meldanix.Common.Core.MedicalRecords.DocumentAttachment.IDocumentAttachmentJob job);
    }
}

/*
 * Holds processing settings: an attachment mode override, the processing job core, and a private
 * provider that builds a status container for a processing job.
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
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    internal sealed class ProcessItemsProperties : IProcessItemsProperties
    {
        /// <summary>
        /// The mode is an enum and is not checked; only the two references are verified as
        /// non-null.
        /// </summary>
        public ProcessItemsProperties(
            DocumentAttachmentJobAttachmentMode jobAttachmentModeOverride,
            IJobStatusContainerProvider processJobProvider,
            IProcessJobCore jobAttachment)
        {
            Guard.VerifyArgumentNotNull( processJobProvider, nameof( processJobProvider ) );
            Guard.VerifyArgumentNotNull( jobAttachment, nameof( jobAttachment ) );

            JobAttachmentModeOverride = jobAttachmentModeOverride;
            ProcessJobProvider = processJobProvider;
            ProcessJobCore = jobAttachment;
        }

        /// <summary>
        /// Private, so callers reach it only through CreateProcessingStatus, which checks the job
        /// for null first.
        /// </summary>
        private IJobStatusContainerProvider ProcessJobProvider { get; }

        public DocumentAttachmentJobAttachmentMode JobAttachmentModeOverride { get; }

        public IProcessJobCore ProcessJobCore { get; }


        public IJobStatusContainer CreateProcessingStatus( IDocumentAttachmentJob job )
        {
            Guard.VerifyArgumentNotNull( job, nameof( job ) );
            return ProcessJobProvider.CreateProcessingStatus( job );
        }
    }
}

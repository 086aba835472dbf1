/*
 * Pairs one document with the queued job it came from, and attaches it through the inherited
 * Process using three of that job's settings.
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
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Core.MedicalRecords.MedicalDocumentAttachment;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;
using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    /// Adds nothing to processing; Process comes unchanged from the base class, so only the Job
    /// reference sets this type apart.
    /// </summary>
    internal sealed class BulkDocumentAttachmentJobTask : BulkDocumentAttachmentTask
    {
        /// <summary>
        /// Keeps the source job reachable, since the base class stores only the attachment mode and
        /// two flags taken from it.
        /// </summary>
        public IDocumentAttachmentJob Job { get; }

        /// <summary>
        /// Attachment mode, inactive-identifier retry and keyset expansion are all taken from the
        /// job, so each document follows its job's settings.
        /// </summary>
        internal BulkDocumentAttachmentJobTask(Document document, IDocumentAttachmentJob job, IPatientRecordProvider cache)
            : base(document, job.AttachmentMode, cache, job.UseInactiveIdentifiers, job.PerformAFKSExpansion)
        {
            Job = job;
        }
    }
}

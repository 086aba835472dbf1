/*
 * Factory for item inserters, one per attachment kind: batch, document type and orphan document.
 * Only the batch inserter needs input, a parsed queue; the other two are created without
 * arguments.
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
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.JobItemInsert
{
    internal interface IJobItemInserterProvider
    {
        IJobItemInserter CreateBatchAttachmentInserter(IParsedQueue parsedQueue);
        IJobItemInserter CreateDocumentTypeAttachmentInserter();
        IJobItemInserter CreateOrphanDocumentAttachmentInserter();
    }
}

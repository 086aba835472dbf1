/*
 * Hands out IDocumentIDLoader instances for three sources of document IDs: a parsed-queue batch, a
 * document attachment job and orphaned documents. Each loader's only member yields an
 * IDocumentIDRange, and its MinID and MaxID bound the documents that attachment works on.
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
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad
{
    /// <summary>
    ///     A provider for the IDocumentIDLoader interface
    /// </summary>
    internal interface IDocumentIDLoaderProvider
    {

        IDocumentIDLoader GetFromBatchIDLoader(IParsedQueue parsedQueue);

        /// <summary>
        /// The job parameter is the common-layer IDocumentAttachmentJob, written with its full
        /// namespace.
        /// </summary>
        IDocumentIDLoader GetFromDocumentTypeIDLoader(Meldanix.Common.Core.MedicalRecords.DocumentAttachment.IDocumentAttachmentJob documentAttachment);

        /// <summary>
        /// This method takes no argument, so the orphan range depends on no job or batch input.
        /// </summary>
        IDocumentIDLoader GetFromOrphanDocsLoader();
    }
}

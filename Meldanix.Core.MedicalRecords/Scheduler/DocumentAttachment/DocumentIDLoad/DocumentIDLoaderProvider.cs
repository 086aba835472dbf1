/*
 * Builds the document ID loader for each attachment source: a parsed batch, a job's document type,
 * or orphaned documents. Every loader it returns is new and gets the same data access root that
 * was handed to this provider.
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
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad
{
    internal sealed class DocumentIDLoaderProvider : IDocumentIDLoaderProvider
    {
        private readonly IAttachmentDataAccessRoot _dataAccess;

        public DocumentIDLoaderProvider(IAttachmentDataAccessRoot dataAccess)
        {
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            _dataAccess = dataAccess;
        }

        public IDocumentIDLoader GetFromBatchIDLoader(IParsedQueue parsedQueue)
        {
            // The batch path rejects a null queue here, and the loader's constructor checks it
            // again.
            Guard.VerifyArgumentNotNull(parsedQueue, nameof(parsedQueue));
            return new FromBatchIDLoader(_dataAccess, parsedQueue);
        }
        
        public IDocumentIDLoader GetFromDocumentTypeIDLoader(IDocumentAttachmentJob documentAttachment)
        {
            // No check here; FromDocumentTypeIDLoader's constructor rejects a null job itself.
            return new FromDocumentTypeIDLoader(_dataAccess, documentAttachment);
        }
        
        /// <summary>
        /// Needs no input beyond the data access root.
        /// </summary>
        public IDocumentIDLoader GetFromOrphanDocsLoader()
        {
            return new FromOrphanDocsLoader(_dataAccess);
        }
    }
}

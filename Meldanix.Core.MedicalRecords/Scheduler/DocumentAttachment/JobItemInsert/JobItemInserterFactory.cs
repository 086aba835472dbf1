/*
 * Builds the job item inserter for each attachment source: a parsed batch, a document type, or
 * orphaned documents. Each inserter gets the data access root and process job loader given to this
 * factory. Every call returns a new instance, so each inserter keeps its own cached processing job
 * from JobItemInserterBase.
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
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.JobItemInsert
{
    internal sealed class JobItemInserterFactory : IJobItemInserterProvider
    {
        private readonly IAttachmentDataAccessRoot _dataAccess;
        private readonly IProcessJobLoader _processJobLoader;

        public JobItemInserterFactory(IAttachmentDataAccessRoot dataAccess, IProcessJobLoader processJobLoader)
        {
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            // Both dependencies are checked here, and the inserter constructors check them again.
            Guard.VerifyArgumentNotNull(processJobLoader, nameof(processJobLoader));

            _processJobLoader = processJobLoader;
            _dataAccess = dataAccess;
        }

        public IJobItemInserter CreateBatchAttachmentInserter(IParsedQueue parsedQueue)
        {
            // Only the batch inserter is tied to a queue when it is created. The other two
            // inserters receive their job at insert time.
            return new FromBatchJobItemInserter(_dataAccess, _processJobLoader, parsedQueue);
        }
        
        public IJobItemInserter CreateDocumentTypeAttachmentInserter()
        {
            // A fresh inserter is needed to resolve a different processing job, because an
            // existing one keeps the first job it resolved.
            return new FromDocumentTypeIDJobItemInserter(_dataAccess, _processJobLoader);
        }
        
        public IJobItemInserter CreateOrphanDocumentAttachmentInserter()
        {
            return new FromOrphanDocsJobItemInserter(_dataAccess, _processJobLoader);
        }
    }
}

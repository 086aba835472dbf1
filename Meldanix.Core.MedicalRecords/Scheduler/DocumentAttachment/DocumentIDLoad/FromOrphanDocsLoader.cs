/*
 * Works out the span of document numbers for the orphaned documents, as the data access methods
 * name them. It asks the job item data access for the smallest and largest such number and returns
 * them as a range whose lower bound is one below the smallest.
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
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad
{
    internal sealed class FromOrphanDocsLoader : DocumentIDLoaderBase
    {
        private readonly IAttachmentDataAccessRoot _dataAccess;

        /// <summary>
        /// The constructor only stores the root, so no query runs until GetDocumentIDRange is
        /// called.
        /// </summary>
        public FromOrphanDocsLoader(IAttachmentDataAccessRoot dataAccess)
        {
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            _dataAccess = dataAccess;
        }

        public override IDocumentIDRange GetDocumentIDRange()
        {
            // Subtracting one keeps the smallest unlinked document above MinID; for example, 42
            // gives 41.
            long minID = _dataAccess.AttachmentJobItemDataAccess.GetMinDocumentIDForOrphanedDocuments() - 1;
            // This is a second call, made separately from the minimum query, so the two bounds
            // come from two distinct queries.
            long maxID = _dataAccess.AttachmentJobItemDataAccess.GetMaxDocumentIDForOrphanedDocuments();
            return CreateIDRange(minID, maxID);
        }
    }
}

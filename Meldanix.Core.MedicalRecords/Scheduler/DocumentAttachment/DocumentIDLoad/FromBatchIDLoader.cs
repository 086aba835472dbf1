/*
 * Finds the span of document IDs in one parsed batch. It runs two separate queries for the
 * smallest and largest document ID of the queue's BatchID, then builds the range through the base
 * class.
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
    internal sealed class FromBatchIDLoader : DocumentIDLoaderBase
    {
        private readonly IAttachmentDataAccessRoot _dataAccess;
        private readonly IParsedQueue _parsedQueue;

        public FromBatchIDLoader(IAttachmentDataAccessRoot dataAccess, IParsedQueue parsedQueue)
        {
            Guard.VerifyArgumentNotNull(parsedQueue, nameof(parsedQueue));
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));

            _dataAccess = dataAccess;
            _parsedQueue = parsedQueue;
        }
        
        public override IDocumentIDRange GetDocumentIDRange()
        {
            // The lower bound is one below the smallest ID. If the batch holds IDs 100 through
            // 250, the range passed on is 99 to 250.
            long minID = _dataAccess.AttachmentJobItemDataAccess.GetMinDocumentIDForBatch(_parsedQueue.BatchID) - 1;
            long maxID = _dataAccess.AttachmentJobItemDataAccess.GetMaxDocumentIDForBatch(_parsedQueue.BatchID);
            // The minimum and maximum come from two separate queries, so rows added between them
            // can make the two bounds inconsistent.
            return CreateIDRange(minID, maxID);
        }
    }
}

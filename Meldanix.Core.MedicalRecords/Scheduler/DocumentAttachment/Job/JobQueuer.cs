/*
 * Throttles attachment task creation. It asks the task creator for another round of documents only
 * while fewer than 200 entries sit in the creator's status collection. The result reports whether
 * queuing finished, can continue from a new minimum document ID, or must wait because the queue is
 * full.
 */
using System;
using System.Collections.Generic;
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
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    internal sealed class JobQueuer : IJobQueuer
    {
        private readonly IAttachmentTaskCreator _attachmentTaskCreator;

        public JobQueuer( IAttachmentTaskCreator attachmentTaskCreator )
        {
            Guard.VerifyArgumentNotNull( attachmentTaskCreator, nameof( attachmentTaskCreator ) );
            _attachmentTaskCreator = attachmentTaskCreator;
        }

        public long TotalProcessed => _attachmentTaskCreator.TotalFinsihedProcessing;

        /// <summary>
        /// True while the task creator's status collection holds any entry.
        /// </summary>
        public bool IsCurrentlyProcessing => _attachmentTaskCreator.Status.Count != 0;

        /// <summary>
        /// Example: with 150 entries and a load that returns IDs, the result is CanContinueQueuing
        /// with the creator's next minimum ID. With 200 or more entries nothing is loaded, and
        /// minDocID is returned unchanged with QueueFull so the caller can retry from the same
        /// point. A load that returns no IDs gives Finished.
        /// </summary>
        public IJobQueuingState QueueJobs( IDocumentAttachmentJob documentAttachment, long minDocID )
        {

            if( _attachmentTaskCreator.Status.Count < 200 )
            {
                var documentIDs = _attachmentTaskCreator.LoadAndProcessDocuments( documentAttachment, minDocID );
                if( documentIDs.LoadedDocumentIDs.Count() == 0 )
                {
                    return new JobQueuingState { CurrentState = QueueState.Finished };
                }

                return new JobQueuingState { CurrentMinDocumentID = documentIDs.NextMinimumDocumentID, CurrentState = QueueState.CanContinueQueuing };
            }
            return new JobQueuingState { CurrentMinDocumentID = minDocID, CurrentState = QueueState.QueueFull };
        }

    }
}

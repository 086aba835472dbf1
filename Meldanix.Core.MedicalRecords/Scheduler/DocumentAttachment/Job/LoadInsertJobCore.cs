/*
 * Splits a job's document ID range into blocks of BLOCK_SIZE IDs and has the job container insert
 * items for each block in turn, saving execution progress after every block. It stops when a block
 * reaches the maximum ID, or when the scheduler or the stored job reports cancellation.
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
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    internal sealed class LoadInsertJobCore : ILoadInsertJobCore
    {
        private const long BLOCK_SIZE = 100000;

        private readonly ICancelStatus _cancelStatus;
        
        public LoadInsertJobCore(
            ICancelStatus cancelStatus)
        {
            Guard.VerifyArgumentNotNull(cancelStatus, nameof(cancelStatus));
            _cancelStatus = cancelStatus;
        }

        public void LoadAndInsertJobItems(
            ILoadJobComponents loadJobComponents,
            ITimer jobTimer)
        {
            long min_document_id_to_process = 0;

            IDocumentIDRange documentIDs = loadJobComponents.DocumentIDLoader.GetDocumentIDRange();

            IJobContainer jobContainer = loadJobComponents.JobContainer;

            long current_min_doc_id = documentIDs.MinID;
            long max_doc_id = documentIDs.MaxID;

            // Cancellation is checked before each block, so a cancelled run stops between blocks
            // and never partway through one.
            while (_cancelStatus.WasCancelled == false && jobContainer.IsJobCancelled() == false)
            {
                // min_document_id_to_process holds the end of the current block. With MinID 0 and
                // MaxID 250,000 the blocks are 0–100,000, 100,000–200,000 and 200,000–300,000, and
                // the loop breaks after the third because 300,000 >= 250,000. Neighbouring blocks
                // share a boundary value. If MinID is above MaxID, one block is still inserted
                // before the break.
                min_document_id_to_process = current_min_doc_id + BLOCK_SIZE;

                jobContainer.InsertJobItems(new DocumentIDRange(current_min_doc_id, min_document_id_to_process));
                jobContainer.UpdateExecutionProgress(jobTimer.ElapsedMilliseconds);

                if (min_document_id_to_process >= max_doc_id)
                {
                    break;
                }
                current_min_doc_id += BLOCK_SIZE;
            }
        }
    }
}

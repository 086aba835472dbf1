/*
 * Runs a load job from start to end through the job container. It reports the document type,
 * prepares the job's status, inserts its items block by block through ILoadInsertJobCore, and
 * marks the job complete. One stopwatch supplies the elapsed time saved after each block and at
 * completion.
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
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    internal sealed class LoadItemsJobAction
    {
        private readonly ILoadInsertJobCore _loadJobCore;
        private readonly ILoadJobComponents _loadJobProperties;
        private readonly IUpdateProgress _progress;
        private readonly ICancelStatus _cancelStatus;
        
        public LoadItemsJobAction(IUpdateProgress progress, ICancelStatus cancelStatus,
            ILoadInsertJobCore loadJobCore, ILoadJobComponents loadJobProperties)
        {
            Guard.VerifyArgumentNotNull(progress, nameof(progress));
            Guard.VerifyArgumentNotNull(cancelStatus, nameof(cancelStatus));
            Guard.VerifyArgumentNotNull(loadJobCore, nameof(loadJobCore));
            Guard.VerifyArgumentNotNull(loadJobProperties, nameof(loadJobProperties));

            _cancelStatus = cancelStatus;
            _loadJobCore = loadJobCore;
            _progress = progress;
            _loadJobProperties = loadJobProperties;
        }

        public void LoadDocuments(IStopWatch stopWatch)
        {
            stopWatch.Start();

            IJobContainer jobContainer = _loadJobProperties.JobContainer;
            _progress.UpdateCurrentDocumentType(jobContainer.CurrentJob.DocumentTypeID);

            // A job that is not yet InProgress has its scheduled items deleted before it is marked
            // in progress, so insertion starts from no scheduled items. A job already InProgress
            // keeps its items and only goes through SetAndSaveStartTime.
            if (jobContainer.CurrentJob.Status != DocumentAttachmentJobStatus.InProgress)
            {
                jobContainer.DeleteScheduledItemsForJob();
                jobContainer.SetJobInProgressAndSave();
            }
            else
            {
                jobContainer.SetAndSaveStartTime();
            }

            _loadJobCore.LoadAndInsertJobItems(_loadJobProperties, stopWatch);

            // Completion is saved only when neither the scheduler nor the stored job was
            // cancelled; a cancelled job is not marked complete and gets no final elapsed time
            // here.
            if (_cancelStatus.WasCancelled == false && jobContainer.IsJobCancelled() == false)
            {
                jobContainer.SetJobCompletedAndSave(stopWatch.ElapsedMilliseconds);
            }
            stopWatch.Stop();
        }
    }
}

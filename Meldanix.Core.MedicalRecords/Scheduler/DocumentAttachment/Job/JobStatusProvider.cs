/*
 * Records a document attachment job's status, start and end times and elapsed time, and saves each
 * change through IAttachmentDataAccessRoot.AttachmentJobDataAccess. Each public method builds a
 * new DocumentAttachmentModel from the given job, changes that model and returns it, so callers
 * must carry on with the returned model rather than the one they passed in. All elapsed-time
 * updates go through getUpdatedElapsedTime. It marks a job as overflowed when its elapsed time is
 * negative or too large for a store without 64-bit numbers, and from then on leaves that time
 * alone.
 */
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
using System;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    internal class JobStatusProvider : IJobStatusProvider
    {
        protected IAttachmentDataAccessRoot DataAccess { get; }

        public JobStatusProvider(IAttachmentDataAccessRoot dataAccessRoot)
        {
            Guard.VerifyArgumentNotNull(dataAccessRoot, nameof(dataAccessRoot));
            DataAccess = dataAccessRoot;
        }

        /// <summary>
        /// Reads the cancel flag from storage by job ID on each call, not from the job model that
        /// was passed in.
        /// </summary>
        public bool IsJobCancelled(IDocumentAttachmentJob job)
        {
            return DataAccess.AttachmentJobDataAccess.IsJobCancelled(job.ID);
        }

        /// <summary>
        /// Unlike UpdateElapsedTime, this writes whatever getUpdatedElapsedTime returns without
        /// checking MustSaveAll, so a job already flagged as overflowed is still written.
        /// </summary>
        public IDocumentAttachmentJob UpdateExecutionProgress(IDocumentAttachmentJob job, long additionalTime)
        {
            ElapsedTimeSave requiredDataForUpdatingJobElapsedTime = getUpdatedElapsedTime(job, additionalTime);
            DataAccess.AttachmentJobDataAccess.UpdateExecutionProgress(requiredDataForUpdatingJobElapsedTime.UpdatedModel);
            return requiredDataForUpdatingJobElapsedTime.UpdatedModel;
        }

        /// <summary>
        /// The write is skipped only when the job was already flagged as overflowed before this
        /// call; a newly found overflow or a normal update sets MustSaveAll and is saved.
        /// </summary>
        public IDocumentAttachmentJob UpdateElapsedTime(IDocumentAttachmentJob job, long additionalTime)
        {
            ElapsedTimeSave updatedModel = getUpdatedElapsedTime(job, additionalTime);
            if (updatedModel.MustSaveAll)
            {
                DataAccess.AttachmentJobDataAccess.UpdateElapsedTime(updatedModel.UpdatedModel);
            }
            return updatedModel.UpdatedModel;
        }

        /// <summary>
        /// time is applied as the new elapsed time first, then the status becomes Complete and
        /// EndTime becomes now, and both changes go out in one UpdateEndTimeAndStatus call.
        /// </summary>
        public IDocumentAttachmentJob SetJobCompletedAndSave(IDocumentAttachmentJob job, long time)
        {
            ElapsedTimeSave timeSavingNeededToUpdateChange = getUpdatedElapsedTime(job, time);
            DocumentAttachmentModel jobWithUpdatedCompletedStatus = SetJobCompleted(timeSavingNeededToUpdateChange.UpdatedModel);

            DataAccess.AttachmentJobDataAccess.UpdateEndTimeAndStatus(jobWithUpdatedCompletedStatus);
            return jobWithUpdatedCompletedStatus;
        }

        /// <summary>
        /// A job already InProgress is returned unchanged with no write. Otherwise
        /// SetAndSaveStartTime writes a new start time and a reset end time. SetJobInProgress then
        /// runs SetAndSaveStartTime again on that result, whose status is still not InProgress,
        /// before the status change is written.
        /// </summary>
        public IDocumentAttachmentJob SetJobInProgressAndSave(IDocumentAttachmentJob job)
        {
            if (job.Status == DocumentAttachmentJobStatus.InProgress)
            {
                return job;
            }
            IDocumentAttachmentJob documentAttachmentJob = SetAndSaveStartTime(job);

            DocumentAttachmentModel jobInProgress = SetJobInProgress(documentAttachmentJob);
            DataAccess.AttachmentJobDataAccess.UpdateStartTimeAndStatus(jobInProgress);

            return jobInProgress;
        }

        /// <summary>
        /// Only a job that is not yet InProgress gets a new start time, with EndTime reset to
        /// BelviZaEmptyTime.Value in the same write. For an InProgress job nothing is saved and the
        /// new model is returned as built.
        /// </summary>
        public IDocumentAttachmentJob SetAndSaveStartTime(IDocumentAttachmentJob job)
        {
            DocumentAttachmentModel updatedValues = new DocumentAttachmentModel(job);

            if (updatedValues.Status != DocumentAttachmentJobStatus.InProgress)
            {
                updatedValues.EndTime = BelviZaEmptyTime.Value;
                updatedValues.StartTime = DateTime.Now;

                DataAccess.AttachmentJobDataAccess.UpdateJobStartTime(updatedValues);
            }
            return updatedValues;
        }

        /// <summary>
        /// Sets EndTime to now and saves it whatever the status is; the status itself is left as it
        /// was.
        /// </summary>
        public IDocumentAttachmentJob SetAndSaveEndTime(IDocumentAttachmentJob job)
        {
            DocumentAttachmentModel updatedValues = new DocumentAttachmentModel(job);
            updatedValues.EndTime = DateTime.Now;

            DataAccess.AttachmentJobDataAccess.UpdateJobEndTime(updatedValues);
            return updatedValues;
        }

        private DocumentAttachmentModel SetJobInProgress(IDocumentAttachmentJob job)
        {
            return (new DocumentAttachmentModel(SetAndSaveStartTime(job)) {Status = DocumentAttachmentJobStatus.InProgress });
        }

        private DocumentAttachmentModel SetJobCompleted(IDocumentAttachmentJob job)
        {
            return (new DocumentAttachmentModel(job) { Status = DocumentAttachmentJobStatus.Complete, EndTime = DateTime.Now });
        }

        /// <summary>
        /// Order matters here: the overflow check runs before the new time is applied. A job that
        /// is already flagged, or whose elapsed time is negative, returns early and keeps its value
        /// instead of taking additionalTime.
        /// </summary>
        private ElapsedTimeSave getUpdatedElapsedTime(
            IDocumentAttachmentJob job,
            long additionalTime)
        {
            DocumentAttachmentModel model = new DocumentAttachmentModel(job);

            ElapsedTimeSave elapsedTimeSave =
                IsElapsedTimeOverflowed(model);

            if (elapsedTimeSave.UpdatedModel.ElapsedTimeOverflow)
            {
                return elapsedTimeSave;
            }
            return setTimeOnJob(elapsedTimeSave, additionalTime);
        }

        /// <summary>
        /// additionalTime replaces ElapsedTime rather than adding to it; zero or negative values
        /// leave the current value, and MustSaveAll is always set here. When the item store lacks
        /// 64-bit numbers, any value above Int32.MaxValue is replaced by Int32.MinValue and
        /// flagged. For example, 3,000,000,000 ms becomes -2,147,483,648 with ElapsedTimeOverflow
        /// set, so later calls skip it through the flag or the negative value.
        /// </summary>
        private ElapsedTimeSave setTimeOnJob(ElapsedTimeSave elapedTimeSave, long additionalTime)
        {
            DocumentAttachmentModel model = elapedTimeSave.UpdatedModel;

            if (additionalTime > 0)
            {
                model.ElapsedTime = additionalTime;
            }
            elapedTimeSave.MustSaveAll = true;
            
            if (DataAccess.AttachmentJobItemDataAccess.Supports64BitNumbers == false &&
                model.ElapsedTime > Int32.MaxValue)
            {
                model.ElapsedTime = Int32.MinValue;
                model.ElapsedTimeOverflow = true;
            }
            return elapedTimeSave;
        }

        /// <summary>
        /// Returns the wrapper, not a bool. A model already flagged gives MustSaveAll false, so
        /// nothing more is saved for it. A negative ElapsedTime is flagged now with MustSaveAll
        /// true, so the flag is written once. Any other model passes through with MustSaveAll
        /// false, which setTimeOnJob then sets.
        /// </summary>
        private ElapsedTimeSave IsElapsedTimeOverflowed(DocumentAttachmentModel model)
        {
            bool must_save_all = false;
            if (model.ElapsedTimeOverflow)
            {
                must_save_all = false;
            }
            else if (model.ElapsedTime < 0)
            {
                model.ElapsedTimeOverflow = true;
                must_save_all = true;
            }
            return new ElapsedTimeSave{MustSaveAll = must_save_all, UpdatedModel = model };
        }

        /// <summary>
        /// Pairs the model being changed with whether UpdateElapsedTime should write it.
        /// </summary>
        private class ElapsedTimeSave
        {
            public bool MustSaveAll { get; set; }
            public DocumentAttachmentModel UpdatedModel { get; set; }
        }
    }
}

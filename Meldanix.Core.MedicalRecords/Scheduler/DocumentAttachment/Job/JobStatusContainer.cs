/*
 * Wraps one document attachment job and sends each status change through the status provider.
 * After each call, CurrentJob is replaced with the job the provider returns, so later calls work
 * on the latest saved state. A reference taken from CurrentJob before a status call may therefore
 * be out of date.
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
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    internal class JobStatusContainer : IJobStatusContainer
    {
        private readonly IJobStatusProvider _statusProvider;

        /// <summary>
        /// The protected setter lets subclasses replace the job; each status method here also
        /// reassigns it.
        /// </summary>
        public IDocumentAttachmentJob CurrentJob { get; protected set; }

        protected IAttachmentDataAccessRoot DataAccess { get; }

        public JobStatusContainer(
            IDocumentAttachmentJob attachment,
            IJobStatusProvider statusSetter,
            IAttachmentDataAccessRoot dataAccess )
        {
            Guard.VerifyArgumentNotNull( attachment, nameof( attachment ) );
            Guard.VerifyArgumentNotNull( dataAccess, nameof( dataAccess ) );
            Guard.VerifyArgumentNotNull( statusSetter, nameof( statusSetter ) );
            _statusProvider = statusSetter;
            DataAccess = dataAccess;
            CurrentJob = attachment;
        }

        /// <summary>
        /// Returns one less than the smallest document ID stored for the job's items: a stored
        /// minimum of 500 yields 499.
        /// </summary>
        public long GetMinDocumentIDForJob()
        {
            return DataAccess.AttachmentJobItemDataAccess.GetMinDocumentIDForJob( CurrentJob.ID ) - 1;
        }

        public bool IsJobCancelled()
        {
            return _statusProvider.IsJobCancelled( CurrentJob );
        }
        public void SetJobCompletedAndSave( long additionalTime )
        {
            CurrentJob = _statusProvider.SetJobCompletedAndSave( CurrentJob, additionalTime );
        }
        public void SetJobInProgressAndSave()
        {
            CurrentJob = _statusProvider.SetJobInProgressAndSave( CurrentJob );
        }
        /// <summary>
        /// Changes the attachment mode only on an in-memory copy of the model, without calling the
        /// status provider.
        /// </summary>
        public void OverrideAttachmentMode( DocumentAttachmentJobAttachmentMode mode )
        {
            var newJob = new DocumentAttachmentModel( CurrentJob );
            newJob.AttachmentMode = mode;
            CurrentJob = newJob;
        }

        public void UpdateExecutionProgress( long time )
        {
            CurrentJob = _statusProvider.UpdateExecutionProgress( CurrentJob, time );
        }

        public void UpdateElapsedTime( long time )
        {
            CurrentJob = _statusProvider.UpdateElapsedTime( CurrentJob, time );
        }

        public void SetAndSaveStartTime()
        {
            CurrentJob = _statusProvider.SetAndSaveStartTime( CurrentJob );
        }
    }
}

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
#region Namespaces

using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;
using Meldanix.Core.MedicalRecords.Scheduler.Processing;
using Meldanix.Core.Scheduler;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Common.Core.Scheduler;
using System;

#endregion

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    /// Represents the single use bulk document attach.
    /// </summary>
    internal class BulkDocumentAttachmentSchedulable : ISchedulable, ICancelTask, ICancelStatus
    {
        #region Constructors

        public BulkDocumentAttachmentSchedulable(long taskID)
        {
            TaskID = taskID;
        }

        #endregion

        #region Properties

        private long TaskID { get; }

		/// <summary>
		/// True if cancellation of the task has been requested.
		/// </summary>
		public bool WasCancelled { get; private set; }

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Executed in the execute phase of a standard task flow.
		/// </summary>
		public long Execute(Meldanix.Core.Session session, IProgress<ExecuteTaskProgressInfo>? progress)
        {
            //Clear was canceled flag
            WasCancelled = false;

            // Stays 0 when setup or execution throws, because the exception is logged and not
            // rethrown.
            long totalJobs = 0;
			try
            {
				// Document IDs are loaded by document type, one type at a time.
				IDocumentIDLoadProperties idLoadProperies = new DocumentIDLoadProperies()
				{
					LoadIDsUsingDocumentType = true,
				};

				IAttachmentSession sessionWrapper = new AttachmentSession(session);
				// The using disposes the queue manager and its runner when the run ends, even if
				// it throws.
				using (ProcessingQueueManager processingQueueManager = new ProcessingQueueManager(new LargeProcessQueueRunner(32), sessionWrapper))
				{
					// This instance is passed on as the cancel status, so OnCancel from the UI
					// reaches the running loop.
					BulkDocumentAttachmentRoot root = new BulkDocumentAttachmentRoot(TaskID, sessionWrapper, progress);
					totalJobs = root.ExecuteBulkDocumentAttachment(idLoadProperies, this, processingQueueManager);
				}
            }
            catch (Exception ex)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(ex);
            }

            return totalJobs;
        }

        /// <summary>
        /// Called by the UI to alert this class to attempt to cancel.
        /// </summary>
        public void OnCancel()
        {
            // Only sets the flag; the work stops when the running loop next checks it.
            WasCancelled = true;
        }

        #endregion // Methods
    }
}

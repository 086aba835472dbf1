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
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
	#region Using Directives

	using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
	using Meldanix.Common.MedicalRecords;

	#endregion

	/// <summary>
	/// Contains information regarding the processing of a document attachment job. Internal as it should not be used outside of the DA Job Scheduler.
	/// </summary>
	internal interface IJobStatusContainer
	{
		/// <summary>
		/// Gets the job this container is handling.
		/// </summary>
		IDocumentAttachmentJob CurrentJob { get; }

		/// <summary>
		/// Gets the minimum document ID for the current job's item insertion, generally used if a job's state has been loaded from a server.
		/// </summary>
		/// <returns>The minimum document ID necessary to complete the current job.</returns>
		long GetMinDocumentIDForJob();

		/// <summary>
		/// Sets the job to be in progress and saves the state of the job to the database.
		/// </summary>
		void SetJobInProgressAndSave();

		/// <summary>
		/// Sets the job to be completed and saves the state of the job to the database.
		/// </summary>
		/// <param name="time">The additional amount of time spent executing this job.</param>
		void SetJobCompletedAndSave(long time);

		/// <summary>
		/// Sets the job start time to @DATETIME and saves the state of the job to the database.
		/// </summary>
		void SetAndSaveStartTime();

		/// <summary>
		/// Determines if this job has been cancelled by a system administrator.
		/// </summary>
		/// <returns>A <see cref="bool"/> value indicating whether or not this job has been cancelled.</returns>
		bool IsJobCancelled();

		/// <summary>
		/// Updates the job's execution progress in the transaction.
		/// </summary>
		/// <param name="time">The additional amount of time spent executing this job. </param>
		void UpdateExecutionProgress(long time);

		/// <summary>
		/// Updates the job's elapsed time.
		/// </summary>
		/// <param name="time">The additional amount of time spent executing this job. </param>
		void UpdateElapsedTime(long time);

		/// <summary>
		/// Sets the job attachment mode to the given <see cref="DocumentAttachmentJobAttachmentMode"/> *if* the job is in the <see cref="DocumentAttachmentJobStatus.Loading"/> state. Has no effect in any other state.
		/// </summary>
		/// <param name="mode">The attachment mode to use for this job.</param>
		void OverrideAttachmentMode(DocumentAttachmentJobAttachmentMode mode);
	}
}

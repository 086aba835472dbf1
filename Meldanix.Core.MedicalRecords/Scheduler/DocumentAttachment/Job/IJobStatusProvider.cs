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

	#endregion

	/// <summary>
	/// Interface for providing functionality to set and save the job's state.
	/// </summary>
	internal interface IJobStatusProvider
	{
		/// <summary>
		/// Determines if this job has been cancelled by a system administrator.
		/// </summary>
		/// <param name="job">The document attachment job that is being checked.</param>
		/// <returns>A <see cref="bool"/> value indicating whether or not this job has been cancelled.</returns>
		bool IsJobCancelled(IDocumentAttachmentJob job);

		/// <summary>
		/// Updates the job in the database and sets the state to be in progress. 
		/// </summary>
		/// <param name="job">The document attachment job which is in progress.</param>
		/// <param name="time">The amount of time spent executing this job so far.</param>
		/// <returns>The completed <see cref="IDocumentAttachmentJob">job</see>.</returns>
		IDocumentAttachmentJob UpdateExecutionProgress(IDocumentAttachmentJob job, long time);

		/// <summary>
		/// Updates the job in the database and sets the state to be complete. 
		/// </summary>
		/// <param name="job">The document attachment job which is completed.</param>
		/// <param name="time">The amount of time spent executing this job.</param>
		/// <returns>The completed <see cref="IDocumentAttachmentJob">job</see>.</returns>
		IDocumentAttachmentJob SetJobCompletedAndSave(IDocumentAttachmentJob job, long time);

		/// <summary>
		/// Sets the job status to in progress, generally used when the state has been loaded from a server.
		/// </summary>
		/// <param name="job">The document attachment job which is in progress.</param>
		/// <returns>The updated job after completion.</returns>
		IDocumentAttachmentJob SetJobInProgressAndSave(IDocumentAttachmentJob job);

		/// <summary>
		/// Sets the job start time to @DATETIME.
		/// </summary>
		/// <param name="job">The document attachment job which has just started to begin execution.</param>
		/// <returns>The updated job after completion.</returns>
		IDocumentAttachmentJob SetAndSaveStartTime(IDocumentAttachmentJob job);

		/// <summary>
		/// Sets the job end time to @DATETIME.
		/// </summary>
		/// <param name="job">The document attachment job which has just finished executing.</param>
		/// <returns>The updated job after completion.</returns>
		IDocumentAttachmentJob SetAndSaveEndTime(IDocumentAttachmentJob job);
		
		/// <summary>
		/// Updates the time elapsed since processing has started for this job.
		/// </summary>
		/// <param name="job">The job to update.</param>
		/// <param name="additionalTime">The additional amount of time spent executing this job.</param>
		/// <returns>The updated job after completion.</returns>
		IDocumentAttachmentJob UpdateElapsedTime(IDocumentAttachmentJob job, long additionalTime);
	}
}

using System;
using System.Threading;

using Meldanix.Common;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors.S3DGAnalysis
{
	/// <summary>
	/// Processes one chunk of a job's file ids; a false return tells the job processor that this
	/// chunk did not finish.
	/// </summary>
	internal interface IAnalysisChunkProcessor
	{
		/// <summary>
		/// Process a chunk of files in the job
		/// </summary>
		/// <param name="jobState">JobState object that contains the info required to determine what is a bad file</param>
		/// <param name="chunk">AnalysisJobChunk object containing the file ids to be processed</param>
		/// <param name="progress">IProgress&lt;ExecuteTaskProgressInfo&gt; object to use to update progress while processing</param>
		/// <param name="cancelToken">CancellationToken for checking cancellation requests</param>
		/// <returns>Boolean indicating if the chunk processed successfully</returns>
		bool ProcessChunk(
			JobState jobState,
			S3AnalysisJobChunk chunk,
			IProgress<ExecuteTaskProgressInfo> progress,
			CancellationToken cancelToken);
	}

	/// <summary>
	/// Runs a whole S3 analysis job. Unlike the processing parts, which count bad files, this
	/// returns the number of good files.
	/// </summary>
	internal interface IAnalysisJobProcessor
	{
		/// <summary>
		/// Processes the S3DGAnalysisJob
		/// </summary>
		/// <param name="job">S3AnalysisJob to process</param>
		/// <param name="progress">Progress of the processing of the job</param>
		/// <param name="cancelToken">Used to signal from admin portal to cancel analysis job</param>
		/// <returns>Number of good files found by the analysis</returns>
		long ProcessJob(
			S3AnalysisJob job,
			IProgress<ExecuteTaskProgressInfo> progress,
			CancellationToken cancelToken);
	}

	/// <summary>
	/// Applies one analysis rule to one disk group and queues the files that meet its threshold;
	/// the return value is an int, while the other processors here return long counts.
	/// </summary>
	internal interface IRulexDgProcessor
	{
		/// <summary>
		/// Process files in a specific disk group to find files that will meet the threshold of the rule and queue
		/// those files to run through the analysis
		/// </summary>
		/// <param name="rule">S3AnalysisRule specifying what group of files to find</param>
		/// <param name="diskGroupNum">Numeric identifier of a disk group</param>
		/// <param name="progress">IProgress&lt;ExecuteTaskProgressInfo&gt; object to use to update progress while processing</param>
		/// <param name="cancelToken">Signals from Admin Portal to cancel analysis job</param>
		int ProcessDiskGroup(S3AnalysisRule rule, long diskGroupNum, IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken);
	}

	/// <summary>
	/// Interface for the S3 DG Analysis ad-hoc processing part
	/// </summary>
	internal interface IS3DGAdHocProcessingPart
	{
		/// <summary>
		/// Processes the ad-hoc S3 analysis job to Analyze &amp; Repair the object in S3
		/// </summary>
		/// <param name="job">S3AnalysisJob to process</param>
		/// <param name="progress">Progress of the processing of the job</param>
		/// <param name="cancelToken">Used to signal from admin portal to cancel analysis job</param>
		/// <returns>True if the job was processed, else false if there was an exception</returns>
		bool ProcessJob(S3AnalysisJob job, IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken);
	}

	/// <summary>
	/// Interface representing a part of the processing for the S3 DG Analysis worker
	/// </summary>
	internal interface IS3DGProcessingPart
	{
		/// <summary>
		/// Performs the processing of this part of the job synchronously
		/// </summary>
		/// <param name="progress">IProgress object to report task progress</param>
		/// <param name="cancelToken">CancellationToken to use to cancel the operation for asynchronous awaits</param>
		/// <returns>The number of Bad Files that were found as a result of this part of the S3 DG Analysis</returns>
		long PerformProcessing(IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken);
	}

	/// <summary>
	/// Factory to abstract the instantiation of the Processing Parts of a given job
	/// </summary>
	/// <remarks>
	/// Rule Processing Part handles the processing of the 'non-exclusive' S3 Disk Groups specified by the user's 
	/// Analysis Rules to find files that qualify for analysis to determine if they're 'Bad' and need repair.
	/// 
	/// Job Preparation Part handles grabbing the bad files from the 'exclusive' S3 Disk Groups specified by the user
	/// to assist the Admin Portal in calculating how many files are available for 'Repair'.
	/// 
	/// Job Processing Part handles grabbing the files assigned to the AnalysisJob that qualify for analysis
	/// and determining if they're 'Bad', and gives the user the option to repair the file if 'Bad'.
	/// 
	/// Job Cleanup Part handles the cleanup and final statistics creation of the job to ensure proper reporting
	/// of Analysis job information back into the database to be accessed later.
	/// </remarks>
	internal interface IS3DGProcessingPartFactory
	{
		/// <returns>Processing part object that handles the rule-based processing aspect of an S3 DG Analysis job</returns>
		IS3DGProcessingPart GetRuleProcessingPart();

		/// <returns>Processing part object that handles the job-preparation aspect of an S3 DG Analysis job</returns>
		IS3DGProcessingPart GetJobPreparationPart();

		/// <returns>Processing part object that handles the job-processing aspect of an S3 DG Analysis job</returns>
		IS3DGProcessingPart GetJobProcessingPart();

		/// <returns>Processing part object that handles the job-cleanup aspect of an S3 DG Analysis job</returns>
		IS3DGProcessingPart GetJobCleanupPart();
	}

	/// <summary>
	/// Classifies a single S3 file. The relative path in the result is empty or absent when the
	/// object was not found in the bucket.
	/// </summary>
	internal interface IS3FileAnalyzer
	{
		/// <summary>
		/// Analyze a file in an S3 Disk Group to determine if it's 'Bad' or not
		/// </summary>
		/// <param name="context">The IPM Session Context to use during calls</param>
		/// <param name="file">FileObject2 to process</param>
		/// <param name="platterAccess">IDGPlatterAccess object to mount the S3 resources</param>
		/// <param name="provider">S3Provider object of the Disk Group to access</param>
		/// <returns>Returns a Tuple containing the Bad File Type &amp; Relative Path in S3 (if exists)</returns>
		(S3BadFileType badFileType, string relativePathInS3) AnalyzeFile(IPMSessionContext context, FileObject2 file, 
			IDGPlatterAccess platterAccess, S3Provider provider);
	}
}

/*
 * Runs uploaded-file processing on a background delegate invocation and lets callers find out
 * later whether it finished. Each public Invoke method binds a PlanReviewMgr method as the
 * processor and hands it to the shared starter. The starter creates an impersonation helper on the
 * calling thread and begins ProcessFiles asynchronously. The worker runs the processor under that
 * impersonation, catches any failure, and records the outcome in a static dictionary keyed by
 * stream list ID under a lock. PollEndUploadStreams is the only reader of that dictionary: it
 * removes a finished entry and rethrows any recorded failure.
 */
using System;
using System.Collections.Generic;
using Meldanix.Applications.PlanReview.Services.Data;
using Meldanix.Core;
using Meldanix.Impersonation;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Applications.PlanReview.Services
{
    public class ProcessUploadedFiles
    {
	    #region Nested Types

	    /// <summary>
	    /// This delegate signature is what PlanReviewMgr methods must match in order to be passed
	    /// as a processor.
	    /// </summary>
	    private delegate void UploadedFilesProcessor(StreamedFileList streamedFiles, long projectID, bool bypassMarkupMerge);

	    private delegate void UploadedFilesProcessingThread(UploadedFilesProcessor processFiles, Session session, WindowsIdentityImpersonationHelper impersonationHelper, StreamedFileList streamedFiles, long projectID, bool bypassMarkupMerge);

	    #endregion

	    #region Private Static Fields

	    /// <summary>
	    /// Shared by all threads and always accessed under a lock on itself. Entries appear only
	    /// when processing finishes and are removed by the first poll that sees them.
	    /// </summary>
	    private static readonly Dictionary<string, ProcessUploadedFiles> _processedFileLists = new Dictionary<string, ProcessUploadedFiles>();

	    #endregion

	    #region Private Fields

	    private bool _isDone;
	    private Exception _exception;

	    #endregion

	    #region Private Static Methods

	    private static void ProcessFiles(UploadedFilesProcessor processFiles, Session session, WindowsIdentityImpersonationHelper impersonationHelper, StreamedFileList streamedFiles, long projectID, bool bypassMarkupMerge)
	    {
		    // The key is taken from the stream list's Id, and pollers must pass the same text as
		    // its ToString result.
		    string streamListID = streamedFiles.Id.ToString();

		    Exception exception = null;
		    try
		    {
				using (impersonationHelper.Impersonate())
				{
					processFiles(streamedFiles, projectID, bypassMarkupMerge);
				}
		    }
		    catch (Exception ex)
		    {
			    exception = ex;
		    }

		    lock (_processedFileLists)
		    {
			    // A fresh instance serves only as a result record. It is always marked done, and
			    // its exception is null when processing succeeded.
			    ProcessUploadedFiles fileList = new ProcessUploadedFiles
			    {
				    _isDone = true,
				    _exception = exception
			    };

			    // If the same stream list ID is already present, that is, if it was processed
			    // twice and never polled in between, the newer result replaces the older one.
			    _processedFileLists[streamListID] = fileList;
		    }
	    }

	    private static void InvokeUploadedFilesProcessor(Session session, StreamedFileList streamedFiles, long projectID, bool bypassMarkupMerge, UploadedFilesProcessor processor)
	    {
		    var impersonationHelper = WindowsIdentityImpersonationHelper.Create();
		    var thread = new UploadedFilesProcessingThread(ProcessFiles);
		    // The delegate itself is passed as the async state, so InvokeCallback can cast it back
		    // and call EndInvoke on the same instance.
		    thread.BeginInvoke(processor, session, impersonationHelper, streamedFiles, projectID, bypassMarkupMerge, InvokeCallback, thread);
	    }

	    private static void InvokeCallback(IAsyncResult iar)
	    {
		    var ar = (UploadedFilesProcessingThread)iar.AsyncState;
		    // EndInvoke completes the asynchronous call. Because ProcessFiles catches its own
		    // exceptions, this call is not where processing failures surface.
		    ar.EndInvoke(iar);
	    }

	    #endregion

	    #region Public Static Methods

	    public static void InvokeCreatePlanSet(Session session, StreamedFileList streamedFiles, long projectID)
	    {
		    PlanReviewMgr prMngr = new PlanReviewMgr(session);
		    // Plan set creation always passes false for bypassMarkupMerge.
		    InvokeUploadedFilesProcessor(session, streamedFiles, projectID, false, prMngr.MergeUploadedFilesIntoPlanDocumentSet);
	    }

	    public static void InvokeUpdateMarkedUpDocuments(Session session, StreamedFileList streamedFiles, long projectID, bool UpdateMarkedUpDocuments)
	    {
		    PlanReviewMgr prMngr = new PlanReviewMgr(session);
		    // The caller's UpdateMarkedUpDocuments flag is passed through as bypassMarkupMerge.
		    InvokeUploadedFilesProcessor(session, streamedFiles, projectID, UpdateMarkedUpDocuments, prMngr.UpdateMarkedUpDocuments);
	    }

	    /// <summary>
	    /// Returns false while no entry exists, whether processing is still running or the ID is
	    /// unknown. The first poll after completion removes the entry, then either returns true or
	    /// throws. Because the entry is gone, a later poll with the same ID returns false again.
	    /// </summary>
	    public static bool PollEndUploadStreams(string streamedFileListID)
	    {
		    bool uploadIsDone = false;

		    lock (_processedFileLists)
		    {
			    _processedFileLists.TryGetValue(streamedFileListID, out var fileList);
			    if (fileList is { _isDone: true })
			    {
				    _processedFileLists.Remove(streamedFileListID);
				    if (fileList._exception != null)
				    {
					    throw new Exception("PollEndUploadStreams: File processing failed.", fileList._exception);
				    }

				    uploadIsDone = true;
			    }
		    }

		    return uploadIsDone;
	    }

	    #endregion
    }
}

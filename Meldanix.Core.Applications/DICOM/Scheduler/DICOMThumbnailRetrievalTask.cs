using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.DICOM;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.DICOM;
using Meldanix.Core.License;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Localization;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Core.Applications.DICOM.Scheduler
{
    /// <summary>
    /// A scheduled task that will process the DICOM Thumbnail Retrieval queue.
    /// It will attempt to retrieve the thumbnail for the DICOM Study/Instance and else
    /// it will create a placeholder document as a descriptor that will be processed later.
    /// </summary>
    public class DICOMThumbnailRetrievalTask : ISchedulable
    {
        /// <summary>
        /// Replaced at the start of a run once tripped; OnCancel trips it so an in-flight HTTP
        /// request and the wait on it both end.
        /// </summary>
        private CancellationTokenSource _cancelTokenSource = new CancellationTokenSource();
        private static readonly ContextualTraceLogWriter _traceWriter = new ContextualTraceLogWriter("None", "DICOM Thumbnail Retrieval", string.Empty, false, LogLevel.Trace);
        /// <summary>
        /// Shared across all task instances so repeated runs reuse one client and its connections
        /// rather than opening new sockets per job.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient();

        private bool _cancelRequested;
        private bool _executionCancelled;
        private NilReadURLProvider _urlProvider;
        private FileType _thumbnailImageFileType;

        /// <summary>
        /// true if a cancel was requested and the processing was terminated
        /// </summary>
        /// <value>
        /// <c>true</c> if the operation was cancelled; otherwise, <c>false</c>.
        /// </value>
        public bool WasCancelled => _executionCancelled;

        /// <summary>
        /// Executes the specified DICOM Thumbnail Retrieval Task.
        /// This will query the SystemIndex DICOM thumbnail job queue and process each item.
        /// </summary>
        /// <param name="session">A valid session used for all datalogic calls.</param>
        /// <param name="progress">The progress</param>
        /// <returns>The number of jobs processed</returns>
        public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
        {
            // This task will use a lot of resources and potentially be long running, so we will
            // enforce an additional license requirement before allowing it to process.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            // The license is checked on every run, not only when the task is offered, so a task
            // already scheduled stops once the license lapses.
            if (LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.LifeCycle) == false)
            {
                throw new DICOMLicenseException(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
            }

            // Reset per run so a cancel from an earlier run does not stop this one.
            _cancelRequested = false;
            _executionCancelled = false;
            if (_cancelTokenSource.IsCancellationRequested)
            {
                _cancelTokenSource = new CancellationTokenSource();
            }
            long numTotalProcessed = 0;
            DICOMThumbnailRetrievalJob jobItem = null;
            _thumbnailImageFileType = FileType.FromID(session.DataSourceName, FileTypes.Thumbnail);
            Guard.VerifyArgumentNotNull(_thumbnailImageFileType, nameof(_thumbnailImageFileType));
            // Each pass takes one locked job; the loop ends when the queue yields null, on cancel,
            // or when an exception escapes the try after the lock is released.
            do
            {
                try
                {
                    jobItem = DICOMThumbnailRetrievalJob.GetNextJob(session);
                    if (jobItem == null)
                    {
                        break;
                    }
                    // Cancel is checked before any archive lookup so a cancel costs at most the
                    // job already fetched, whose lock the finally still releases.
                    if (_cancelRequested)
                    {
                        _executionCancelled = true;
                        break;
                    }

                    // check for vna configuration existence...
                    var vna = VendorNeutralArchive.GetVendorNeutralArchiveByID(session.DataSourceName, jobItem.VendorNeutralArchiveID);
                    // Only NilRead archives have a URL provider here; any other type aborts the
                    // whole run, not just this job.
                    if (vna == null || vna.Type != VendorNeutralArchiveType.NilRead)
                    {
                        throw new DICOMParameterException(Strings.GetString("STR_RC_DICOM_THUMBNAIL_RETRIEVAL_NILREAD_ONLY"));
                    }

                    // Get the parameters/settings for the VNA configuration.....
                    IEnumerable<VendorNeutralArchiveParameter> vnaParams = VendorNeutralArchiveParameter.GetVendorNeutralArchiveParameters(session.DataSourceName, jobItem.VendorNeutralArchiveID);
                    // The setting is stored as a number, so "0" means disabled and any other
                    // integer enabled; First throws if the parameter is absent.
                    bool isThumbnailEnabled = Convert.ToBoolean(Convert.ToInt64(vnaParams.First(param => param.Name == "Enable Thumbnail Retrieval").Value));
                    if (!isThumbnailEnabled)
                    {
                        // skip processing on this run-time cycle..... should never get here just to be safe
                        throw new DICOMParameterException(Strings.GetString("STR_RC_DICOM_THUMBNAIL_RETRIEVAL_DISABLED"));
                    }
                    if (_cancelRequested)
                    {
                        _executionCancelled = true;
                        break;
                    }

                    // build the NIL URL content provider.....
                    _urlProvider = new NilReadURLProvider(vnaParams);
                    Guard.VerifyArgumentNotNull(_urlProvider, nameof(_urlProvider));

                    // Send progress report.....
                    ReportProgress(progress, Strings.GetString("STR_RC_DICOM_THUMBNAIL_RETRIEVE_PROGRESS"), jobItem.ID);

                    // Job-level failures are caught inside ProcessTheJobItem and recorded as a
                    // status, so the count includes jobs that ended in error.
                    ProcessTheJobItem(session, jobItem);
                    numTotalProcessed++;
                }
                finally
                {
                    // Runs even when an exception ends the loop, so a lock is never left held by
                    // this task.
                    jobItem?.ReleaseLock();
                }

                // Checked after the lock release so the current job is never abandoned while still
                // locked.
                if (_cancelRequested)
                {
                    _executionCancelled = true;
                    break;
                }
            }
            while (jobItem != null);

            _traceWriter.WriteDebug($"Processing Complete: {numTotalProcessed} Request(s) processed.");
            return numTotalProcessed;
        }

        /// <summary>
        /// Called when a cancel has been initiated.
        /// </summary>
        public void OnCancel()
        {
            // The flag is set before cancelling the token so that when the HTTP wait throws, the
            // loop already sees the cancel request and stops instead of taking the next job.
            _traceWriter.WriteDebug("Cancellation requested...");
            _cancelRequested = true;
            // Order matters here, we want to cancel all of the existing  works on the http client when we have requested the cancel and not the other way around!   
            _cancelTokenSource.Cancel();
        }

        private void ReportProgress(IProgress<ExecuteTaskProgressInfo> progress, string progressText, params object [] args)
        {
            // progressText is a format string; with one job ID as args, "{0}" becomes that ID.
            progress?.Report(new DICOMThumbnailsProgressInfo(String.Format(progressText, args)));
        }

        private void ProcessTheJobItem(Session session, DICOMThumbnailRetrievalJob job)
        {
            try
            {
                Guard.VerifyArgumentNotNull(session, nameof(session));
                Guard.VerifyArgumentNotNull(job, nameof(job));

                // A fatal job is never retried; it is only removed once expired, otherwise left in
                // place untouched.
                if (job.Status == DICOMThumbnailRetrievalJob.DICOMThumbnailRetrievalJobStatus.FatalError)
                {
                    // This probably shouldnt be possible... but just in case, and to handle our DB corruption 'FailOver' resolution....
                    if (job.HasExpired())
                    {
                        // Job has expired and in fatal error state, remove it!
                        job.Delete();
                    }
                    return;
                }
                // Update status......
                job.SetStatus(DICOMThumbnailRetrievalJob.DICOMThumbnailRetrievalJobStatus.InProcess);

                // All checks run before failing so every missing field is logged in one pass.
                bool isAllValid = true;
                if (string.IsNullOrWhiteSpace(job.StudyInstanceUID))
                {
                    isAllValid = false;
                    _traceWriter.WriteError($"DICOM Thumbnail Job [{job.ID}]: {nameof(job.StudyInstanceUID)} is missing.");
                }
                if (string.IsNullOrWhiteSpace(job.DeviceID))
                {
                    isAllValid = false;
                    _traceWriter.WriteError($"DICOM Thumbnail Job [{job.ID}]: {nameof(job.DeviceID)} is missing.");
                }

                Document placeHolderDoc = null;
                // View checks are bypassed because the scheduler session may lack rights to the
                // placeholder's document type; a null result covers both a missing document and an
                // unreadable one.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View))
                {
                    placeHolderDoc = Document.FromID(session, job.PlaceholderDocumentID);
                }

                if (placeHolderDoc == null)
                {
                    isAllValid = false;
                    _traceWriter.WriteError($"DICOM Thumbnail Job [{job.ID}]: Placeholder Document ID {job.PlaceholderDocumentID} is not valid or insufficient permission.");
                }

                if (isAllValid == false)
                {
                    // Bad job data will not fix itself, so it is marked FatalError rather than
                    // StandardError and is not retried.
                    throw new FatalException("One or more properties contained missing or invalid data. The job cannot be processed.");
                }
                var url = _urlProvider.GenerateThumbnailURL(job.StudyInstanceUID, job.DeviceID);
                // The same token ends both the request and the wait, so a cancel surfaces as
                // OperationCanceledException below.
                RetrieveThumbnailAsync(session, placeHolderDoc, _thumbnailImageFileType, url, _cancelTokenSource.Token).Wait(_cancelTokenSource.Token);
                // Deleted only after a successful store or a 204; any exception leaves the job in
                // the queue with an error status.
                job.Delete();
            }
            catch (OperationCanceledException ex)
            {
                // The Operation was cancelled......
                _traceWriter.WriteError($"DICOM Thumbnail Job [{job.ID}] has been canceled: {ex.Message}");
            }
            catch (FatalException fatalException)
            {
                ErrorViewerWriter.Write(fatalException, null, LogLevel.Error);
                _traceWriter.WriteError($"DICOM Thumbnail Job [{job.ID}]: {fatalException.Message}");
                job.SetStatus(DICOMThumbnailRetrievalJob.DICOMThumbnailRetrievalJobStatus.FatalError);
            }
            catch (Exception ex)
            {
                // All other errors are considered standard errors, the job will remain in the queue for X amount of time.....
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                _traceWriter.WriteError($"DICOM Thumbnail Job [{job.ID}]: {ex.Message}");
                job.SetStatus(DICOMThumbnailRetrievalJob.DICOMThumbnailRetrievalJobStatus.StandardError);
            }
        }

        private static async Task RetrieveThumbnailAsync(Session session, Document placeholderDoc, FileType thumbnailImageFileType, string urlPath, CancellationToken cancelToken)
        {
            using (HttpResponseMessage response = await _httpClient.GetAsync(urlPath, cancelToken))
            {
                // Non-success codes throw here and become a StandardError retry; 204 passes as
                // success.
                response.EnsureSuccessStatusCode();
                // 204 means the archive has no thumbnail for the study; the job still counts as
                // done and is deleted.
                if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    _traceWriter.WriteInfo($"No thumbnail is available for place holder Document ID: {placeholderDoc.ID}.");
                    // This is operating as expected.....
                    return;
                }
                else
                {
                    // The body is wrapped as a JPEG page regardless of the response's content
                    // type.
                    using (var thumbnailImage = await response.Content.ReadAsStreamAsync())
                    using (var thumbnailPageData = new PageData(thumbnailImage, ExtensionString.jpeg))
                    {
                        {
                            StoreThumbnailRendition(session, placeholderDoc, thumbnailImageFileType, thumbnailPageData);
                        }
                    }
                }
            }
        }

        private static void StoreThumbnailRendition(Session session, Document placeholderDoc, FileType thumbnailImageFileType, PageData thumbnailPageData)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(placeholderDoc, nameof(placeholderDoc));
            Guard.VerifyArgumentNotNull(thumbnailImageFileType, nameof(thumbnailImageFileType));
            Guard.VerifyArgumentNotNull(thumbnailPageData, nameof(thumbnailPageData));
            try
            {
                var storageProvider = new StorageProvider(session);
                var docStorageProps = new DocumentStorageProperties();
                docStorageProps.DocumentProperties.Document = placeholderDoc;
                docStorageProps.SystemProperties.FileType = thumbnailImageFileType;
                // Modify checks are bypassed so the scheduler can attach the rendition whatever
                // the session's document rights.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Modify))
                {
                    storageProvider.StoreRendition(thumbnailPageData, docStorageProps);
                }
            }
            catch (Exception ex)
            {
                _traceWriter.WriteError(ex.ToString());
                // Wrapped as a plain Exception, so a storage failure is treated as a retryable
                // StandardError, not fatal.
                throw new Exception($"Failed to update Thumbnail for Document ID: {placeholderDoc.ID}", ex);
            }
        }
        /// <summary>
        /// Marks job data that cannot succeed on retry; only ProcessTheJobItem throws it.
        /// </summary>
        private class FatalException : Exception
        {
            public FatalException(string message) : base(message) { }
        }
    }
}

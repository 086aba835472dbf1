/*
 * Works through the relevant-date jobs queued for one scheduler task and updates clinical metadata
 * for each job's document type in ranges of document IDs. Execute keeps fetching the next job and
 * passes it to ProcessJob. ProcessJob may first run a load step, which inserts missing metadata
 * rows through SynchronizeClinicalMetaDataWithDocumentType. It then runs the next group of steps
 * through ProcessSteps. Both loops use job.LastItemIDUpdated as a saved cursor and save the job
 * after each chunk, so a later run starts from the stored position. A run stops when OnCancel sets
 * a flag or when a step's stored status stops being Processing.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.Scheduler.Processing;
using Meldanix.Core.Scheduler;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Data.Exceptions;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;
using Session = Meldanix.Core.Session;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords.Scheduler.RelevantDate
{
    class RelevantDateSchedulable : ISchedulable
    {
        private string _taskDisplayName = String.Empty;
        /// <summary>
        /// OnCancel sets this flag, and every loop checks it between chunks. The companion flag is
        /// set only once Execute has finished with a cancel pending.
        /// </summary>
        private bool _cancelRequested = false;
        private bool _cancelCompleted = false;
        private IProgress<Meldanix.Common.Core.Scheduler.ExecuteTaskProgressInfo> _progressInfo = null;
        private Session _currentSession = null;
        /// <summary>
        /// Two separate managers are kept: the load loop calls only the first and the step loop
        /// only the second, so their chunk and timeout handling are tracked apart.
        /// </summary>
        private ProcessingChunkManager _chunkLoadManager = null;
        private ProcessingChunkManager _chunkProcessManager = null;
        #region Constructor
        public RelevantDateSchedulable(Int64 taskId)
        {
            TaskID = taskId;
        }
        #endregion

        /// <summary>
        /// Selects which task's jobs are fetched, and forms the fallback display name used in log
        /// messages.
        /// </summary>
        private Int64 TaskID { get; }

        #region ISchedulable Members

        /// <summary>
        /// Becomes true only after Execute returns following a cancel request, not at the moment
        /// OnCancel is called.
        /// </summary>
        public bool WasCancelled
        {
            get { return _cancelCompleted; }
        }


        /// <summary>
        /// Resets both cancel flags so the same instance can run again. Returns the number of
        /// documents processed across every job handled in this call.
        /// </summary>
        public Int64 Execute(Session session, IProgress<Meldanix.Common.Core.Scheduler.ExecuteTaskProgressInfo> progress)
        {
            _cancelRequested = false;
            _cancelCompleted = _cancelRequested;
            this._progressInfo = progress;
            this._currentSession = session;

            long totalDocsProcessed = 0;
            try
            {
                // Used when the task lookup finds nothing: task 42 logs as "Task 42". When the
                // task is found, the name becomes e.g. "Nightly(42)".
                _taskDisplayName = String.Format("Task {0}", this.TaskID);
                SchedulerTask task = SchedulerTask.FromID(session.DataSourceName, this.TaskID);
                if (task != null)
                {
                    _taskDisplayName = String.Format("{0}({1})", task.Name, task.ID);
                }

                RelevantDateJobDataAccess relevantDateDataAccess = new RelevantDateJobDataAccess(session.DataSourceName);
                _chunkLoadManager = new ProcessingChunkManager(_taskDisplayName, session.ID, false, relevantDateDataAccess);
                _chunkProcessManager = new ProcessingChunkManager(_taskDisplayName, session.ID, true, relevantDateDataAccess);

                Stopwatch timer = new Stopwatch();
                timer.Start();

                bool allRelevantDateJobsProcessed = false;
                // Ends when the queue returns no job or a cancel is requested; an exception ends
                // it through the catch below.
                while (!_cancelRequested && !allRelevantDateJobsProcessed)
                {
                    RelevantDateJob job = RelevantDateJob.GetNextRelevantDateJob(session.DataSourceName, this.TaskID);
                    if (job == null)
                    {
                        // we're done, quit
                        allRelevantDateJobsProcessed = true;
                    }
                    else
                    {
                        // ProcessJob handles only the job's next step group and saves the job's
                        // status from that group. Whether the same job is returned again depends
                        // on that saved status.
                        totalDocsProcessed += ProcessJob(job);
                    }

                }

                timer.Stop();

                if (totalDocsProcessed > 0)
                {
                    // The hours come from TotalHours cast to long, so a 26-hour run prints
                    // 26:05:03.120 instead of wrapping to 02.
                    TimeSpan elapsedTime = TimeSpan.FromMilliseconds(timer.ElapsedMilliseconds);
                    WriteToDiagnosticConsole(String.Format("Finished processing {0} documents in {1:00}:{2:00}:{3:00}.{4:000}",
                    totalDocsProcessed,
                    (long)elapsedTime.TotalHours,
                    elapsedTime.Minutes,
                    elapsedTime.Seconds,
                    elapsedTime.Milliseconds));
                }

            }
            catch (Exception ex)
            {
                // Every exception ends up here, including the "Block size" exception thrown from
                // the chunk loops. It is logged, and Execute still returns the count gathered so
                // far.
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }

            // An error alone does not set WasCancelled; only a pending cancel request does.
            if (_cancelRequested)
            {
                _cancelCompleted = true;
            }

            return totalDocsProcessed;
        }

        /// <summary>
        /// Saves only when the status actually changes, which avoids a write when it is already
        /// set.
        /// </summary>
        private void UpdateJobStatus(RelevantDateJob job, RelevantDateJobStatus status)
        {
            if (job.Status != status)
            {
                job.Status = status;
                job.Save();
            }
        }
        private void UpdateJobStepStatus(RelevantDateJobStep step, RelevantDateJobStatus status)
        {
            if (step.Status != status)
            {
                step.Status = status;
                step.Save();
            }
        }
        /// <summary>
        /// Unlike the single-step overload, this sets and saves every step whether or not its
        /// status changed.
        /// </summary>
        private void UpdateJobStepStatus(RelevantDateJobStepList jobSteps, RelevantDateJobStatus status)
        {
            jobSteps.SafeForEach(js => js.Status = status);
            jobSteps.SaveAll();
        }

        /// <summary>
        /// Runs one step group of a job and returns the number of documents it processed. It
        /// returns 0 when the job turns out to have nothing left or a cancel arrives after loading.
        /// </summary>
        private long ProcessJob(RelevantDateJob job)
        {
            // The stored total is read first. At the end it is overwritten with this baseline plus
            // this call's whole time, which replaces the per-chunk additions made inside the
            // loops, so this call is counted once.
            long oldElapsedMilliseconds = job.ElapsedTime;
            Stopwatch timer = Stopwatch.StartNew();

            RelevantDateJobStepDataAccess dataAccess = new RelevantDateJobStepDataAccess(this._currentSession.DataSourceName);

            //1. Find the logical step to execute
            if (job.Status == RelevantDateJobStatus.Pending)
            {
                job.Status = RelevantDateJobStatus.Processing;
                // Start and end times come from the database clock rather than the scheduler host.
                job.StartTime = dataAccess.GetDatabaseTime();
                job.Save();
            }
            RelevantDateJobStep step = RelevantDateJobStep.GetNextStep(_currentSession.DataSourceName, job.ID);
            // No next step means the job has nothing left, so it is closed as complete with zero
            // documents.
            if (step == null)
            {
                job.Status = RelevantDateJobStatus.Complete;
                job.EndTime = dataAccess.GetDatabaseTime();
                job.Save();
                return 0;
            }

            // if the step is adding new documents to the process list then we might want to be forced to do that first
            if (step.StepType == RelevantDateJobStepType.AddNewItemsToProcessList)
            {
                // The load step inserts missing metadata rows, which the step group below then
                // updates.
                this.LoadMissingItemsForJob(job, step);
            }

            // A cancel during loading stops here, before any steps are marked as processing.
            if (_cancelRequested)
                return 0;

            //2. the steps that apply are the ones that are in the same logical order as step found above
            RelevantDateJobStepList relevantSteps = RelevantDateJobStep.GetNextRelevantDateJobSteps(_currentSession.DataSourceName, job.ID);
            // An empty group is treated the same as having no next step: the job is completed.
            if (relevantSteps == null || relevantSteps.Count == 0)
            {
                job.Status = RelevantDateJobStatus.Complete;
                job.EndTime = dataAccess.GetDatabaseTime();
                job.Save();
                return 0;
            }

            //3. Process the steps
            long totalDocsProcessed = ProcessSteps(relevantSteps, job);

            //4. Update the job status based if these are the last of the steps
            RelevantDateJobStep updatedStep = RelevantDateJobStep.FromID(_currentSession.DataSourceName, relevantSteps[0].ID);
            // The first step is re-read from storage because ProcessSteps or the server may have
            // changed it. The job takes that status: Complete when the group finished, Processing
            // when it was cut short, or whatever value the server set.
            job.Status = updatedStep.Status;

            if (job.Status == RelevantDateJobStatus.Complete)
            {
                job.EndTime = dataAccess.GetDatabaseTime();
            }

            timer.Stop();
            job.ElapsedTime = oldElapsedMilliseconds + timer.ElapsedMilliseconds;

            job.Save();

            return totalDocsProcessed;
        }

        /// <summary>
        /// Marks the load step as processing, makes sure the cursor has a starting point, then
        /// fills in metadata up to the highest document ID present now.
        /// </summary>
        private void LoadMissingItemsForJob(RelevantDateJob job, RelevantDateJobStep step)
        {
            Stopwatch timer = Stopwatch.StartNew();
            this.NotifyBeginLoadingJob(job);
            this.UpdateJobStepStatus(step, RelevantDateJobStatus.Processing);

            // A cursor of 0 means a fresh start. It is set one below the lowest document ID, so
            // with a minimum of 1000 the cursor becomes 999.
            if (job.LastItemIDUpdated == 0)
            {
                job.LastItemIDUpdated = RelevantDateJob.GetMinDocumentIDForDocumentType(this._currentSession.DataSourceName, job.DocumentTypeID) - 1;
            }

            // The maximum is read once, so documents added during this pass fall outside its
            // target.
            long maximumDocID = RelevantDateJob.GetMaxDocumentIDForDocumentType(this._currentSession.DataSourceName, job.DocumentTypeID);
            this.SynchronizeClinicalMetaDataWithDocumentType(job, step.ID, maximumDocID);

            timer.Stop();
            TimeSpan elapsedTime = TimeSpan.FromMilliseconds(timer.ElapsedMilliseconds);
            WriteToDiagnosticConsole(String.Format("Loaded documents to process in {0:00}:{1:00}:{2:00}.{3:000}",
                (long)elapsedTime.TotalHours,
                elapsedTime.Minutes,
                elapsedTime.Seconds,
                elapsedTime.Milliseconds));
        }

        /// <summary>
        /// Each pass inserts rows for the range starting at the cursor, then advances the cursor by
        /// one chunk size and saves it. It stops at the maximum ID, on a cancel, or when the step
        /// is no longer processing.
        /// </summary>
        private void SynchronizeClinicalMetaDataWithDocumentType(RelevantDateJob job, Int64 stepID, Int64 maximumDocID)
        {
            Stopwatch timer = Stopwatch.StartNew();
            RelevantDateJobDataAccess relevantDateDataAccess = new RelevantDateJobDataAccess(this._currentSession.DataSourceName);
            bool allDocIdsProcessed = false;
            while (!allDocIdsProcessed && !_cancelRequested)
            {
                try
                {
                    IProcessingChunk processingChunk = _chunkLoadManager.GetNextChunk(job.DocumentTypeID); 
                    // Only the chunk's size is used here. With the cursor at 999 and a size of
                    // 5000, the range is 999 to 5999, and the cursor then moves to 5999.
                    Int64 maximumID = job.LastItemIDUpdated + processingChunk.ChunkSize;

                    long numProcessed = relevantDateDataAccess.InsertMissingClinicalMetaDataForDocumentType(job.DocumentTypeID, job.LastItemIDUpdated, maximumID);
                    // The timer restarts after each chunk, so each chunk's time is added to the
                    // job only once.
                    job.ElapsedTime += timer.ElapsedMilliseconds;
                    timer.Restart();
                    job.LastItemIDUpdated += processingChunk.ChunkSize;
                    job.Save();

                    // send progress notifications
                    if (numProcessed > 0L)
                    {
                        NotifyLoadingStatus(numProcessed, _chunkLoadManager.GetElapsedTime(!allDocIdsProcessed, job.DocumentTypeID));
                    }


                    // this is just an optimization to be able to break free of waiting for the Chunk manager to send us an empty chunk
                    allDocIdsProcessed = job.LastItemIDUpdated >= maximumDocID;

                    // getting a new instance on every loop, do that we we can see if the server has requested this to be cancelled
                    RelevantDateJobStep updatedStep = RelevantDateJobStep.FromID(this._currentSession.DataSourceName, stepID);

                    // allow our loop to get canceled by the web server.
                    if (updatedStep == null || updatedStep.Status != RelevantDateJobStatus.Processing)
                    {
                        allDocIdsProcessed = true;
                    }
                    else if (allDocIdsProcessed)
                    {
                        // The cursor is reset to 0 so ProcessSteps loads its chunks from the
                        // beginning. A value of 0 also means "fresh start" to the code above.
                        job.LastItemIDUpdated = 0;
                        job.Save();
                        updatedStep.Status = RelevantDateJobStatus.Complete;
                        updatedStep.Save();
                        
                    }
                }
                catch (DatabaseException hcex)
                {
                    // A timeout in the insert leaves the cursor where it was, so the next pass
                    // retries the same start with a new chunk. Once HandleTimeout returns 10 or
                    // less, processing is abandoned.
                    if (hcex.ContainsNativeErrorCode(DatabaseExceptionCode.Timeout) && !_cancelRequested)
                    {
                        if (_chunkLoadManager.HandleTimeout(job.DocumentTypeID) <= 10L)
                        {
                            // we are done... this just isn't working
                            WriteToDiagnosticConsole("Error: Block size to small.  Stopping processing.");
                            throw new Exception("Error: Block size to small.  Stopping processing.");
                        }
                    }
                    else
                    {
                        // Any other database error, or a timeout after a cancel request, goes up
                        // to Execute's handler.
                        throw hcex;
                    }
                }
            }
        }

        /// <summary>
        /// Runs every step in the group over chunks from the process manager and returns the number
        /// of documents updated. The group is completed only when the chunks run out.
        /// </summary>
        private long ProcessSteps(RelevantDateJobStepList jobSteps, RelevantDateJob job)
        {
            Stopwatch timer = Stopwatch.StartNew();
            NotifyBeginProcessingJob(job.DocumentTypeID);
            RelevantDateJobStepDataAccess dataAccess = new RelevantDateJobStepDataAccess(_currentSession.DataSourceName);

            // All steps must be Processing before the loop, because the loop stops as soon as the
            // first step's stored status is anything else.
            UpdateJobStepStatus(jobSteps, RelevantDateJobStatus.Processing);

            long totalNumProcessed = 0;

            // Chunks start at the saved cursor, so a group that was interrupted resumes after the
            // last chunk it saved.
            this._chunkProcessManager.LoadChunks(job.LastItemIDUpdated, job.DocumentTypeID);
            IProcessingChunk currentChunk = this._chunkProcessManager.GetNextChunk(job.DocumentTypeID);
            while (!_cancelRequested && currentChunk != null)
            {
                try
                {
                    NotifyProcessingChunk(currentChunk);
                    Int64 maximumID = currentChunk.MaximumID;
                    // A maximum of 0 marks an open-ended chunk, the "to the end" case in
                    // NotifyProcessingChunk. It is resolved to the current highest document ID for
                    // the type.
                    if(maximumID == 0)
                    {
                        maximumID = RelevantDateJob.GetMaxDocumentIDForDocumentType(this._currentSession.DataSourceName, job.DocumentTypeID);
                    }
                    long numProcessed = 0;

                    numProcessed = dataAccess.UpdateClinicalMetaData(jobSteps, _currentSession, job.DocumentTypeID, currentChunk.MinimumID, maximumID);
                    job.ElapsedTime += timer.ElapsedMilliseconds;
                    timer.Restart();
                    // The cursor moves to the chunk's upper bound and is saved along with the
                    // running count, so a restart skips finished chunks.
                    job.LastItemIDUpdated = maximumID;
                    job.ProcessedCount += numProcessed;
                    job.Save();

                    // send progress notifications
                    NotifyProcessingStatus(numProcessed, this._chunkProcessManager.GetElapsedTime(!currentChunk.EndOfChunk, job.DocumentTypeID));

                    totalNumProcessed += numProcessed;
                    currentChunk = _chunkProcessManager.GetNextChunk(job.DocumentTypeID);

                    // getting a new instance on every loop, do that we we can see if the server has requested this to be cancelled
                    RelevantDateJobStep step = RelevantDateJobStep.FromID(_currentSession.DataSourceName, jobSteps[0].ID);
                    // allow our loop to get canceled by the web server.
                    if (step == null || step.Status != RelevantDateJobStatus.Processing)
                    {
                        break;
                    }

                    // The group is completed only when the chunks are exhausted, no cancel is
                    // pending, and the step is still processing. Breaking out early leaves the
                    // statuses as they are.
                    if (!_cancelRequested && currentChunk == null)
                    {
                        // The cursor goes back to 0 so the next step group starts from the
                        // beginning.
                        job.LastItemIDUpdated = 0;
                        job.Save();
                        UpdateJobStepStatus(jobSteps, RelevantDateJobStatus.Complete);
                    }
                }
                catch (DatabaseException hcex)
                {
                    // Same timeout rule as the load loop: the current chunk is not advanced and is
                    // fetched again, until HandleTimeout returns 10 or less.
                    if (hcex.ContainsNativeErrorCode(DatabaseExceptionCode.Timeout) && !_cancelRequested)
                    {
                        if (_chunkProcessManager.HandleTimeout(job.DocumentTypeID) <= 10L)
                        {
                            // we are done... this just isn't working
                            WriteToDiagnosticConsole("Error: Block size to small.  Stopping processing.");
                            throw new Exception("Error: Block size to small.  Stopping processing.");
                        }
                    }
                    else
                    {
                        throw hcex;
                    }
                }
            }

            timer.Stop();
            TimeSpan elapsedTime = TimeSpan.FromMilliseconds(timer.ElapsedMilliseconds);
            WriteToDiagnosticConsole(String.Format("Processed {0} documents in {1:00}:{2:00}:{3:00}.{4:000}", 
                totalNumProcessed,
                (long)elapsedTime.TotalHours, 
                elapsedTime.Minutes, 
                elapsedTime.Seconds, 
                elapsedTime.Milliseconds));

            return totalNumProcessed;
        }

        /// <summary>
        /// Only sets the flag. The running database call finishes first, and the loops stop at
        /// their next check.
        /// </summary>
        public void OnCancel()
        {
            _cancelRequested = true;
        }
        #endregion

        /// <summary>
        /// Only minutes, seconds and milliseconds are shown: 3,725,000 ms, which is 1 h 2 min 5 s,
        /// prints as "02:05.000".
        /// </summary>
        private void NotifyLoadingStatus(Int64 docsProcessed, Int64 elapsedMilliseconds)
        {
            TimeSpan elapsedTime = TimeSpan.FromMilliseconds(elapsedMilliseconds);
            string message = String.Format("Loaded {0} documents in {1:D2}:{2:D2}.{3:D3}",
                docsProcessed,
                elapsedTime.Minutes,
                elapsedTime.Seconds,
                elapsedTime.Milliseconds);

            WriteToDiagnosticConsole(message);
        }
        private void NotifyProcessingStatus(Int64 docsProcessed, Int64 elapsedMilliseconds)
        {
            TimeSpan elapsedTime = TimeSpan.FromMilliseconds(elapsedMilliseconds);
            string message = String.Format("Processed {0} documents in {1:D2}:{2:D2}.{3:D3}", 
                docsProcessed, 
                elapsedTime.Minutes, 
                elapsedTime.Seconds, 
                elapsedTime.Milliseconds);

            WriteToDiagnosticConsole(message);
        }
        /// <summary>
        /// The message depends on which bounds are set: both bounds give a full range, a minimum
        /// alone gives an open-ended range, and neither gives only the size.
        /// </summary>
        private void NotifyProcessingChunk(IProcessingChunk chunk)
        {
            string message = String.Empty;
            if (chunk.MaximumID > 0 && chunk.MinimumID > 0)
            {
                message = String.Format("Processing {0} documents from {1} to {2}", chunk.ChunkSize, chunk.MinimumID, chunk.MaximumID);
            }
            else if (chunk.MinimumID > 0)
            {
                message = String.Format("Processing up to {0} documents from {1} to the end", chunk.ChunkSize, chunk.MinimumID);
            }
            else
            {
                message = String.Format("Processing up to {0} documents", chunk.ChunkSize);
            }

            WriteToDiagnosticConsole(message);
        }

        /// <summary>
        /// If the document type is not found, the name is left empty and only its ID identifies it
        /// in the message.
        /// </summary>
        private void NotifyBeginLoadingJob(RelevantDateJob job)
        {
            // get the names of some items for nicer progress information
            string documentTypeName = String.Empty;
            DocumentType theDocType = DocumentType.FromID(_currentSession.DataSourceName, job.DocumentTypeID);
            if (theDocType != null)
            {
                documentTypeName = theDocType.Name;
            }

            StringBuilder status = new StringBuilder();
            status.AppendFormat("Ensuring Clinically Relevant Date documents are synchronized for Document Type '{0}'({1})",
                             documentTypeName,
                             job.DocumentTypeID);
            this.UpdateProgressInformation(status.ToString());

            WriteToDiagnosticConsole(status.ToString());
        }
        /// <summary>
        /// Same as the loading notice, for the step-processing phase.
        /// </summary>
        private void NotifyBeginProcessingJob(long documentTypeID)
        {
            // get the names of some items for nicer progress information
            string documentTypeName = String.Empty;
            DocumentType theDocType = DocumentType.FromID(_currentSession.DataSourceName, documentTypeID);
            if (theDocType != null)
            {
                documentTypeName = theDocType.Name;
            }
            

            StringBuilder status = new StringBuilder();
            status.AppendFormat("Preparing to process Document Type '{0}'({1})",
                             documentTypeName,
                             documentTypeID);
            this.UpdateProgressInformation(status.ToString());

            WriteToDiagnosticConsole(status.ToString());
        }

        /// <summary>
        /// Progress goes to the scheduler only when Execute was given a reporter; log messages are
        /// written either way.
        /// </summary>
        private void UpdateProgressInformation(string status)
        {
            // update the scheduler with the current step, and status
            if (this._progressInfo != null)
            {
                SchedulerProgressInfo info = new SchedulerProgressInfo(status);
                _progressInfo.Report(info);
            }
        }
        /// <summary>
        /// Tags each message with the session ID and the task display name built in Execute, so
        /// messages written before Execute runs would fail without a session.
        /// </summary>
        private void WriteToDiagnosticConsole(string message)
        {
            HL7Writer.WriteMessage(message, _currentSession.ID, _taskDisplayName, LogLevel.Information);
        }
        private void WriteToDiagnosticConsole(string errorText, long errorCode)
        {
            HL7Writer.WriteError(errorText, errorCode, _currentSession.ID, _taskDisplayName, LogLevel.Error);
        }
    }
}

/*
 * Runs assigning-authority initialization steps over database tables in ID-range chunks and
 * records each run in a saved RootInitializer row. Each public entry point saves a task row for
 * its step and takes a lease lock keyed on that step. If no lock is returned it does no work and
 * returns 0. Otherwise it builds a data-access object and passes it to updateTable, which pulls
 * chunks from a ProcessingChunkManager until none remain or cancellation is requested. After each
 * chunk, updateTableChunk adds the chunk's time and record count to the task and saves it. Status
 * text goes to the optional progress reporter and to HL7Writer.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data.AssigningAuthorityInitializer;
using Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer.Interfaces;
using Meldanix.Core.MedicalRecords.Scheduler.Processing;
using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;
using Meldanix.Core.Scheduler;
using Meldanix.Data;
using Meldanix.Data.Exceptions;
using Meldanix.Data.Legacy;
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using BRARENEX.Interop.Utilities;
using Meldanix.Localization;
using FenteLor;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer
{
    internal class AssigningAuthorityInitializerTableProcessor
    {
        /// <summary>
        /// May be null because the constructor does not check it, so UpdateProgressInformation
        /// tests it before each report.
        /// </summary>
        private IProgress<ExecuteTaskProgressInfo> _progressInfo;
        private ILeaseLockProvider _leaseLockProvider;
        /// <summary>
        /// Not validated; passed to the ProcessingChunkManager and to every HL7Writer call.
        /// </summary>
        private string _taskDisplayName = string.Empty;

        public AssigningAuthorityInitializerTableProcessor(Session session, long taskID, string taskDisplayName, IProgress<ExecuteTaskProgressInfo> progress, ILeaseLockProvider leaseLockProvider)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(taskID, "taskID");
            Guard.VerifyArgumentNotNull(leaseLockProvider, "leaseLockProvider");

            this.Session = session;
            this.TaskID = taskID;
            this._taskDisplayName = taskDisplayName;
            this._progressInfo = progress;
            this._leaseLockProvider = leaseLockProvider;
        }

        private Session Session { get; }

        private long TaskID { get; }

        /// <summary>
        /// Returns the number of records updated, or 0 when the lock is not obtained. When the
        /// caller passes groupID 0 and the lock is obtained, groupID is set to the new task's ID so
        /// the caller can pass it to later steps. The task itself is still created with the
        /// incoming value.
        /// </summary>
        public long UpdateMedicalTable<PrimaryTable>(IAssigningAuthorityMetaData metaData, AssigningAuthorityInitializerStepType stepType, ref long groupID, CancellationToken cancelRequested)
            where PrimaryTable : DataObject, new()
        {
            RootInitializer task = new(Session.DataSourceName, TaskID, stepType, groupID);
            // Saved before the lock is requested, so a task row exists even when the lock is not
            // obtained and no work is done.
            task.Save();

            // The lock is keyed by the numeric step, so runs of the same step contend for one
            // lock. The using block releases it on return or on an exception.
            using (ILeaseLock lockObj = _leaseLockProvider.AcquireLock(LeaseLock.LockType.AssigningAuthorityInitializerLock, (long)task.ProcessingStep, new Actor(new InternalID<IActor>(Session.User.ID))))
            {
                long totalRecordsProcessed = 0;
                // A null lock means another holder has the step. The method returns 0 and leaves
                // groupID unchanged.
                if (lockObj != null)
                {
                    // Persists the lock on this metadata's default value before any rows are
                    // updated. It writes to the database only the first time on a given metadata
                    // instance.
                    metaData.LockDefaultValue();

                    if (groupID == 0)
                    {
                        groupID = task.ID;
                    }

                    MedicalTableUpdateDataAccess<PrimaryTable> da = new(Session.DataSourceName, metaData, stepType);
                    // Primary ID 0 means chunking covers the whole table rather than one keyset.
                    totalRecordsProcessed = updateTable(da, task, 0, cancelRequested);
                }

                return totalRecordsProcessed;
            }
        }

        /// <summary>
        /// One task row and one lock cover every standard keyset. groupID is passed by value, so it
        /// is only recorded on the task and never assigned.
        /// </summary>
        public long UpdateAutofillKeywordSets(IEnumerable<IAssigningAuthorityMetaData> metaDataList, long groupID, CancellationToken cancelRequested)
        {
            RootInitializer task = new(Session.DataSourceName, TaskID, AssigningAuthorityInitializerStepType.AutofillKeywordSets, groupID);
            task.Save();

            using (ILeaseLock lockObj = _leaseLockProvider.AcquireLock(LeaseLock.LockType.AssigningAuthorityInitializerLock, (long)task.ProcessingStep, new Actor(new InternalID<IActor>(Session.User.ID))))
            {
                long totalRecordsProcessed = 0;
                if (lockObj != null)
                {
                    foreach (Keyset keyset in Keyset.GetKeysets(Session.DataSourceName))
                    {
                        // Non-standard keysets are skipped entirely and contribute nothing to the
                        // total.
                        if (keyset.Standard)
                        {
                            totalRecordsProcessed += this.updateAutofillKeywordSet(keyset, metaDataList, task, cancelRequested);
                        }
                    }
                }

                return totalRecordsProcessed;
            }
        }

        /// <summary>
        /// Keeps only metadata flagged for initialization whose primary and assigning-authority
        /// keyword types are both in the keyset. For example, if a field's primary type is in the
        /// keyset but its authority type is not, that field is dropped. When no field remains, it
        /// returns 0 without creating data access or touching the task.
        /// </summary>
        private long updateAutofillKeywordSet(Keyset keyset, IEnumerable<IAssigningAuthorityMetaData> metaDataList, RootInitializer task, CancellationToken cancelRequested)
        {
            ICollection<IAssigningAuthorityMetaData> metaData = new List<IAssigningAuthorityMetaData>();
            foreach (IAssigningAuthorityMetaData md in metaDataList.Where(md => md.ProcessFieldInitialization))
            {
                if (keyset.KeywordTypes.ContainsID(md.PrimaryKeywordTypeID) && keyset.KeywordTypes.ContainsID(md.AssigningAuthorityKeywordTypeID))
                {
                    metaData.Add(md);
                }
            }

            if (metaData.Count == 0)
            {
                return 0;
            }

            AutofillKeywordSetUpdateDataAccess da = new AutofillKeywordSetUpdateDataAccess(this.Session, keyset, metaData);
            return updateTable(da, task, keyset.ID, cancelRequested);
        }

        /// <summary>
        /// Loops over chunks scoped by primaryID, which is 0 for a medical table or a keyset ID for
        /// an autofill keyset. Cancellation is checked only between chunks, so a chunk that has
        /// started runs to completion. The return value is the sum of the chunk counts.
        /// </summary>
        private long updateTable(IAssigningAuthorityInitializerDataAccess dataAccess, RootInitializer task, long primaryID, CancellationToken cancelRequested)
        {
            long totalRecordsProcessed = 0;
            Stopwatch overAllTimer = Stopwatch.StartNew();

            NotifyBeginProcessingTask(task.ProcessingStep);

            ProcessingChunkManager chunkManager = new ProcessingChunkManager(_taskDisplayName, this.Session.ID, true, (IProcessingChunkDataAccessor)dataAccess);
            // Chunks must be loaded before the first GetNextChunk call, and both calls use the
            // same primaryID.
            chunkManager.LoadChunks(0, primaryID);
            IProcessingChunk chunk = chunkManager.GetNextChunk(primaryID);
            while (!cancelRequested.IsCancellationRequested && chunk != null)
            {
                try
                {
                    NotifyProcessingChunk(chunk, task.ProcessingStep);
                    long processedCount = this.updateTableChunk(dataAccess, task, chunk);
                    totalRecordsProcessed += processedCount;

                    NotifyProcessingStatus(processedCount, chunkManager.GetElapsedTime(!chunk.EndOfChunk, primaryID), task.ProcessingStep);

                    chunk = chunkManager.GetNextChunk(primaryID);
                    // Complete and the database end time are written in the iteration that finds
                    // no further chunk. A cancellation seen after a chunk finishes marks the task
                    // Cancelled instead.
                    if (!cancelRequested.IsCancellationRequested && chunk == null)
                    {
                        task.Status = AssigningAuthorityInitializerStatus.Complete;
                        task.EndTime = dataAccess.GetDatabaseTime();
                        task.Save();
                    }
                    else if (cancelRequested.IsCancellationRequested)
                    {
                        task.Status = AssigningAuthorityInitializerStatus.Cancelled;
                        task.Save();
                    }
                }
                catch (DatabaseException exception)
                {
                    // A deadlock leaves chunk unchanged, so the next iteration retries the same
                    // chunk after HandleTimeout. Any other database error, or a deadlock after
                    // cancellation, is rethrown.
                    if (exception.ContainsNativeErrorCode(DatabaseExceptionCode.DeadLockVictim) && !cancelRequested.IsCancellationRequested)
                    {
                        // When the value returned by HandleTimeout is 10 or less, processing stops
                        // with an exception instead of retrying.
                        if (chunkManager.HandleTimeout(primaryID) <= 10)
                        {
                            this.WriteToDiagnosticConsole("Error: Block size to small.  Stopping processing.");
                            throw new Exception("Error: Block size to small.  Stopping processing.");
                        }
                    }
                    else
                    {
                        throw exception;
                    }
                }
            }

            overAllTimer.Stop();
            TimeSpan totalMeasure = TimeSpan.FromMilliseconds(overAllTimer.ElapsedMilliseconds);
            // Hours come from TotalHours, so a run longer than a day still prints correctly. For
            // example, 90,061,000 ms prints as 25:01:01.000.
            this.WriteToDiagnosticConsole(string.Format("Processed {0} {1} records in {2:00}:{3:00}:{4:00}.{5:000}", totalRecordsProcessed, task.ProcessingStep.LocalizeString(), (long)totalMeasure.TotalHours, totalMeasure.Minutes, totalMeasure.Seconds, totalMeasure.Milliseconds));

            return totalRecordsProcessed;
        }

        /// <summary>
        /// Converts the chunk into an ID range and updates it. A MaximumID of 0 falls back to the
        /// table's current maximum. If that is also 0 or less, long.MaxValue makes the range
        /// open-ended.
        /// </summary>
        private long updateTableChunk(IAssigningAuthorityInitializerDataAccess dataAccess, RootInitializer task, IProcessingChunk chunk)
        {
            Stopwatch chunkTimer = Stopwatch.StartNew();
            long maxID = chunk.MaximumID;
            if (maxID == 0)
            {
                maxID = dataAccess.GetMaximumIDForTable();
            }
            if(maxID <= 0)
            {
                maxID = long.MaxValue;
            }

            long chunkCount = dataAccess.UpdateTable(chunk.MinimumID, maxID);

            // Save the Task Details
            task.ElapsedTime += chunkTimer.ElapsedMilliseconds;
            // The task is saved after every chunk, so the accumulated counts and time survive a
            // later failure or cancellation.
            task.RecordCount += chunkCount;
            task.Save();

            return chunkCount;
        }

        /// <summary>
        /// Goes only to the diagnostic writer. Hours are dropped from the text, so 3,723,456 ms
        /// prints as 02:03.456.
        /// </summary>
        private void NotifyProcessingStatus(long recordsProcessed, long elapsedMilliseconds, AssigningAuthorityInitializerStepType stepType)
        {
            TimeSpan measure = TimeSpan.FromMilliseconds(elapsedMilliseconds);
            string progressUpdateStatus = String.Format("Processed {0} {1} records in {2:D2}:{3:D2}.{4:D3}", recordsProcessed, stepType.LocalizeString(), measure.Minutes, measure.Seconds, measure.Milliseconds);
            this.WriteToDiagnosticConsole(progressUpdateStatus);
        }

        private void NotifyProcessingChunk(IProcessingChunk chunk, AssigningAuthorityInitializerStepType stepType)
        {
            string progressUpdateStatus = string.Empty;

            // Chooses the message by which bounds are set: both bounds, a lower bound only (runs
            // to the end), or neither (size only).
            if (chunk.MaximumID > 0 && chunk.MinimumID > 0)
            {
                progressUpdateStatus = String.Format("Processing {0} {1} records from {2} to {3}", chunk.ChunkSize, stepType.LocalizeString(), chunk.MinimumID, chunk.MaximumID);
            }
            else if (chunk.MinimumID > 0)
            {
                progressUpdateStatus = String.Format("Processing up to {0} {1} records from {2} to the end", chunk.ChunkSize, stepType.LocalizeString(), chunk.MinimumID);
            }
            else
            {
                progressUpdateStatus = String.Format("Processing up to {0} {1} records", chunk.ChunkSize, stepType.LocalizeString());
            }

            UpdateProgressInformation(progressUpdateStatus);
            this.WriteToDiagnosticConsole(progressUpdateStatus);
        }

        private void NotifyBeginProcessingTask(AssigningAuthorityInitializerStepType stepType)
        {
            string progressUpdateStatus = "Preparing to process " + stepType.LocalizeString() + " Table";
            UpdateProgressInformation(progressUpdateStatus.ToString());
            this.WriteToDiagnosticConsole(progressUpdateStatus.ToString());
        }

        private void WriteToDiagnosticConsole(string message)
        {
            HL7Writer.WriteMessage(message, Session.ID, _taskDisplayName, LogLevel.Information);
        }

        private void WriteToDiagnosticConsole(string errorText, long errorCode)
        {
            HL7Writer.WriteError(errorText, errorCode, Session.ID, _taskDisplayName, LogLevel.Error);

        }

        /// <summary>
        /// Reports are skipped when the scheduler supplied no progress sink.
        /// </summary>
        private void UpdateProgressInformation(string status)
        {
            if (_progressInfo != null)
            {
                _progressInfo.Report(new SchedulerProgressInfo(status));
            }
        }
    }
}

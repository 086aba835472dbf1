/*
 * Runs and manages platter volume analyses for one session. Every operation reaches data access
 * and the current user through the session context's factory, and the context is the only state
 * the service holds. An immediate analysis runs under a job lock keyed by disk group and volume,
 * and its outcome is reduced to a result, abort reason and history number. Reports are reused when
 * their document is intact and rebuilt otherwise. The listing methods clamp their limits and
 * volume ranges before querying, and the job-control methods check the job number and hand the
 * change to data access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.Core.Locking;
using Meldanix.PlatterManagement.Core.Processors.Analysis;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.Services;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.PlatterManagement.Core.Services
{
    internal class AnalysisService : IAnalysisService
    {
        /// <summary>
        /// Session context supplying the factory for data access and lock managers, and the user
        /// whose ID and privileges the methods use.
        /// </summary>
        private IPMSessionContext _context;
        internal AnalysisService(IPMSessionContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Validates the settings, then performs the analysis before returning, but only if the
        /// lock for that disk group and volume can be taken; otherwise no analysis runs and the
        /// result reports an error.
        /// </summary>
        public void BeginRunAnalysis(AnalysisSettings settings, System.Threading.CancellationToken cancellation,
            IProgress<ProgressInfo> progress, out AnalysisResultInfo resultInfo)
        {
            settings.Validate();

            var jobLockManager = _context.Factory.GetJobLockManager();
            VolumeAnalyzerResults? results = null;

            // TryAcquireLock returns null when the lock cannot be had, and the using block
            // disposes the lock only after the analysis finishes, so the lock covers the whole
            // run.
            using (var lck = jobLockManager.TryAcquireLock(_context, JobLockKey.MakeCoreAnalysisKey(settings.DiskGroup, settings.Volume)))
            {
                if (lck != null)
                {
                    // The job is attributed to source None with the current user's ID as source
                    // number, matching how QueueAnalysisJob records queued jobs.
                    var jobConfig = new AnalysisJobConfiguration(_context, settings, AnalysisSource.None, _context.User.ID);
                    if (jobConfig.IsValid)
                    {
                        var analyzer = _context.Factory.Analysis.GetVolumeAnalyzer(jobConfig);
                        results = analyzer.PerformAnalysis(cancellation, progress);
                    }
                    else
                    {
                        // An invalid configuration still produces results: Error with
                        // AnalysisSettingUnknown and history number -1, without calling the
                        // analyzer.
                        results = new VolumeAnalyzerResults(AnalysisResult.Error,AnalysisAbortReason.AnalysisSettingUnknown,-1L);
                    }
                }
            }

            // The fallbacks apply only when results is still null, which happens when the lock was
            // not acquired, giving Error, Unknown and -1.
            resultInfo = new AnalysisResultInfo
            {
                Result = results?.Result ?? AnalysisResult.Error,
                AbortReason = results?.AbortReason ?? AnalysisAbortReason.Unknown,
                HistoryNumber = results?.HistoryNumber ?? -1L
            };
        }

        /// <summary>
        /// Returns the report number stored on the history entry when that document exists with
        /// status OK; otherwise builds, archives and records a new report.
        /// </summary>
        public void GenerateAnalysisReport(long analysisHistoryNum, out long reportNum)
        {
            Guard.VerifyArgumentGreaterThanZero(analysisHistoryNum, "AnalysisHistoryNum");
            var dataAccess = _context.Factory.GetAnalysisDataAccess();
            var historyEntry = dataAccess.GetHistoryEntryByID(analysisHistoryNum);
            Guard.VerifyArgumentNotNull(historyEntry);
            
            var documentDataAccess = _context.Factory.GetDocumentDataAccess();

            reportNum = historyEntry.ReportNum;
            // The property pattern also matches a null document, so a missing document, a document
            // in any other status or a stored number of 0 all lead to regeneration.
            if (reportNum == 0 
                || documentDataAccess.GetDocumentByID(reportNum) is not { Status: DocumentStatus.DS_DOC_OK } )
            {
                const SystemDocumentTypes docType = SystemDocumentTypes.PlatterManagementReportDocType;
                // The create privilege is checked only on the regeneration path, so a user without
                // it can still obtain an existing valid report.
                if (!_context.User.HasSystemDocTypePrivilege(DocumentPrivilege.Create, docType))
                {
                    throw new InvalidOperationException($"User ({_context.User.DisplayName}) does not have permission to create documents of type SYS Platter Management Reports");
                }
                    
                var builder = new AnalysisReportBuilder(_context, historyEntry);
                var newReportNum = builder.CreateAndArchiveReport();
                // Receives the new number, the number read earlier and the entry; if it returns
                // false, the entry is reread and its stored report number is returned instead of
                // the one just built.
                if (dataAccess.SetAnalysisReportNum(newReportNum, reportNum, analysisHistoryNum))
                {
                    reportNum = newReportNum;
                }
                else
                {
                    historyEntry = dataAccess.GetHistoryEntryByID(analysisHistoryNum);
                    reportNum = historyEntry.ReportNum;
                }
            }
        }

        /// <summary>
        /// Lists history rows for a disk group and volume range, filling in defaults for
        /// out-of-range arguments. Example: limit 0, start -5, end 0 become limit 1000 and volumes
        /// 1 to long.MaxValue.
        /// </summary>
        public void GetAnalysisHistory(long diskGroupNum, long volumeRangeStart, long volumeRangeEnd, long entryLimit, out ElementList analysisHistoryItems, out bool entryLimitReached)
        {
            if (entryLimit <= 0 || entryLimit > 1000)
            {
                entryLimit = 1000;
            }

            if (volumeRangeStart <= 0)
            {
                volumeRangeStart = 1;
            }

            if (volumeRangeEnd <= 0)
            {
                volumeRangeEnd = long.MaxValue;
            }

            // A reversed or equal range collapses to the single start volume, e.g. start 10 and
            // end 3 become 10 to 10.
            if (volumeRangeStart >= volumeRangeEnd)
            {
                volumeRangeEnd = volumeRangeStart;
            }


            analysisHistoryItems = new ElementList();
            var analysisDataAccess = _context.Factory.GetAnalysisDataAccess();
            var cnt = 0;
            // The counter runs one past the limit so the flag means that more rows exist. Example:
            // with limit 2 and three rows, two are added, the third makes cnt 3 and stops the
            // loop, and the flag is true; with exactly two rows it stays false.
            foreach (var history in analysisDataAccess.GetAnalysisHistory(diskGroupNum, volumeRangeStart, volumeRangeEnd))
            {
                cnt++;
                if (cnt > entryLimit)
                {
                    break;
                }

                // Item1 is the history record and Item2 the disk group name returned with it.
                analysisHistoryItems.Add(new AnalysisHistoryModel
                {
                    AnalysisHistoryNum = history.Item1.AnalysisHistoryNum,
                    DiskGroupName = history.Item2,
                    DiskGroupNumber = history.Item1.DiskGroupNum,
                    VolumeNumber = history.Item1.LogicalPlatterNum,
                    CopyNumber = history.Item1.PhysicalPlatterNum,
                    DateRun = history.Item1.AnalyzedOn,
                    AnalysisType = history.Item1.AnalysisType,
                    CompareCopy = history.Item1.CompareCopy,
                    Result = history.Item1.Result,
                }.BackingElement);
            }

            entryLimitReached = cnt > entryLimit;
        }

        /// <summary>
        /// Returns the detail rows of one history entry with its disk group name; an unknown
        /// history number or disk group fails in the guards before any rows are read.
        /// </summary>
        public void GetAnalysisHistoryDetails(long analysisHistoryNum, long entryLimit, out string diskGroupName, out ElementList analysisHistoryDetails, out bool entryLimitReached)
        {
            if (entryLimit <= 0 || entryLimit > 1000)
            {
                entryLimit = 1000;
            }


            var analysisDataAccess = _context.Factory.GetAnalysisDataAccess();
            var history = analysisDataAccess.GetHistoryEntryByID(analysisHistoryNum);
            Guard.VerifyArgumentNotNull(history, "AnalysisHistoryNum");

            var diskGroupDataAccess = _context.Factory.GetDiskgroupDataAccess();
            var diskGroup = diskGroupDataAccess.GetDiskgroup(history.DiskGroupNum);
            Guard.VerifyArgumentNotNull(diskGroup, "DiskGroup");

            diskGroupName = diskGroup.Name;
            entryLimitReached = false;
            analysisHistoryDetails = new ElementList();
            foreach (var entry in analysisDataAccess.GetDetailsForHistoryEntryEnumerable(analysisHistoryNum))
            {
                analysisHistoryDetails.Add(new AnalysisHistoryDetailsModel
                {
                    AnalysisHistoryNumber = entry.AnalysisHistoryNum,
                    FilePath = entry.FilePath,
                    PhysicalPlatterNum = entry.PhysicalPlatterNum,
                    ErrorType = entry.ErrorType,
                    Repaired = entry.Repaired, 
                    AnalysisError = entry.AnalysisError,
                }.BackingElement);

                // Unlike GetAnalysisHistory, the flag is set as soon as the list reaches the
                // limit, so exactly entryLimit rows also report true even if none remain.
                if (analysisHistoryDetails.LongCount() >= entryLimit)
                {
                    entryLimitReached = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Lists queued auto-analysis jobs. A state of -1 or InProcess selects jobs in every state;
        /// any other value must be a defined AnalysisJobState or the call throws.
        /// </summary>
        public void GetAutoAnalysisProcessingJobs(long entryLimit, AnalysisJobState analysisJobState, long diskGroupNum,
            long volumeRangeStart, long volumeRangeEnd, out ElementList analysisJobs, out bool entryLimitReached)
        {
            var getAllJobs = (long) analysisJobState is -1 or (long) AnalysisJobState.InProcess;
            if (!Enum.IsDefined(typeof(AnalysisJobState), analysisJobState) && !getAllJobs)
            {
                throw new PlatterManagementException("Invalid Analysis Job State selection");
            }
            
            if (entryLimit <= 0 || entryLimit > 1000)
            {
                entryLimit = 1000;
            }

            if (volumeRangeStart <= 0)
            {
                volumeRangeStart = 1;
            }

            if (volumeRangeEnd <= 0)
            {
                volumeRangeEnd = long.MaxValue;
            }

            if (volumeRangeStart >= volumeRangeEnd)
            {
                volumeRangeEnd = volumeRangeStart;
            }

            entryLimitReached = false;
            analysisJobs = new ElementList();
            var analysisDataAccess = _context.Factory.GetAnalysisDataAccess();
            IEnumerable<Tuple<AnalysisJob,string>> jobs;
            // A disk group of 0 or less queries the whole queue, and the clamped volume range is
            // then not used.
            if (diskGroupNum <= 0)
            {
                jobs = getAllJobs
                    ? analysisDataAccess.GetAutoAnalysisQueue()
                    : analysisDataAccess.GetAutoAnalysisQueueWithState(analysisJobState);
            }
            else
            {
                jobs = getAllJobs
                    ? analysisDataAccess.GetAutoAnalysisQueueInVolumeRange(diskGroupNum, volumeRangeStart, volumeRangeEnd)
                    : analysisDataAccess.GetAutoAnalysisQueueInVolumeRange(diskGroupNum, volumeRangeStart, volumeRangeEnd, analysisJobState);
            }

            foreach (var job in jobs)
            {
                analysisJobs.Add(new AnalysisJobModel
                {
                    AnalysisJobNum = job.Item1.AnalysisJobNum,
                    DiskGroupName = job.Item2,
                    DiskGroupNumber = job.Item1.DiskGroupNum,
                    VolumeNumber = job.Item1.LogicalPlatterNum,
                    CopyNumber = job.Item1.PhysicalPlatterNum,
                    TimeQueued = job.Item1.TimeQueued,
                    AnalysisType = job.Item1.AnalysisType,
                    CompareCopy = job.Item1.CompareCopy,
                    LastAttempt = job.Item1.LastAttempt,
                    LastAbortReason = job.Item1.LastAbortReason,
                    Disabled = job.Item1.Disabled,
                }.BackingElement);
                // Same at-limit rule as the detail listing: reaching entryLimit rows sets the
                // flag, whether or not more jobs follow.
                if (analysisJobs.LongCount() >= entryLimit)
                {
                    entryLimitReached = true;
                    break;
                }
            }

        }

        /// <summary>
        /// Only the job number is checked here; jobInState is the value data access returns for the
        /// hold.
        /// </summary>
        public void HoldAnalysisJob(long analysisJobNum, out bool jobInState)
        {
            Guard.VerifyArgumentGreaterThanZero(analysisJobNum, "AnalysisJobNum");

            var analysisDataAccess = _context.Factory.GetAnalysisDataAccess();
            jobInState = analysisDataAccess.HoldAnalysisJob(analysisJobNum);
        }

        /// <summary>
        /// Validates the settings and inserts a job built from them, returning the number the
        /// insert produces; no job lock is taken when queueing.
        /// </summary>
        public void QueueAnalysisJob(AnalysisSettings analysisSettings, out long analysisJobNum)
        {
            analysisSettings.Validate();
            var analysisDataAccess = _context.Factory.GetAnalysisDataAccess();
            analysisJobNum = analysisDataAccess.InsertAnalysisJob(new AnalysisJob
            {
                DiskGroupNum = analysisSettings.DiskGroup,
                LogicalPlatterNum = analysisSettings.Volume,
                PhysicalPlatterNum = analysisSettings.AnalyzeCopy,
                CompareCopy = analysisSettings.AgainstCopy,
                AnalysisType = analysisSettings.AnalysisType,
                AnalysisFlags = analysisSettings.Flags,
                AnalysisChecksumType = analysisSettings.ChecksumType,
                SourceType = AnalysisSource.None,
                SourceNum = _context.User.ID
            });

        }

        /// <summary>
        /// Counterpart of HoldAnalysisJob, with the same check on the job number and the same
        /// pass-through of the data-access result.
        /// </summary>
        public void ReleaseAnalysisJobHold(long analysisJobNum, out bool jobInState)
        {
            Guard.VerifyArgumentGreaterThanZero(analysisJobNum, "AnalysisJobNum");

            var analysisDataAccess = _context.Factory.GetAnalysisDataAccess();
            jobInState = analysisDataAccess.ReleaseAnalysisJobHold(analysisJobNum);
        }

        /// <summary>
        /// removedAnalysisJob is the value returned by the delete for a job number greater than
        /// zero.
        /// </summary>
        public void RemoveAnalysisJob(long analysisJobNum, out bool removedAnalysisJob)
        {
            Guard.VerifyArgumentGreaterThanZero(analysisJobNum, "AnalysisJobNum");

            var analysisDataAccess = _context.Factory.GetAnalysisDataAccess();
            removedAnalysisJob = analysisDataAccess.DeleteAnalysisJob(analysisJobNum);
        }
    }
}

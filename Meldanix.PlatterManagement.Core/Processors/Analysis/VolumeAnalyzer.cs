/*
 * Runs one analysis pass over a logical volume. It selects the physical copies from the
 * configuration, aborts on unsupported platter types, mounts each copy and then passes every file
 * listed for the volume to a per-file analyzer in parallel. All files share one JobState holding
 * the cancel token, the pool of per-thread resources, the volume access and the mounted copies,
 * and problems collect in its FailedFiles. Afterwards the run is recorded as a completed or an
 * aborted history entry, with mount failures added to the file failures, and the outcome is
 * returned as a VolumeAnalyzerResults.
 */
namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    using Meldanix.Common.Core.Model.PlatterManagement;
    using Meldanix.Localization;
    using Meldanix.PlatterManagement.Core.PlatterAccess;
    using Meldanix.PlatterManagement.DataAccess.Interfaces;
    using Meldanix.PlatterManagement.DataObjects;
    using FenteLor;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    internal class VolumeAnalyzer : IVolumeAnalyzer
    {
        internal VolumeAnalyzer(IPMSessionContext context, AnalysisJobConfiguration configuration)
        {
            // Works on a clone of the caller's context, labelled for analysis.
            _context = context.Clone($"Analysis - ");
            _configuration = configuration;
        }

        /// <summary>
        /// Performs the analysis on all files of the given analysis type that are in the files table for the given logical platter
        /// </summary>
        /// <param name="cancelToken">Cancellation Token</param>
        /// <param name="progress">Optional progress reporting</param>
        /// <param name="parallelism">The level of parallelism to utilize when analyzing files</param>
        /// <returns>Whether or not the analysis was completed</returns>
        public VolumeAnalyzerResults PerformAnalysis(CancellationToken cancelToken, IProgress<ProgressInfo> progress = null, int parallelism = 1)
        {
            // Timing starts before platter lookup and mounting, so the recorded elapsed seconds
            // include that setup.
            _stopwatch.Start();
            // Values below 1, such as 0 or -4, become 1, so at least one file is processed at a
            // time.
            parallelism = Math.Max(parallelism, 1);

            // enumerate all platters for the logical platter
            IAnalysisDataAccess analysisDataAccess = _context.Factory.GetAnalysisDataAccess();
            IEnumerable<PhysicalPlatter> platters = GetPhysicalPlatters();
            _context.Logger.FileTab.SetData("", _configuration.DiskGroupNum, _configuration.LogicalPlatterNum);
            _context.Logger.FileTab.Write($"Processing {AnalysisJobString}");

            // check if any of the platter are FileNet or 3rdPartyECM platters (unsupported platter)
            PhysicalPlatter firstUnsupportedPlatter = platters.FirstOrDefault(p => p.Is3rdPartyECM || p.IsFileNet);
            if (firstUnsupportedPlatter != null)
            {
                AbortDueToUnsupportedPlatter(analysisDataAccess, firstUnsupportedPlatter);
                // No history entry is written on this path, hence NoHistory; the helper aborts the
                // job when there is one.
                return new VolumeAnalyzerResults(AnalysisResult.PMProbFound, AnalysisAbortReason.UnsupportedPlatter, VolumeAnalyzerResults.NoHistory);
            }

            // Get Volume Access
            IDGVolumeAccess dgLogicalPlatterAccess = _context.Factory.GetAccessProvider().GetVolumeAccessLatestPlatterPaths(_configuration.DiskGroupNum, _configuration.LogicalPlatterNum);

            // Each pooled resource is created from this analysis context and the configured
            // checksum type.
            DisposableObjectPool<AnalysisPerThreadResources> resourcePool = new DisposableObjectPool<AnalysisPerThreadResources>(() => new AnalysisPerThreadResources(_context, _configuration.ChecksumType));

            // Copies that fail to mount are skipped and recorded in _mountFailures.
            List<IMountedPlatterAccess> validPlatters = MountPlatters(dgLogicalPlatterAccess, platters);

            // Aborts only when a mount failed and fewer than two copies remain: 3 copies with 1
            // failure leave 2 and the run continues, while 2 copies with 1 failure leave 1 and it
            // aborts. Without failures, a single copy is allowed.
            if (_mountFailures.Any() && validPlatters.Count < 2)
            {
                AbortDueToMountFailure(analysisDataAccess);
                return new VolumeAnalyzerResults(AnalysisResult.PMProbFound, AnalysisAbortReason.MountFailure, VolumeAnalyzerResults.NoHistory);
            }

            // A lone copy has nothing to compare against, so only existence is checked, and the
            // job object is set to report the type actually used.
            if (validPlatters.Count() == 1 && _configuration.AnalysisType != AnalysisType.ExistenceOnly)
            {
                // Log warning mesage and switch analysis type
                _context.Logger.FileTab.Write($"Only one copy exists for volume [{_configuration.DiskGroupNum}:{_configuration.LogicalPlatterNum}]; switching Analysis Type to Existence Only");
                _configuration.AnalysisType = AnalysisType.ExistenceOnly;

                if (_configuration.AnalysisJob != null)
                {
                    _configuration.AnalysisJob.AnalysisType = AnalysisType.ExistenceOnly;
                }
            }

            VolumeAnalyzerResults results;

            using (var state = new JobState(_configuration, cancelToken, resourcePool, dgLogicalPlatterAccess, validPlatters))
            {
                // for each file on the logical platter, analyze
                _filesAnalyzed = 0;
                // The floor of 1 keeps the progress calculation below from dividing by zero on an
                // empty volume.
                _filesOnVolume = Math.Max(analysisDataAccess.GetUniqueFileCountByVolume(_configuration.DiskGroupNum, _configuration.LogicalPlatterNum), 1);
                // The query results stay open while the parallel loop reads files from them.
                using (IDisposableResults<itemdatapage> disposableResults = analysisDataAccess.GetFilesByVolume(_configuration.DiskGroupNum, _configuration.LogicalPlatterNum))
                {
                    ParallelWithImpersonation.ForEach(disposableResults.Results, new ParallelOptions { MaxDegreeOfParallelism = parallelism }, (file, loopState) =>
                    {
                        // Marks the run aborted so it is logged as canceled, and stops the loop
                        // from taking further files.
                        if (state.CancelToken.IsCancellationRequested)
                        {
                            state.Aborted = true;
                            loopState.Stop();
                            return;
                        }

                        var fileName = file.filepath;
                        var fileState = new AnalysisFileState(state, new DGFileID(_configuration.DiskGroupNum, _configuration.LogicalPlatterNum, fileName));

                        // Nothing is read back from AnalyzeFile here; outcomes are taken from
                        // state.FailedFiles after the loop.
                        IFileAnalyzer fileAnalyzer = _context.Factory.Analysis.GetFileAnalyzer(state, fileState);
                        fileAnalyzer.AnalyzeFile();

                        // The lock serialises the count and the report: with 250 files on the
                        // volume, after 50 files progress is 50 * 100 / 250 = 20 percent, capped
                        // at 100.
                        lock (_progressLock)
                        {
                            _filesAnalyzed++;
                            progress?.Report(new ProgressInfo((int)Math.Min(_filesAnalyzed * 100 / _filesOnVolume, 100)));
                        }
                    });
                }

                // get the count of repaired files
                long repairedFilesCount = state.FailedFiles.Count(file => file.Repaired);

                // A canceled run is recorded as aborted with PMProbFound, whether or not any
                // problems were found.
                if (state.Aborted)
                {
                    LogAbortedAnalysis(AnalysisAbortReason.OperationCanceled, repairedFilesCount > 0, state.FailedFiles);
                    _context.Logger.FileTab.Write($"Canceled {AnalysisJobString}");
                    results = new VolumeAnalyzerResults(AnalysisResult.PMProbFound, AnalysisAbortReason.OperationCanceled, VolumeAnalyzerResults.NoHistory);
                }
                else
                {
                    // TR 117330: We allow repaired files if they passed analysis
                    bool success = state.FailedFiles.Count == repairedFilesCount;

                    // Success needs every failure entry to be marked repaired: 3 failures with 3
                    // repaired count as success, while 3 with 2 repaired do not. Mount failures
                    // are weighed separately in LogCompletedAnalysis.
                    var historyEntry = LogCompletedAnalysis(success, repairedFilesCount > 0, state.FailedFiles);
                    AnalysisAbortReason abortReason;
                    // A null entry means the database write failed, so the run is logged again as
                    // aborted with DatabaseFailure.
                    if (historyEntry != null)
                    {
                        _context.Logger.FileTab.Write(
                            $"Completed {AnalysisJobString}: {_filesAnalyzed} files checked, {state.FailedFiles.Count} problems detected, {repairedFilesCount} problems repaired");
                        abortReason = AnalysisAbortReason.None;
                    }
                    else
                    {
                        LogAbortedAnalysis(AnalysisAbortReason.DatabaseFailure, repairedFilesCount > 0, state.FailedFiles);
                        var errorMessage = $"Aborted {AnalysisJobString}: an error occurred while recording the analysis results";
                        _context.Logger.LogError(errorMessage);
                        _context.Logger.LogDatabaseFailure(errorMessage);
                        state.Aborted = true;

                        abortReason = AnalysisAbortReason.DatabaseFailure;
                    }

                    // With no recorded entry, the result falls back to PMProbFound and the history
                    // number to NoHistory.
                    results = new VolumeAnalyzerResults(historyEntry?.Result ?? AnalysisResult.PMProbFound, abortReason, historyEntry?.AnalysisHistoryNum ?? VolumeAnalyzerResults.NoHistory);
                }
            } // state disposed, mounted platters dismounted

            return results;
        }

        // PRIVATE METHODS
        //functional private methods
        private List<IMountedPlatterAccess> MountPlatters(IDGVolumeAccess volumeAccess, IEnumerable<PhysicalPlatter> platters)
        {
            var mountdPlatters = new List<IMountedPlatterAccess>();
            
            foreach (var platter in platters)
            {
                var access = _context.Factory.GetMounting().MountSpecificPlatter(volumeAccess, platter.GetDGPlatterID(), false);
                // A null from MountSpecificPlatter counts as a failure, which is logged, kept in
                // _mountFailures as information only and reported against the volume.
                if (access != null)
                {
                    mountdPlatters.Add(access);
                }
                else
                {
                    var errorText = string.Format("Failed to mount platter [{0}:{1}:{2}]", platter.DiskgroupId, platter.LogicalPlatterId, platter.ID);
                    _context.Logger.FileTab.SetData(platter.LastUsedDrive, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID);
                    _context.Logger.LogError(errorText);
                    string message = Strings.GetString("STR_PM_ANALYSIS_FAILED_TO_MOUNT_PLATTER", new object[] { platter.DiskgroupId, platter.LogicalPlatterId, platter.ID });
                    _mountFailures.Add(new AnalysisHistoryDetails(platter.LastUsedDrive, platter.ID, AnalysisErrorType.InformationOnly, false, message));
                    _context.Logger.LogDatabaseFailure(platter.GetDGVolumeID(), message);
                }
            }

            return mountdPlatters;
        }

        private void AbortDueToMountFailure(IAnalysisDataAccess analysisDataAccess)
        {
            // Ad hoc runs have no job to abort, so only the logs are written.
            if (_configuration.AnalysisJob != null)
            {
                analysisDataAccess.AbortAnalysisJob(_configuration.AnalysisJob, AnalysisAbortReason.MountFailure, null);
            }

            string errorText = $"Aborted {AnalysisJobString}: failed to mount one or more platters and not enough platters remained to perform analysis";
            _context.Logger.FileTab.SetData("", _configuration.DiskGroupNum, _configuration.LogicalPlatterNum);
            _context.Logger.LogError(errorText);
            _context.Logger.LogDatabaseFailure(new DGVolumeID(_configuration.DiskGroupNum, _configuration.LogicalPlatterNum), errorText);
        }

        private void AbortDueToUnsupportedPlatter(IAnalysisDataAccess analysisDataAccess, PhysicalPlatter platter)
        {
            if (_configuration.AnalysisJob != null)
            {
                analysisDataAccess.AbortAnalysisJob(_configuration.AnalysisJob, AnalysisAbortReason.UnsupportedPlatter, null);
            }

            // ECM is checked first, so a platter flagged as both is reported as Third Party ECM.
            string platterSubtype = platter.Is3rdPartyECM ? "Third Party ECM":"FileNet";
            string errorText = $"Aborted {AnalysisJobString}: unsupported platter type for platter [{platter.DiskgroupId}:{platter.LogicalPlatterId}:{platter.ID}] ({platterSubtype})";
            _context.Logger.FileTab.SetData(platter.LastUsedDrive, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID);
            _context.Logger.LogError(errorText);
            _context.Logger.LogDatabaseFailure(platter.GetDGVolumeID(), errorText);
        }

        private void LogAbortedAnalysis(AnalysisAbortReason abortReason, bool performedRepairs, IEnumerable<AnalysisHistoryDetails> failedFiles)
        {
            // Aborted runs always carry PMProbFound, with elapsed time measured up to this point.
            _stopwatch.Stop();
            // Integer division truncates, so 2999 ms is recorded as 2 seconds.
            AnalysisHistory historyEntry = CreateHistoryEntry(_context.GetDataSourceTime(), AnalysisResult.PMProbFound, performedRepairs, _stopwatch.ElapsedMilliseconds / 1000, _filesOnVolume, _filesAnalyzed);
            if (_configuration.AnalysisJob != null)
            {
                // Mount failures are appended to the file failures so that both are stored with
                // the history entry.
                _context.Factory.GetAnalysisDataAccess().AbortAnalysisJob(_configuration.AnalysisJob, abortReason, historyEntry, failedFiles.Concat(_mountFailures));
            }
            else
            {
                _context.Factory.GetAnalysisDataAccess().RecordAnalysisResult(historyEntry, failedFiles.Concat(_mountFailures));
            }
        }

        // returns the history entry we were able to successfully record
        private AnalysisHistory LogCompletedAnalysis(bool success, bool performedRepairs, IEnumerable<AnalysisHistoryDetails> failedFiles)
        {

            _stopwatch.Stop();
            var recorded = false;

            
            var overall = AnalysisResult.PMFailed;
            // if some files failed to mount, we set the results to overall failure (no probs found) / overall success (probs found)
            if (_mountFailures.Any())
            {
                // With mount failures the result is one of the overall variants, and without them
                // it is plain all-OK or failed; for example, success with one unmounted copy gives
                // PMProbFoundOverallSuccess.
                overall = success ? AnalysisResult.PMProbFoundOverallSuccess : AnalysisResult.PMProbFoundOverallFailure;
            }
            else
            {
                overall = success ? AnalysisResult.PMAllOK : AnalysisResult.PMFailed;
            }

            AnalysisHistory historyEntry = CreateHistoryEntry(_context.GetDataSourceTime(), overall, performedRepairs, _stopwatch.ElapsedMilliseconds / 1000, _filesOnVolume, _filesAnalyzed);
            if (_configuration.AnalysisJob != null)
            {
                recorded = _context.Factory.GetAnalysisDataAccess().CompleteAnalysisJob(_configuration.AnalysisJob, historyEntry, failedFiles.Concat(_mountFailures));
            }
            else
            {
                recorded = _context.Factory.GetAnalysisDataAccess().RecordAnalysisResult(historyEntry, failedFiles.Concat(_mountFailures));
            }

            // Null tells PerformAnalysis that the write failed, which it treats as a database
            // failure.
            if (!recorded)
            {
                return null;
            }

            return historyEntry;
        }

        private AnalysisHistory CreateHistoryEntry(DateTime analyzedOn, AnalysisResult result, bool performedRepairs, long elapsedSeconds, long filesOnVolume, long filesAnalyzed)
        {
            // AnalysisType here reflects any switch to ExistenceOnly made in PerformAnalysis.
            return new AnalysisHistory(
                _configuration.DiskGroupNum,
                _configuration.LogicalPlatterNum,
                _configuration.PhysicalPlatterNum,
                _configuration.CompareCopy,
                _configuration.AnalysisType,
                _configuration.Flags,
                _configuration.ChecksumType,
                analyzedOn,
                result,
                performedRepairs,
                _configuration.SourceType,
                _configuration.SourceNum,
                elapsedSeconds,
                filesOnVolume,
                filesAnalyzed);
        }

        // return the specific platter(s) we want to work with
        private IEnumerable<PhysicalPlatter> GetPhysicalPlatters()
        {
            // Selection order is the compare pair, then a single copy, then every copy that is
            // created and not deleted.
            IDiskgroupDataAccess dgDataAccess = _context.Factory.GetDiskgroupDataAccess();

            // include CompareCopy as the second copy, if specified
            if (_configuration.CompareCopy != 0)
            {
                // With a compare copy set, exactly two platters are returned, the configured copy
                // and the compare copy, and their created or deleted flags are not checked.
                IPhysicalPlatterDataAccess platterDataAccess = _context.Factory.GetPhysicalPlatterDataAccess();
                return new List<PhysicalPlatter>
                        {
                            platterDataAccess.GetPlatter(_configuration.DiskGroupNum, _configuration.LogicalPlatterNum, _configuration.PhysicalPlatterNum),
                            platterDataAccess.GetPlatter(_configuration.DiskGroupNum, _configuration.LogicalPlatterNum, _configuration.CompareCopy)
                        };
            }
            // OW only include the one specific platter, if specified
            if (_configuration.PhysicalPlatterNum != 0)
            {
                // Only this copy is analyzed; with one copy and no mount failure, PerformAnalysis
                // switches to existence only.
                IPhysicalPlatterDataAccess platterDataAccess = _context.Factory.GetPhysicalPlatterDataAccess();
                return new List<PhysicalPlatter>
                        {
                            platterDataAccess.GetPlatter(_configuration.DiskGroupNum, _configuration.LogicalPlatterNum, _configuration.PhysicalPlatterNum)
                        };
            }
            // OW get all platters for the logical platter
            return dgDataAccess.GetPhysicalPlattersForLogicalPlatter(_configuration.DiskGroupNum, _configuration.LogicalPlatterNum, false).Where(platter => platter.PlatterCreated && !platter.PlatterDeleted);
        }

        private string AnalysisJobString
        {
            get
            {
                //if it's an ad hoc run, there's no AnalysisJob
                if (_analysisJobString == null)
                {
                    // Computed once and then reused; it names the job number, or reads "ad hoc
                    // job" when there is no job.
                    _analysisJobString = _configuration.AnalysisJob != null
                        ? $"job {_configuration.AnalysisJob.AnalysisJobNum}"
                        : "ad hoc job";
                }

                return _analysisJobString;
            }
        }
        // PRIVATE
        private readonly object _progressLock = new object();
        /// <summary>
        /// Filled by MountPlatters and appended to the details of every history record.
        /// </summary>
        private List<AnalysisHistoryDetails> _mountFailures = new List<AnalysisHistoryDetails>();
        private Stopwatch _stopwatch = new Stopwatch();
        private IPMSessionContext _context;
        private AnalysisJobConfiguration _configuration;
        private string _analysisJobString;
        /// <summary>
        /// At least 1 once PerformAnalysis has counted the files; it is the progress denominator
        /// and is stored in history.
        /// </summary>
        private long _filesOnVolume;
        private long _filesAnalyzed;
    }
}

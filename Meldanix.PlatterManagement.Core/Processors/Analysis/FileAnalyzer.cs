/*
 * Checks each mounted copy of one file's volume for the file, using a context and file access
 * taken from the job's resource pool. Missing copies are recorded as failures and handed to the
 * repairer as a single batch. Sizes are read from the copies that hold the file, and a size
 * mismatch is reported. For ENHANCED and EXTENDED analysis, one section is then passed to the
 * segmented analyzer along with those copies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Localization;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    /// <summary>
    /// Analyzes one file on every mounted copy of its volume: a copy without the file is
    /// repaired where the repairer can; the copies that hold it are compared by size, and for
    /// ENHANCED and EXTENDED analysis by the hashes of a random section or of the whole file.
    /// </summary>
    internal class FileAnalyzer : IFileAnalyzer
    {
        /// <summary>Length of the section an ENHANCED analysis compares.</summary>
        private const long EnhancedSectionLength = 64 * 1024;

        private readonly JobState _jobState;
        private readonly AnalysisFileState _fileState;
        private readonly IFileRepairer _repairer;
        private readonly ISegmentedFileAnalyzer _segmentedFileAnalyzer;

        public FileAnalyzer(JobState jobState, AnalysisFileState fileState, IFileRepairer repairer, ISegmentedFileAnalyzer segmentedFileAnalyzer)
        {
            _jobState = jobState;
            _fileState = fileState;
            _repairer = repairer;
            _segmentedFileAnalyzer = segmentedFileAnalyzer;
        }

        public void AnalyzeFile()
        {
            string path = _fileState.FileID.FilePath;
            AnalysisType type = _jobState.Configuration.AnalysisType;
            var copiesWithFile = new ConcurrentBag<IMountedPlatterAccess>();
            var copiesToRepair = new ConcurrentBag<PlatterAndFullFilePath>();
            var sizes = new List<AnalysisInfo>();

            // Disposing the wrapper at the end of the block returns the per-thread resources to
            // the pool, so every step below shares one borrowed set.
            using (DisposableResource<AnalysisPerThreadResources> resource = _jobState.ResourcePool.GetObjectDisposable())
            {
                AnalysisPerThreadResources resources = resource.Resource;
                foreach (IMountedPlatterAccess platter in _jobState.Platters)
                {
                    IPMSessionContext context = resources.GetContext(path, platter);
                    DGFileInfo fileInfo = new DGFileInfo(new DGFileID(platter.DiskgroupNum, platter.VolumeNum, path), 0, -1, 0, 0);
                    string fullPath = (string)platter.FormatPath(context, fileInfo);
                    // A missing copy is recorded both on the file state, as repairable, and in the
                    // job's failed files, and is queued with its full path; continue skips the
                    // size read, since there is nothing to measure.
                    if (!platter.Exists(context, fileInfo))
                    {
                        var details = new AnalysisHistoryDetails(path, platter.PlatterNum, AnalysisErrorType.DatabaseMissingFile, false,
                            Strings.GetString("STR_PM_ANALYSIS_FILE_MISSING", new object[] { path }));
                        _fileState.SetRepairableFileError(platter.PlatterNum, details);
                        _jobState.FailedFiles.Add(details);
                        copiesToRepair.Add(new PlatterAndFullFilePath(platter.PlatterAccess, fullPath));
                        continue;
                    }
                    copiesWithFile.Add(platter);
                    // NONE and ExistenceOnly stop at the existence check, so no sizes are gathered
                    // and the later size and section steps have nothing to act on.
                    if (type != AnalysisType.NONE && type != AnalysisType.ExistenceOnly)
                    {
                        try
                        {
                            // If the size read throws IOException, the copy stays in
                            // copiesWithFile but adds no size, so sizes can hold fewer entries
                            // than there are copies.
                            sizes.Add(new AnalysisInfo(resources.FileAccessImpl.GetFileSize(context.Logger, fullPath)));
                        }
                        catch (IOException e)
                        {
                            resources.Logger.LogError(e);
                            _jobState.FailedFiles.Add(new AnalysisHistoryDetails(path, platter.PlatterNum, AnalysisErrorType.ReadError, false, e.Message));
                        }
                    }
                }

                if (copiesToRepair.Any())
                {
                    // Uncommitted batches are queried only when some copy needs repair.
                    HashSet<long> uncommittedBatches = resources.Context.Factory.GetAnalysisDataAccess()
                        .GetUncommittedBatchesForVolume(_fileState.FileID.DiskGroupNum, _fileState.FileID.LogicalPlatterNum);
                    if (_repairer.RepairFile(resources.Context, _jobState.VolumeAccess, _fileState.FileID, uncommittedBatches, copiesToRepair))
                    {
                        // RepairFile returns one result for the whole set, so every queued copy is
                        // marked repaired together, or none is.
                        foreach (PlatterAndFullFilePath copy in copiesToRepair)
                        {
                            _fileState.WasRepaired(copy.Platter.PlatterNum);
                        }
                    }
                }

                // Only sizes read during the scan are compared; repaired copies are not
                // re-measured. The NoMatch entry uses platter number 0 because it concerns all
                // copies, and the return skips the section step.
                if (!AnalysisInfo.CompareInfo(sizes).AllMatch)
                {
                    _jobState.FailedFiles.Add(new AnalysisHistoryDetails(path, 0, AnalysisErrorType.NoMatch, false,
                        Strings.GetString("STR_PM_ANALYSIS_FILES_DID_NOT_MATCH", new object[] { path })));
                    return;
                }

                // The copies have one size here; the hashes of a section at the file's random
                // offset, or of the whole file, are compared next.
                if ((type == AnalysisType.ENHANCED || type == AnalysisType.EXTENDED) && copiesWithFile.Count > 1 && sizes.Any())
                {
                    // The sizes all matched, so sizes[0] stands for every copy. With ENHANCED,
                    // size 200000 and seed 0.5: length 65536 and start 0.5 × 134464 = 67232.
                    // EXTENDED, or any file smaller than 64 KB, gives start 0.
                    long size = sizes[0].Size;
                    long length = type == AnalysisType.ENHANCED ? Math.Min(EnhancedSectionLength, size) : size;
                    long start = (long)(_fileState.RandomOffsetSeed * (size - length));
                    _segmentedFileAnalyzer.AnalyzeSegmentedFile(resources.Context, _jobState, _fileState,
                        new List<FileSection> { new FileSection(start, length) }, copiesWithFile);
                }
            }
        }
    }
}

/*
 * Checks that every mounted copy of one file holds the same bytes in the requested sections. It
 * first opens a read stream to the file on each platter in parallel, taking per-thread resources
 * from the job's pool, and any failed open ends the check as a mismatch. Then, section by section,
 * it hashes the same byte range of every stream in parallel and compares the hashes, stopping at
 * the first differing section or at cancellation. Every problem is added to the job's shared
 * FailedFiles collection.
 */
namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    using Meldanix.Common.Core.Model.PlatterManagement;
    using Meldanix.PlatterManagement.Core.Streams;
    using Meldanix.PlatterManagement.DataObjects;
    using Meldanix.Localization;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    internal class SegmentedFileAnalyzer : ISegmentedFileAnalyzer
    {


        /// <summary>
        /// Analyzes segmented file
        /// </summary>
        /// <param name="context">Session context</param>
        /// <param name="fileState">FileState</param>
        /// <param name="sectionsToCheck">List of sections to check</param>
        /// <param name="plattersWithFile">Mounted platters with file</param>
        /// <returns>
        /// True if no corruption found among the specified platters
        /// False if some of the requested copies differ
        /// </returns>
        public bool AnalyzeSegmentedFile(IPMSessionContext context, JobState jobState, AnalysisFileState fileState, List<FileSection> sectionsToCheck, ConcurrentBag<IMountedPlatterAccess> plattersWithFile)
        {
            // The bag is disposed on every exit, including the early returns below; each
            // StreamAndPlatterNum closes its stream when disposed.
            using (DisposableConcurrentBag<StreamAndPlatterNum> streams = new DisposableConcurrentBag<StreamAndPlatterNum>())
            {

                // Set from several threads but only ever set to true, so any failed open leaves it
                // true once the loop has finished.
                bool failed = false;

                // open handle to file on all platters
                // We want a stream to the file on all platters so we can chunk up the work
                // In the interest of time/performance we are going to open the streams on multiple threads
                // Then doing the analysis on multiple threads.  If we lose one stream that was successfully 
                // opened, we should probably eliminate the file on all platters (since we can't really tell 
                // which copy is the good or bad one). 
                ParallelWithImpersonation.ForEach(plattersWithFile, (platterAccess) =>
                {
                    using (DisposableResource<AnalysisPerThreadResources> resource = jobState.ResourcePool.GetObjectDisposable())
                    {
                        AnalysisPerThreadResources resources = resource.Resource;
                        try
                        {
                            // Builds file info for this copy so the platter can format its own
                            // physical path to the file.
                            DGFileInfo fileinfo = new DGFileInfo(new DGFileID(platterAccess.DiskgroupNum, platterAccess.VolumeNum, fileState.FileID.FilePath), 0, -1, 0, 0);
                            string actualPath = (string)(platterAccess.FormatPath(resources.GetContext(fileState.FileID.FilePath, platterAccess), fileinfo));

                            // The clone carries this copy's path and platter numbers in its logger
                            // data without changing the pooled context.
                            IPMSessionContext newContext = resources.Context.Clone();
                            newContext.Logger.SetData(actualPath, platterAccess.DiskgroupNum, platterAccess.VolumeNum, platterAccess.PlatterNum);
                            Stream newStream = resources.FileAccessImpl.OpenFileReadStream(newContext, actualPath, 0, -1, true, false);

                            streams.Add(new StreamAndPlatterNum(newStream, platterAccess.PlatterNum));
                        }
                        catch (PlatterManagementException e)
                        {
                            // A failed open is recorded against this platter as a read error; the
                            // file as a whole is then also recorded as a mismatch below.
                            jobState.FailedFiles.Add(new AnalysisHistoryDetails(fileState.FileID.FilePath, platterAccess.PlatterNum, AnalysisErrorType.ReadError, false,
                                e.Message));

                            resources.Logger.FileTab.SetData(fileState.FileID.FilePath, fileState.FileID.DiskGroupNum, fileState.FileID.LogicalPlatterNum);
                            resources.Logger.LogError(e);
                            resources.Logger.FileTab.Write("Problem with file " + fileState.FileID.FilePath + ": file did not match across all copies");

                            failed = true;
                        }
                    }
                });

                // One unopened copy fails the whole file, leaving two entries: a ReadError for the
                // platter and a NoMatch with platter 0.
                if (failed)
                {
                    string details = Strings.GetString("STR_PM_ANALYSIS_FILES_DID_NOT_MATCH", new object[] { fileState.FileID.FilePath });
                    jobState.FailedFiles.Add(new AnalysisHistoryDetails(fileState.FileID.FilePath, 0, AnalysisErrorType.NoMatch, false,
                        details));

                    return false;
                }

                // Sections are checked in order, and cancellation is checked only between
                // sections.
                foreach (var section in sectionsToCheck)
                {
                    if (jobState.CancelToken.IsCancellationRequested)
                    {
                        jobState.Aborted = true;
                        return false;
                    }

                    // A fresh bag for each section means only this section's hashes are compared.
                    var infos = new ConcurrentBag<AnalysisInfo>();
                    ParallelWithImpersonation.ForEach(streams, (stream) =>
                    {
                        using (DisposableResource<AnalysisPerThreadResources> resource = jobState.ResourcePool.GetObjectDisposable())
                        {
                            AnalysisPerThreadResources resources = resource.Resource;
                            try
                            {
                                // Wraps the open stream so that only this section's byte range is
                                // read and hashed.
                                Stream sectionStream = new SubRangeReadStream(stream.Stream, section.StartLocation, section.Length, resources.Context.Factory.GetErrorViewerWriter());
                                infos.Add(resources.FileHasher.GetStreamHash(sectionStream));
                            }
                            catch (IOException e)
                            {
                                // A read error leaves that copy's hash out of this section's
                                // comparison; the error is recorded, but on its own it does not
                                // fail the file here.
                                resources.Logger.FileTab.SetData(fileState.FileID.FilePath, fileState.FileID.DiskGroupNum,
                                    fileState.FileID.LogicalPlatterNum, stream.PhysicalPlatterNum);
                                resources.Logger.LogError(e);

                                jobState.FailedFiles.Add(new AnalysisHistoryDetails(fileState.FileID.FilePath, stream.PhysicalPlatterNum, AnalysisErrorType.ReadError,
                                    false, e.Message));
                            }
                        }
                    });

                    // CompareInfo decides AllMatch over the hashes gathered for this section; a
                    // false result fails the file and skips any later sections.
                    ComparisonResult compareResult = AnalysisInfo.CompareInfo(infos.ToList());
                    if (!compareResult.AllMatch)
                    {
                        jobState.FailedFiles.Add(new AnalysisHistoryDetails(fileState.FileID.FilePath, 0, AnalysisErrorType.NoMatch, false,
                            Strings.GetString("STR_PM_ANALYSIS_FILES_DID_NOT_MATCH", new object[] { fileState.FileID.FilePath })));

                        context.Logger.FileTab.SetData(fileState.FileID.FilePath, fileState.FileID.DiskGroupNum, fileState.FileID.LogicalPlatterNum);
                        context.Logger.FileTab.Write("Problem with file " + fileState.FileID.FilePath + ": file did not match across all copies");
                        return false;
                    }
                }

                // Reached when every stream opened and every section compared as matching, which
                // includes the case of an empty sectionsToCheck.
                return true;
            }
        }

        /// <summary>
        /// An open stream to a file copy and the physical platter that holds it
        /// </summary>
        private class StreamAndPlatterNum : IDisposable
        {
            public StreamAndPlatterNum(Stream stream, long physicalPlatterNum)
            {
                Stream = stream;
                PhysicalPlatterNum = physicalPlatterNum;
            }

            public Stream Stream { get; private set; }

            public long PhysicalPlatterNum { get; private set; }

            /// <summary>
            /// The flag makes repeated Dispose calls do nothing, and the stream is closed only when
            /// disposing is true.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    if (disposing)
                    {
                        Stream.Dispose();
                    }

                    disposedValue = true;
                }
            }

            public void Dispose()
            {
                Dispose(true);
            }

            private bool disposedValue;
        }
    }
}

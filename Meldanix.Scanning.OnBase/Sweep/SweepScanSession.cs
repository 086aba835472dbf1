/*
 * Sweeps files from disk into scan sessions: SweepAsync picks a single file, a flat folder, a
 * recursive folder or one batch per subfolder, then each path filters and orders the files, feeds
 * them to a SweepScanner through IScanSession.ScanAsync, completes the session and wraps up.
 * Filtering combines ShouldSweepFile, a sort by name length then name, and the service layer's
 * input-list scripts. With OneDocPerSubFolder, files are grouped by directory, and each non-image
 * file and each directory's image set is scanned as its own document. Wrap-up runs post-sweep
 * scripts and may delete swept files and emptied folders.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.ServiceModel;
using Meldanix.ServiceModel.Messages;
using Meldanix.Scanning.Messages;

namespace Meldanix.Scanning.OnBase.Sweep
{
    /// <summary>
    /// Sweeps a list of files or folder from disk or network into OnBase document batches
    /// </summary>
    public sealed class SweepScanSession
    {
        /// <summary>
        /// Required; every file type lookup, session start, batch query and script call goes
        /// through it.
        /// </summary>
        private ISweepServiceLayer ServiceLayer { get; }
        /// <summary>
        /// May be null; every log call in this class uses ?. so logging is simply skipped.
        /// </summary>
        private ILogger Logger { get; }
        
        /// <summary>
        /// Creates a new instance of SweepScanSession
        /// </summary>
        public SweepScanSession(
            ISweepServiceLayer serviceLayer,
            ILogger logger)
        {
            // Only serviceLayer is checked; a null logger is accepted.
            RContract.RequiresNotNull(serviceLayer, nameof(serviceLayer));
            ServiceLayer = serviceLayer;
            Logger = logger;
        }

        /// <summary>
        /// Verifies paths specified in scanSettings.Paths then stages and scans
        /// supported, non-hidden files from each path to the specified service.
        /// </summary>
        public async Task<ScanCompletedMessage> SweepAsync(
            ScanStart scanStart, 
            ScanState scanState, 
            ISweepSettings sweepSettings, 
            IMessageTarget<Message> messageTarget)
        {
            RContract.RequiresNotNull(scanStart, nameof(scanStart));
            RContract.RequiresNotNull(scanState, nameof(scanState));
            RContract.RequiresNotNull(sweepSettings, nameof(sweepSettings));
            RContract.RequiresNotNull(messageTarget, nameof(messageTarget));

            // A file name takes priority: when both FileName and FolderPath are set, only the
            // single file is swept and the folder is not read.
            if (!string.IsNullOrEmpty(sweepSettings.FileName))
            {
                var file = new FileInfo(sweepSettings.FileName);
                var scanSession = await ServiceLayer.StartNewScanSessionAsync(scanStart)
                    .ConfigureAwait(false);
                // The single file is passed as a sequence so it takes the same filtering path,
                // ShouldSweepFile and the input-list scripts, as a folder sweep.
                var filesSwept = await SweepFilesAsync(
                    scanSession,
                    scanStart,
                    scanState,
                    sweepSettings,
                    file.AsEnumerable(),
                    messageTarget)
                    .ConfigureAwait(false);
                // CompleteAsync must follow ScanAsync; the message it returns carries the success
                // flag and batch ID that wrap-up checks.
                var completion = await scanSession.CompleteAsync(messageTarget)
                    .ConfigureAwait(false);
                await WrapUpBatchSweepAsync(sweepSettings, completion, filesSwept, messageTarget)
                    .ConfigureAwait(false);
                return completion;
            }
            
            if (!string.IsNullOrEmpty(sweepSettings.FolderPath))
            {
                // This mode opens its own session per subfolder, so none is opened here, and
                // RecurseSubdirectories is not consulted because each subfolder is always walked
                // recursively.
                if (sweepSettings.BatchPerSecondLevelFolder)
                {
                    Logger?.WriteMessage(
                        "Sweeping batch per second level folder under " + sweepSettings.FolderPath);
                    return await ProcessSecondLevelBatchAsync(
                        scanStart, scanState, sweepSettings, messageTarget)
                        .ConfigureAwait(false);
                }
                var directory = new DirectoryInfo(sweepSettings.FolderPath);
                // One session and one completion cover the whole folder, whether or not subfolders
                // are included.
                var scanSession = await ServiceLayer.StartNewScanSessionAsync(scanStart)
                    .ConfigureAwait(false);

                if (sweepSettings.RecurseSubdirectories)
                {
                    Logger?.WriteMessage("Sweeping with sub-folders " + directory.FullName);
                    var filesSwept = await ProcessRecursiveFolderBatchAsync(
                        scanSession, scanStart, scanState, sweepSettings, directory, messageTarget)
                        .ConfigureAwait(false);
                    var completion = await scanSession.CompleteAsync(messageTarget)
                        .ConfigureAwait(false);
                    await WrapUpBatchSweepAsync(sweepSettings, completion, filesSwept, messageTarget)
                        .ConfigureAwait(false);
                    return completion;
                }
                else
                {
                    Logger?.WriteMessage("Sweeping folder " + directory.FullName);
                    // Only top-level files are swept, since EnumerateFiles without options does
                    // not descend into subfolders; filtering happens inside SweepFilesAsync.
                    var filesSwept = await SweepFilesAsync(
                        scanSession, scanStart, scanState, sweepSettings, directory.EnumerateFiles(), messageTarget)
                        .ConfigureAwait(false);
                    var completion = await scanSession.CompleteAsync(messageTarget)
                        .ConfigureAwait(false);
                    await WrapUpBatchSweepAsync(sweepSettings, completion, filesSwept, messageTarget)
                        .ConfigureAwait(false);
                    return completion;
                }
            }

            // Reached when FileName and FolderPath are both null or empty.
            throw new InvalidOperationException("No file or directory specified.");
        }


        /// <summary>
        /// Sweeps one set of files into an already open session and returns the list actually
        /// handed to the scanner, which wrap-up later uses for its empty check and for deletion.
        /// Callers pass skipFilter true when the files were filtered earlier, so skip messages and
        /// input-list scripts do not run twice.
        /// </summary>
        private async Task<IReadOnlyCollection<FileInfo>> SweepFilesAsync(
            IScanSession scanSession,
            ScanStart scanStart,
            ScanState scanState,
            ISweepSettings sweepSettings,
            IEnumerable<FileInfo> files,
            IMessageTarget<Message> messageTarget,
            bool skipFilter = false)
        {
            // ToList forces the lazy filter once, so ShouldSweepFile and the scripts run a single
            // time and the very same list is both scanned and returned.
            var filesToSweep = (skipFilter
                ? files
                : FilterAndOrderFiles(scanStart, scanState, sweepSettings, files, messageTarget))
                .ToList();

            // The scanner is disposed as soon as ScanAsync finishes, before the caller completes
            // the session; a default ScanSettings is passed.
            using (var scanner = new SweepScanner(filesToSweep, Logger))
            {
                scanner.MessageTarget = messageTarget;
                await scanSession.ScanAsync(scanner, new ScanSettings(), scanState, messageTarget)
                    .ConfigureAwait(false);
            }

            return filesToSweep;
        }
        
        /// <summary>
        /// Creates one batch per immediate subfolder of FolderPath that holds at least one
        /// sweepable file, searched recursively. All subfolders are enumerated and filtered up
        /// front so the batch count can be checked against the queue's limit before any batch
        /// starts. If no subfolder qualifies, or the count exceeds the limit, a message is sent and
        /// an unsuccessful completion is returned with nothing swept; otherwise the last batch's
        /// completion is returned.
        /// </summary>
        private async Task<ScanCompletedMessage> ProcessSecondLevelBatchAsync(
            ScanStart scanStart,
            ScanState scanState,
            ISweepSettings sweepSettings,
            IMessageTarget<Message> messageTarget)
        {
            // Started without awaiting so the limit query runs while folders are enumerated; it is
            // awaited only once the count is known.
            var getNumBatchesCanBeCreated = ServiceLayer.GetNumBatchesCanBeCreatedAsync(sweepSettings.ScanQueueID);

            // Returned as is when no batch is created; each batch's real completion overwrites it
            // in the loop below.
            var completion = new ScanCompletedMessage
            {
                ScanWasSuccessful = false,
                ScanOperation = scanStart.ScanOperation
            };
            
            var parentDirectory = new DirectoryInfo(sweepSettings.FolderPath);
            // Keeps subfolders in insertion order so batches are created in the order they were
            // found; keys are DirectoryInfo, values are lists of file sets.
            var filesToSweepByBatchDirectory = new OrderedDictionary();
            
            foreach (var subDirectory in parentDirectory.EnumerateDirectories())
            {
                var filesToSweep = GetFilesToSweepRecursive(
                        scanStart, scanState, sweepSettings, subDirectory, messageTarget)
                    .ToList();

                // Subfolders whose files are all filtered out are dropped and do not count toward
                // the batch limit.
                if (filesToSweep.Any())
                {
                    filesToSweepByBatchDirectory.Add(subDirectory, filesToSweep);
                }
            }

            if (filesToSweepByBatchDirectory.Count < 1)
            {
                await messageTarget.SendAsync(new NoSecondLevelFoldersMessage()).ConfigureAwait(false);
                return completion;
            }

            long numBatchesToCreate = filesToSweepByBatchDirectory.Count;
            var possibleBatchesToCreate = await getNumBatchesCanBeCreated.ConfigureAwait(false);

            // Example: 5 qualifying subfolders against a limit of 3 sends
            // BatchLimitReachedMessage(5, 3) and creates no batch at all.
            if (numBatchesToCreate > possibleBatchesToCreate)
            {
                await messageTarget.SendAsync(
                    new BatchLimitReachedMessage(numBatchesToCreate, possibleBatchesToCreate));
                return completion;
            }

            foreach (DirectoryInfo subDirectory in filesToSweepByBatchDirectory.Keys)
            {
                // Values were stored as List<IList<FileInfo>> from ToList over
                // GetFilesToSweepRecursive, so this cast holds; each inner list is one file set.
                var filesToSweep = (IList<IList<FileInfo>>)filesToSweepByBatchDirectory[subDirectory];

                Logger?.WriteMessage(
                    "Sweeping second level batch from " + subDirectory.FullName);

                await messageTarget.SendAsync(new BatchStartedMessage()).ConfigureAwait(false);
                
                // Each batch works on the DeepClone result, and the reassigned scanStart is what
                // the next iteration clones.
                scanStart = scanStart.DeepClone();

                scanStart.BatchID = -1;
                // The batch takes the subfolder's own name, so subfolder Invoices yields a batch
                // named Invoices.
                scanStart.BatchName = subDirectory.Name;
                
                var scanSession = await ServiceLayer.StartNewScanSessionAsync(scanStart)
                    .ConfigureAwait(false);
                var filesSwept = new List<FileInfo>();

                // Without OneDocPerSubFolder, GetFilesToSweepRecursive yields a single list per
                // subfolder, so this loop runs once.
                if (!sweepSettings.OneDocPerSubFolder)
                {
                    foreach (var dirFiles in filesToSweep)
                    {
                        filesSwept.AddRange(await SweepFilesAsync(
                            scanSession, scanStart, scanState, sweepSettings, dirFiles, messageTarget, skipFilter: true)
                            .ConfigureAwait(false));
                    }
                }
                else
                {
                    // Each set, a lone non-image file or a directory's images, starts a new
                    // document: the flag is set before its scan and options are reset after it,
                    // before the next set.
                    foreach (var dirFiles in filesToSweep)
                    {
                        scanState.ShouldStartNewDocument = true;
                        
                        filesSwept.AddRange(await SweepFilesAsync(
                            scanSession, scanStart, scanState, sweepSettings, dirFiles, messageTarget, skipFilter: true)
                            .ConfigureAwait(false));
                        
                        scanState.ResetOptionsForScanComplete();
                    }
                }

                // Each batch is wrapped up right after it completes; only the last batch's
                // completion survives to be returned.
                completion = await scanSession.CompleteAsync(messageTarget)
                    .ConfigureAwait(false);
                await WrapUpBatchSweepAsync(
                    sweepSettings, completion, filesSwept, messageTarget)
                    .ConfigureAwait(false);
            }
            
            return completion;
        }

        /// <summary>
        /// Lazily yields the files of directory first, then those of each subdirectory, depth-first
        /// in name order. Example: a root with subfolders b and a yields root, a, a's subfolders,
        /// then b. Files within one directory keep EnumerateFiles order until FilterAndOrderFiles
        /// re-sorts them.
        /// </summary>
        private static IEnumerable<IEnumerable<FileInfo>> EnumerateFilesByDirectoryRecursive(
            DirectoryInfo directory)
        {
            yield return directory.EnumerateFiles();
            
            foreach (var subDirectory in directory.EnumerateDirectories().OrderBy(dir => dir.Name))
            {
                foreach (var files in EnumerateFilesByDirectoryRecursive(subDirectory))
                {
                    yield return files;
                }
            }
        }

        /// <summary>
        /// Sweeps a folder tree into one open session. Without OneDocPerSubFolder all files are
        /// filtered and sorted as one list across folders. With it, files are filtered once,
        /// grouped by DirectoryName, and in each directory every non-image file becomes its own set
        /// while image files are gathered into one final set; each set is scanned as a new
        /// document.
        /// </summary>
        private async Task<IReadOnlyCollection<FileInfo>> ProcessRecursiveFolderBatchAsync(
            IScanSession scanSession,
            ScanStart scanStart,
            ScanState scanState,
            ISweepSettings sweepSettings,
            DirectoryInfo directory,
            IMessageTarget<Message> messageTarget)
        {
            var byDirectory = EnumerateFilesByDirectoryRecursive(directory);
            if (!sweepSettings.OneDocPerSubFolder)
            {
                return await SweepFilesAsync(
                    scanSession,
                    scanStart,
                    scanState,
                    sweepSettings,
                    byDirectory.Flatten(),
                    messageTarget)
                    .ConfigureAwait(false);
            }

            // GroupBy emits groups in the order each directory's first file appears and keeps the
            // sorted order inside each group.
            byDirectory = FilterAndOrderFiles(
                scanStart, scanState, sweepSettings, byDirectory.Flatten(), messageTarget)
                .GroupBy(file => file.DirectoryName);
            var filesSwept = new List<FileInfo>();

            foreach (var directoryFiles in byDirectory)
            {
                var subSets = new List<IEnumerable<FileInfo>>();
                var imageSet = new List<FileInfo>();
                
                foreach (var file in directoryFiles)
                {
                    // Uses the async lookup per file, whereas GetFilesToSweepRecursive calls the
                    // sync GetFileTypeID; both treat 2 as the image type.
                    if (await ServiceLayer.GetFileTypeIDAsync(file.Extension) == 2)
                    {
                        imageSet.Add(file);
                    }
                    else
                    {
                        subSets.Add(file.AsEnumerable());
                    }
                }

                // Example: a directory whose sorted files are img1, doc, img2 gives sets [doc]
                // then [img1, img2], since the image set is appended after the loop.
                if (imageSet.Any())
                {
                    subSets.Add(imageSet);
                }
                foreach (var set in subSets)
                {
                    scanState.ShouldStartNewDocument = true;
                    var swept = await SweepFilesAsync(
                        scanSession,
                        scanStart,
                        scanState,
                        sweepSettings,
                        set,
                        messageTarget,
                        skipFilter: true)
                        .ConfigureAwait(false);

                    // Resetting after each set keeps the next set's scan from inheriting this
                    // one's state.
                    scanState.ResetOptionsForScanComplete();

                    filesSwept.AddRange(swept);
                }
            }

            return filesSwept;
        }

        /// <summary>
        /// Applies the same grouping rules as ProcessRecursiveFolderBatchAsync but only builds the
        /// sets without scanning, so batches can be counted first. As an iterator it does nothing
        /// until enumerated; ToList at the call site runs filtering and type lookups immediately.
        /// Yields nothing when no file passes the filter.
        /// </summary>
        private IEnumerable<IList<FileInfo>> GetFilesToSweepRecursive(
            ScanStart scanStart,
            ScanState scanState,
            ISweepSettings sweepSettings,
            DirectoryInfo directory,
            IMessageTarget<Message> messageTarget)
        {
            var byDirectory = EnumerateFilesByDirectoryRecursive(directory);
            var allFiles = FilterAndOrderFiles(
                scanStart, scanState, sweepSettings, byDirectory.Flatten(), messageTarget);

            if (!sweepSettings.OneDocPerSubFolder)
            {
                var files = allFiles.ToList();
                
                if (files.Any())
                {
                    yield return files;
                }
            }
            else
            {
                byDirectory = allFiles.GroupBy(file => file.DirectoryName);
                foreach (var directoryFiles in byDirectory)
                {
                    IList<FileInfo> imageSet = new List<FileInfo>();

                    foreach (var file in directoryFiles)
                    {
                        if (ServiceLayer.GetFileTypeID(file.Extension) == 2)
                        {
                            imageSet.Add(file);
                        }
                        else
                        {
                            // Yielded at once, so a directory's single-file documents come before
                            // its image document, matching the order in
                            // ProcessRecursiveFolderBatchAsync.
                            yield return new List<FileInfo> {file};
                        }
                    }

                    if (imageSet.Any())
                    {
                        yield return imageSet;
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether or not Workstation should import a file, shows messages if it should not.
        /// </summary>
        /// <param name="file">File to check</param>
        /// <param name="sweepSettings">Settings</param>
        /// <param name="messageTarget">Will receive any error, informational, or completion messages</param>
        /// <returns>True if the file should be swept into the system; otherwise false</returns>
        public bool ShouldSweepFile(FileInfo file, ISweepSettings sweepSettings, ISyncMessageTarget<Message> messageTarget)
        {
            // Checks run in order: hidden, empty, unsupported type, then images-only; the first
            // failing check logs, sends one skip message and returns false. messageTarget may be
            // null.
            try
            {
                // Reads the full name so that an overlong path is caught below
                var filepath = file.FullName;
                
                if ((file.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                {
                    Logger?.WriteMessage($"Cannot import hidden file: {file}");
                    messageTarget?.Send(new HiddenFileSkippedMessage(file));
                    return false;
                }

                // Zero byte files are not sweepable
                if (file.Length <= 0)
                {
                    Logger?.WriteMessage($"Cannot import zero byte file: {file}");
                    messageTarget?.Send(new EmptyFileSkippedMessage(file));
                    return false;
                }

                // The only file types we want to keep are those that will run through the processing path
                var fileType = ServiceLayer.GetFileTypeID(file.Extension);
                if (fileType == 0)
                {
                    Logger?.WriteMessage($"Cannot import file of unsupported type: {file}");
                    messageTarget?.Send(new UnsupportedTypeFileSkippedMessage(file));
                    return false;
                }

                // For a file import any supported type is accepted and ImagesOnly is not applied.
                if (sweepSettings.IsFileImport())
                {
                    return true;
                }

                // Example: with ImagesOnly set, a file of type ID 1 is skipped with
                // NonImageFileSkippedMessage, while type ID 2 passes.
                if (sweepSettings.ImagesOnly && fileType != 2)
                {
                    Logger?.WriteMessage($"Skipping non-image file: {file}");
                    messageTarget?.Send(new NonImageFileSkippedMessage(file));
                    return false;
                }

                return true;
            }
            catch (PathTooLongException ex)
            {
                // Only PathTooLongException is caught; other IO exceptions propagate to the
                // caller. This case falls through to return false.
                Logger?.WriteWarning("Handled PathTooLongException: " + ex.Message);
                messageTarget?.Send(new SweepPathTooLongMessage(file));
            }

            return false;
        }

        /// <summary>
        /// Filters and orders a list of input files based on settings and file extension
        /// </summary>
        public IEnumerable<FileInfo> FilterAndOrderFiles(
            ScanStart scanStart,
            ScanState scanState,
            ISweepSettings sweepSettings,
            IEnumerable<FileInfo> files,
            ISyncMessageTarget<Message> messageTarget)
        {
            // The Where is lazy: ShouldSweepFile runs, and skip messages are sent, only when the
            // result is enumerated, and again on each new enumeration.
            files = files.Where(file => ShouldSweepFile(
                    file, sweepSettings, messageTarget));

            // Sorting by the length of the name before its first dot, then by full name, puts
            // numbered files in numeric order: page2.tif (5 chars) precedes page10.tif (6 chars),
            // and equal lengths such as page10 and page11 fall back to name order.
            files = files
                .OrderBy(file => file.Name.Split('.')[0].Length)
                .ThenBy(file => file.Name);

            // The scripts receive the still-lazy filtered, sorted sequence, and whatever they
            // return is what gets swept.
            files = ServiceLayer.ExecuteProcessInputFileListScripts(scanStart, scanState, files);
            return files;
        }

        /// <summary>
        /// Runs after a session completes and does nothing unless the scan succeeded. It warns when
        /// no files were swept, runs post-sweep scripts, refreshes the batch in batch-per-folder
        /// mode, and only for a positive BatchID deletes swept files and emptied folders when
        /// folder import and the matching delete option are set.
        /// </summary>
        private async Task WrapUpBatchSweepAsync(
            ISweepSettings sweepSettings,
            ScanCompletedMessage completion,
            IReadOnlyCollection<FileInfo> filesSwept,
            IMessageTarget<Message> messageTarget)
        {
            RContract.RequiresNotNull(sweepSettings, nameof(sweepSettings));
            RContract.RequiresNotNull(completion, nameof(completion));
            RContract.RequiresNotNull(filesSwept, nameof(filesSwept));

            // A NullMessageTarget stands in for a null target so the sends below need no null
            // checks.
            messageTarget = messageTarget ?? new NullMessageTarget<Message>();

            if (!completion.ScanWasSuccessful)
            {
                return;
            }

            // Even with no files swept, wrap-up continues to the post-sweep scripts and later
            // steps.
            if (!filesSwept.Any())
            {
                // Matches ShouldSweepFile, where ImagesOnly applies only when the sweep is not a
                // file import.
                if (sweepSettings.ImagesOnly && !sweepSettings.IsFileImport())
                {
                    Logger?.WriteWarning("Images Only Selected and No Images Present");
                    await messageTarget.SendAsync(new NoImageFilesMessage()).ConfigureAwait(false);
                }
                else
                {
                    Logger?.WriteWarning("No Files Present");
                    await messageTarget.SendAsync(new NoFilesMessage()).ConfigureAwait(false);
                }
            }

            ServiceLayer.ExecutePostSweepScripts(sweepSettings.ScanQueueID, completion, messageTarget);

            if (sweepSettings.BatchPerSecondLevelFolder)
            {
                await ServiceLayer.RefreshBatchesAsync(completion.BatchID.AsEnumerable())
                    .ConfigureAwait(false);
            }

            // BatchID can be 0 or -1 here if the pre-save was abandoned
            if (completion.BatchID > 0)
            {
                // Deletion works on filesSwept, the list handed to the scanner, so files filtered
                // out earlier stay on disk.
                if (sweepSettings.IsFolderImport() && sweepSettings.DeleteFiles)
                {
                    await FileDeletionHelper.DeleteFilesAsync(
                        filesSwept,
                        file => messageTarget.SendAsync(new DeletedFileMessage(file)),
                        file => messageTarget.SendAsync(new CannotDeleteReadOnlyFileMessage(file)),
                        this.Logger)
                        .ConfigureAwait(false);
                }

                if (sweepSettings.IsFolderImport() && sweepSettings.DeleteFolders)
                {
                    var inputDirectories = new List<DirectoryInfo>();
                    // FolderPath is added only when not blank, so a file-name sweep passes an
                    // empty input directory list.
                    if (!string.IsNullOrWhiteSpace(sweepSettings.FolderPath))
                    {
                        inputDirectories.Add(new DirectoryInfo(sweepSettings.FolderPath));
                    }
                    await FileDeletionHelper.DeleteEmptyContainingDirectoriesAsync(
                        filesSwept,
                        inputDirectories,
                        directory => messageTarget.SendAsync(new DeletedFolderMessage(directory)),
                        this.Logger)
                        .ConfigureAwait(false);
                }
            }
        }
    }
}

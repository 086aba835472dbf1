using Meldanix.Common.Core.FullText;
using Meldanix.Common.Core.Services;
using Meldanix.Common.Core.Utility;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement;
using Meldanix.FullText.Models;
using Meldanix.Services;
using NamedPipeCore;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Index = Meldanix.FullText.Models.Index;
using Factory = Meldanix.Core.PlatterManagement.Factory;
using static Meldanix.Workflow.Shared.ItemEnumerableExtensions;

namespace Meldanix.FullText.Indexing
{
    /// <summary>
    /// Collection of utilities related to indexing.
    /// </summary>
    public static class IndexingUtils
    {
        /// <summary>
        /// Buffer size of all streams in this class
        /// </summary>
        private const int BufferSize = 65536;

        /// <summary>
        /// The name of the OCR worker
        /// </summary>
        private const string OCRWorkerName = "Meldanix.FullText.OCRWorker.exe";

        /// <summary>
        /// Outstanding OCR work.
        /// </summary>
        private static ConcurrentDictionary<string, WorkItem> _outstandingOCRRequest = new ConcurrentDictionary<string, Models.WorkItem>();

        /// <summary>
        /// A pool of processes used for doing OCR.
        /// </summary>
        private static Lazy<Pool<Process>> _ocrWorkers = new Lazy<Pool<Process>>(initPool, LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// A collection of active OCR work to monitor for health.
        /// </summary>
        internal static ConcurrentDictionary<int, OCRWork> _activeHeartbeats = new ConcurrentDictionary<int, OCRWork>();

        /// <summary>
        /// Timer to check status.
        /// </summary>
        private static readonly Timer _healthCheck = new Timer(healthCheck, null, TimeSpan.FromSeconds(0), TimeSpan.FromMinutes(5));

        /// <summary>
        /// Kills all active OCR Worker processes belonging to this process.
        /// </summary>
        internal static void StopWorkers()
        {
            Log.WriteInfo("Issuing worker shutdown.");
            // The pool is only disposed if something already forced it into existence; touching
            // Value here would start a fresh pool of workers just to shut it down.
            if (_ocrWorkers.IsValueCreated)
            {
                _ocrWorkers.Value.Dispose();
            }

            // there was one worker far back in the process tree that needed to be killed
            // just kill all the workers, and their children always.
            using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(string.Format("select * from Win32_Process where ParentProcessID={0}", Process.GetCurrentProcess().Id)))
            {
                // Every direct child of this process is treated as a worker and killed, not only
                // processes the pool knows about, so stray workers from failed connections are
                // also caught.
                foreach (ManagementObject managementObject in managementObjectSearcher.Get())
                {
                    try
                    {
                        Process workerProc = Process.GetProcessById(Convert.ToInt32(managementObject["ProcessID"]));
                        Log.WriteDebug($"Shutting down worker {workerProc.Id}.");

                        // Grandchildren are killed before the worker itself so they are not left
                        // orphaned once their parent is gone.
                        using (ManagementObjectSearcher childSearcher = new ManagementObjectSearcher(string.Format("select * from Win32_Process where ParentProcessID={0}", workerProc.Id)))
                        {
                            foreach (ManagementBaseObject workerChild in childSearcher.Get())
                            {
                                Process childProc = Process.GetProcessById(Convert.ToInt32(workerChild["ProcessID"]));

                                Log.WriteDebug($"Shutting down worker child process {childProc.Id}.");

                                // Any failure here, including a child that has already exited,
                                // drops to the catch below and skips the remaining children and
                                // the worker of this entry; the loop then moves on to the next
                                // worker.
                                childProc.Kill();
                            }

                            workerProc.Kill();
                        }
                    }
                    catch (Exception ex)
                    {
                        // the process could have already been killed due to a failed connection, just log it.
                        Log.WriteError(ex);
                    }
                }
            }

            Log.WriteInfo("Completed worker shutdown.");
        }

        /// <summary>
        /// Gets content of the document we're going to manipulate and sets it in the work item. If PDF, send it to the OCR service
        /// to have OCR generated.
        /// </summary>
        /// <param name="session">The active session.</param>
        /// <param name="workItem">The work item needing content.</param>
        /// <param name="coordinateStore">The coordinate store.</param>
        /// <param name="indexWorkWatcher">Index work watcher.</param>
        /// <returns>Status of pulling document.</returns>
        internal static GetContentStatus GetContent(Session session, WorkItem workItem, ICoordinateStore coordinateStore, IndexWorkWatcher indexWorkWatcher, CancellationToken cancellationToken)
        {
            try
            {
                Index index = indexWorkWatcher.Index;
                Rendition rendition = workItem.CatalogItem.Rendition;
                // Paginated items reuse stored OCR coordinates when the cache still matches the
                // document; all other items read the rendition stream directly.
                if (workItem.RequiresPaginatedProcessing)
                {
                    using (var existingCoords = coordinateStore.RetrieveCoordinates(workItem.Identifier, index.Location))
                    {
                        // The store signals a missing coordinate entry with Stream.Null, so no
                        // cached OCR exists and the item falls through to a new OCR request.
                        if (existingCoords != Stream.Null)
                        {
                            var documentHash = workItem.DocumentHash;
                            var paginatedDoc = PaginatedDocument.FromStream(existingCoords);
                            // Check if the doc is a legitemate old format - we can do it as long as the hash isn't empty (from sql varbinary)
                            bool hashIsNotNullOrEmpty = (!string.IsNullOrEmpty(paginatedDoc.DocumentHash));
                            // If the last modified of the doc matches the last modified of the coord entry, then it is the same document as the coord file is for.
                            // just let it be as is, basically 99% it is the same document, but I could see this condition hitting in a test.
                            bool documentMatchesHash = (paginatedDoc.LastModified == workItem.CatalogItem.LastUpdated);
                            // Check if a zero length doc hash and last modified...if that check fails, I'm not going to store it, oh well...I'll just reocr it
                            if (!hashIsNotNullOrEmpty && documentMatchesHash)
                            {
                                Log.WriteDebug("Storing document hash inside coordinate file for item '{0}'", workItem.Identifier);
                                paginatedDoc.DocumentHash = documentHash;
                                // The read stream is closed before storing so the store can write
                                // the same coordinate entry.
                                existingCoords.Dispose();
                                coordinateStore.StoreCoordinates(paginatedDoc.GetStream(), workItem.Identifier, index);
                                // Now we know for a fact the hash is null or empty...so let's handle that
                                hashIsNotNullOrEmpty = true;
                            }
                            // Check if the new non-null, non-empty document hash is equal to the paginated document hash, if so, let's continue using this OCR as it's cached.
                            // OR....we have null hash because it is version label only update, we can reuse ocr regardless of update or not.
                            // OR...if the last modified of the doc matches the last modified of the coord entry, then it is the same document as the coord file is for.
                            if ((hashIsNotNullOrEmpty && string.Equals(paginatedDoc.DocumentHash, documentHash, StringComparison.OrdinalIgnoreCase))
                                && (!workItem.IsUpdate || documentMatchesHash))
                            {
                                workItem.ContentFile = paginatedDoc.GetContent();
                            }
                        }
                    }

                    // If we didn't find entry, we need to wait until OCR is done
                    if (workItem.ContentFile == null)
                    {
                        var ocrResult = callOCRWorker(session, indexWorkWatcher, workItem, cancellationToken);
                        if (ocrResult != null)
                        {
                            if (ocrResult.Succeeded)
                            {
                                Log.WriteDebug("WorkItem '" + ocrResult.UniqueIdentifier + "' finished OCR and stored the coordinates.");

                                // On success the worker has written the coordinates to the store,
                                // so the text is read back from there rather than from the
                                // response.
                                using (var existingCoords = coordinateStore.RetrieveCoordinates(workItem.Identifier, index.Location))
                                {
                                    var paginatedDoc = PaginatedDocument.FromStream(existingCoords);
                                    workItem.ContentFile = paginatedDoc.GetContent();
                                }
                            }
                            else
                            {
                                DataAccess dataAccess = new DataAccess(session.DataSourceName);
                                Log.WriteError("WorkItem '" + ocrResult.UniqueIdentifier + "' failed OCR.");
                                // A failed OCR marks the catalog item as errored in the data
                                // source before reporting Error to the caller.
                                dataAccess.MarkInProgressItemsWithError(index, workItem.CatalogItem.AsEnumerable());

                                return GetContentStatus.Error;
                            }
                        }
                        else
                        {
                            // A null response means both attempts in callOCRWorker failed or the
                            // request kept finding a duplicate in flight.
                            Log.WriteError($"OCR worker may have dropped while working on WorkItem '{workItem.Identifier}'.");
                            return GetContentStatus.Error;
                        }
                    }
                }
                else
                {
                    workItem.ContentFile = Utilities.GetDocumentStream(session, rendition);
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return GetContentStatus.Error;
            }

            // SentForOCR is never returned; this method blocks until OCR finishes, so callers only
            // see Success or Error.
            return GetContentStatus.Success;
        }

        /// <summary>
        /// Determines whether a rendition is to be treated as PDF content.
        /// </summary>
        /// <param name="rend">The rendition to check.</param>
        /// <returns>True if the rendition is PDF related.</returns>
        public static bool IsPdfRelated(Rendition rend)
        {
            bool isPdfRelated = false;
            var documentTypeID = rend.Document.DocumentTypeID;
            FileTypes fileType = rend.FileType.FileTypeID;
            DisplayType displayType = rend.FileType.DisplayType;

            // Some file types always dictate how they are displayed.
            if (fileType == FileTypes.ElectronicForm)
            {
                displayType = DisplayType.ElectronicForm;
            }
            else if (fileType == FileTypes.PDFImage)
            {
                displayType = DisplayType.PDFImage;
            }

            // An image display type counts as PDF only when the underlying file type is PDF.
            if (displayType == DisplayType.NativeImage || displayType == DisplayType.Image || displayType == DisplayType.MultiPageImage)
            {
                if (fileType == FileTypes.PDF)
                {
                    isPdfRelated = true;
                }
            }

            if (!isPdfRelated)
            {
                if (displayType == DisplayType.PDF || displayType == DisplayType.PDFImage)
                {
                    isPdfRelated = true;
                }
            }

            return isPdfRelated;
        }

        /// <summary>
        /// Splits a word into the runs of letters and digits it contains.
        /// </summary>
        /// <param name="word">The word to split.</param>
        /// <returns>The runs of letters and digits.</returns>
        public static List<string> SplitOnUnicodeLetters(string word)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            // Any character that is not a letter or digit ends the current run and is dropped, so
            // "a-b..c" gives ["a", "b", "c"] and an empty word gives an empty list.
            for (int i = 0; i < word.Length; i++)
            {
                if (char.IsLetterOrDigit(word[i]))
                {
                    current.Append(word[i]);
                }
                else
                {
                    if (current.Length > 0)
                    {
                        parts.Add(current.ToString());
                    }
                    current.Clear();
                }
            }

            if (current.Length > 0)
            {
                parts.Add(current.ToString());
            }

            return parts;
        }

        /// <summary>
        /// Creates the pool of OCR worker processes.
        /// </summary>
        /// <returns>The initialized pool.</returns>
        private static Pool<Process> initPool()
        {
            var dataSourceName = Configuration.DataSourceName;
            var serviceUser = Configuration.ServiceUser;
            // The service password goes to the worker on its command line, so it is
            // DPAPI-protected under the current user; the worker must run as the same user to
            // unprotect it.
            var protectedPassword = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(Configuration.ServicePassword), null, DataProtectionScope.CurrentUser));
            // The heartbeat server has to be running before any worker starts, because each worker
            // gets the pipe name as its last argument.
            var heartbeatPipeName = runHeartBeatServer(Configuration.Source.Token);
            var arguments = string.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\" \"{4}\" {5} {6}",
                dataSourceName, serviceUser, protectedPassword, Configuration.OCREnginePath, ServerManager.TempFileLocation, Configuration.MaxFolderCount, heartbeatPipeName);

            var resourceManager = new ProcessResourceManager(OCRWorkerName, arguments);
            // The pool holds at least one and at most MaxOCRWorkers worker processes.
            var pool = new Pool<Process>(resourceManager, 1, Configuration.MaxOCRWorkers);
            // The resource manager needs the pool back-reference so it can destroy processes that
            // report errors on stderr.
            resourceManager.ParentPool = pool;
            pool.Initialize();
            return pool;
        }

        /// <summary>
        /// Attempts to assign a worker process and then generate OCR coordinates with it.
        /// </summary>
        /// <param name="session">Meldanix session</param>
        /// <param name="indexWorkWatcher">Index work watcher.</param>
        /// <param name="workItem">The work item to send to the worker.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The OCR response, or null if none was received.</returns>
        private static OCRResponse callOCRWorker(Session session, IndexWorkWatcher indexWorkWatcher, WorkItem workItem, CancellationToken cancellationToken)
        {
            var ocrWorker = (Process)null;
            var retry = false;
            var attempts = 0;
            // One retry means at most two attempts: the loop condition allows the body to run
            // again while attempts, incremented after the check, is below retries.
            var retries = 1;

            do
            {
                retry = false;
                try
                {
                    var index = indexWorkWatcher.Index;
                    cancellationToken.ThrowIfCancellationRequested();

                    // Wait until an OCR process is available
                    do
                    {
                        // Acquired workers that have already exited are destroyed and another is
                        // requested until a live one is obtained.
                        ocrWorker = _ocrWorkers.Value.Acquire();

                        // if it's invalid, remove it from the pool.
                        if (ocrWorker != null)
                        {
                            ocrWorker.Refresh();
                            if (ocrWorker.HasExited)
                            {
                                cleanupOCRWorkerProcess(ocrWorker);
                                ocrWorker = null;
                            }
                        }
                    } while (ocrWorker == null);

                    // Each worker listens on a pipe named from its process name plus its PID,
                    // matching how this process names its heartbeat pipe.
                    using (var ocrClient = new NamedPipeClient<OCRResponse, OCRRequest>(ocrWorker.ProcessName + ocrWorker.Id, "."))
                    {
                        // In the event that there are multiple attempts to OCR the same content (AIPP restart with items OCR'd that didn't get committed to the index,
                        // Try to assign it to a worker.
                        if (_outstandingOCRRequest.TryAdd(workItem.Identifier.ToString(), workItem))
                        {
                            Log.WriteDebug(string.Format("Sending WorkItem '{0}' for OCR to worker {1}", workItem.Identifier, ocrWorker.Id));
                            indexWorkWatcher.AddWork(workItem);

                            var dci = new DataCaptureDataAccess(session);
                            var ocrtype = dci.GetOcrFormatIDByDocumentTypeID(workItem.Identifier.TypeID);
                            // Default to 98 if this doc type doesn't have OCR sources configured.  Handles the situation where database has geekdesk / legacy workFlow, but the document type doesn't have any associated
                            // OCR Source entries.
                            if (ocrtype == 0)
                            {
                                // An OCR format of 0 means the document type has no OCR source
                                // configured, so the fixed format 98 is used instead.
                                ocrtype = 98;
                            }

                            OCRRequest request = new OCRRequest()
                            {
                                UniqueIdentifier = workItem.Identifier.ToString(),
                                OCRFormat = ocrtype,
                                LastModified = workItem.CatalogItem.LastUpdated,
                                DocumentHash = workItem.DocumentHash
                            };

                            // A worker must have only one tracked job, since heartbeats and the
                            // health check find work by process ID.
                            if (!_activeHeartbeats.TryAdd(ocrWorker.Id, new OCRWork(session.DataSourceName, workItem, ocrWorker, indexWorkWatcher)))
                            {
                                throw new Exception($"OCR worker {ocrWorker.Id} already existed in active map.");
                            }
                            ocrClient.Start();

                            // Perform work item to worker and get result back.
                            Thread.Sleep(TimeSpan.FromMilliseconds(1));
                            var push = ocrClient.PushMessage(request);
                            // Sending is limited to 30 seconds, but the response wait below has no
                            // timeout and relies on the health check killing a hung worker.
                            push.Wait(30000, cancellationToken);
                            if (!push.Result)
                            {
                                throw new Exception("Could not send request.");
                            }

                            var pull = ocrClient.GetMessage();
                            pull.Wait(cancellationToken);
                            var resp = pull.Result;

                            // The request is removed from every tracking map before returning so
                            // the watcher count and the health check see it as finished.
                            _outstandingOCRRequest.TryRemove(workItem.Identifier.ToString(), out _);
                            indexWorkWatcher.RemoveWork(workItem);

                            OCRWork work = null;
                            _activeHeartbeats.TryRemove(ocrWorker.Id, out work);

                            return resp;
                        }
                        else
                        {
                            Log.WriteDebug($"'{workItem.Identifier}' is already performing OCR.");
                            Thread.Sleep(TimeSpan.FromMinutes(1));
                        }
                    }
                }
                catch (TimeoutException ex)
                {
                    var processID = ocrWorker?.Id;

                    // If we have attempts, retry...else log error and remove process from pool
                    if (attempts < retries)
                    {
                        Log.WriteError(ex, "Timeout while connecting to OCR worker '{0}' for item '{1}' on attempt {2}.", processID, workItem.Identifier, attempts + 1);
                    }
                    else
                    {
                        Log.WriteError(ex, "Timeout while connecting to OCR worker '{0}' for item '{1}'. Reached max attempts ({2}).", processID, workItem.Identifier, retries + 1);

                        // Remove process from the pool
                        cleanupOCRWorkerProcess(ocrWorker);
                        ocrWorker = null;
                    }

                    // Whether or not the worker is discarded, the item's tracking is cleared so
                    // the retry can register it again.
                    if (_outstandingOCRRequest.TryRemove(workItem.Identifier.ToString(), out WorkItem item))
                    {
                        indexWorkWatcher.RemoveWork(item);
                    }

                    OCRWork work = null;
                    if (processID.HasValue)
                    {
                        _activeHeartbeats.TryRemove(processID.Value, out work);
                    }

                    retry = true;
                }
                catch (Exception ex)
                {
                    var processID = ocrWorker?.Id;

                    // Any other exceptions, there is something a bit more major going on.
                    if (attempts < retries)
                    {
                        Log.WriteError(ex, "An exception occurred while processing '{1}' on OCR worker '{0}'. Attempt {2}.", processID, workItem.Identifier, attempts + 1);
                    }
                    else
                    {
                        Log.WriteError(ex, "An exception occurred while processing '{1}' on OCR worker '{0}'. Reached max attempts ({2}).", processID, workItem.Identifier, retries + 1);
                    }

                    // Any error other than a timeout discards the worker at once, even on the
                    // first attempt.
                    cleanupOCRWorkerProcess(ocrWorker);
                    ocrWorker = null;

                    if (_outstandingOCRRequest.TryRemove(workItem.Identifier.ToString(), out WorkItem item))
                    {
                        indexWorkWatcher.RemoveWork(item);
                    }

                    OCRWork work = null;
                    if (processID.HasValue)
                    {
                        _activeHeartbeats.TryRemove(processID.Value, out work);
                    }

                    retry = true;
                }
                finally
                {
                    // The worker returns to the pool only when it was not destroyed above, and its
                    // temp files are always cleared after use.
                    if (ocrWorker != null)
                    {
                        var processToCleanup = ocrWorker.Id;

                        _ocrWorkers.Value.Release(ocrWorker);

                        cleanupTempFilesForProcessID(processToCleanup);
                    }
                }
            } while (retry && attempts++ < retries);

            return null;
        }

        /// <summary>
        /// Health check callback for working process.
        /// </summary>
        /// <param name="obj">Unused.</param>
        private static void healthCheck(object obj)
        {
            try
            {
                List<OCRWork> expiredHeartbeats = new List<OCRWork>();
                // After a certain amount of time...if the heartbeat hasn't been updated...shut the process down.
                // this means the worker is hung in some capacity...
                // need to remove it from the pool and kill off the resources and re-retrieve all the active worker tasks
                foreach (var heartbeat in _activeHeartbeats)
                {
                    // an assumption is made here that we won't be processing something that goes over 15 minutes...if we do, we may want to move to a per work item timeout mechanism
                    if (DateTime.Now - heartbeat.Value.Heartbeat > TimeSpan.FromMinutes(15))
                    {
                        expiredHeartbeats.Add(heartbeat.Value);
                    }
                }
                // Expired entries are collected first and removed afterwards, so the map is not
                // changed while it is being enumerated.
                foreach (var expire in expiredHeartbeats)
                {
                    Log.WriteError(
                        $"Process ID {expire.ProcessID} hasn't heartbeat in more than 15 minutes." +
                        $"Failing suspect pending work {expire.WorkItem.Identifier} and removing associated process {expire.ProcessID} from worker pool.");
                    OCRWork _work = null;

                    // TryRemove makes sure only one path fails the item; if callOCRWorker already
                    // removed it, nothing is done here.
                    if (_activeHeartbeats.TryRemove(expire.ProcessID.Value, out _work))
                    {
                        DataAccess dataAccess = new DataAccess(_work.DatasourceName);
                        dataAccess.MarkInProgressItemsWithError(_work.Watcher.Index, _work.WorkItem.CatalogItem.AsEnumerable());
                        _work.Watcher.RemoveWork(_work.WorkItem);
                        Models.WorkItem workItem = null;
                        _outstandingOCRRequest.TryRemove(expire.WorkItem.Identifier.ToString(), out workItem);

                        // The pooled worker has expired, it won't get cleaned up because it's still being used...what if the worker is just slow....just kill it off
                        // if the worker is getting things done in a slow manner that's not our choice.
                        cleanupOCRWorkerProcess(expire.WorkerProcess);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
            }
        }

        /// <summary>
        /// Cleans up temp files if they match this process id and then destroys the process.
        /// </summary>
        /// <param name="workerProcess">Worker process to clean up</param>
        internal static void cleanupOCRWorkerProcess(Process workerProcess)
        {
            if (workerProcess != null)
            {
                var processID = workerProcess.Id;
                Log.WriteDebug("Cleaning up OCR worker {0}", processID);

                ((IPool<Process>)_ocrWorkers.Value)?.Destroy(workerProcess);

                cleanupTempFilesForProcessID(processID);
            }
        }

        /// <summary>
        /// Cleans up temp files associated to process id.
        /// </summary>
        /// <param name="processID">Worker process to clean up</param>
        internal static void cleanupTempFilesForProcessID(int processID)
        {
            foreach (var file in System.IO.Directory.GetFiles(ServerManager.TempFileLocation))
            {
                // Workers name their temp files with a "PID-" prefix, so a PID of 12 also matches
                // files from PID 123.
                if (System.IO.Path.GetFileName(file).StartsWith(string.Format("PID-{0}", processID)))
                {
                    try
                    {
                        Utilities.CleanupTempFile(file);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteError("Failed to cleanup '{0}'. {1}", file, ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Starts fast pipe server for heartbeating and returns pipe name.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Unique pipe name</returns>
        private static string runHeartBeatServer(CancellationToken cancellationToken)
        {
            var currProc = Process.GetCurrentProcess();
            // The pipe name is the service's process name plus its PID, so it does not collide
            // with other service instances on the same machine.
            var pipeName = currProc.ProcessName + currProc.Id;

            Task.Run(() =>
            {
                try
                {
                    using (var server = new NamedPipeServer<HeartbeatObject, HeartbeatObject>(pipeName,
                        new ClientMessage<HeartbeatObject, HeartbeatObject>(async (conn, pulse) =>
                        {
                            var processID = pulse.ProcessID;

                            OCRWork work = null;

                            if (_activeHeartbeats.TryGetValue(processID, out work))
                            {
                                // Heartbeats from workers with no tracked work are ignored.
                                work.Heartbeat = DateTime.Now;

                                Log.WriteDebug($"Heartbeat '{work.WorkerProcess.ProcessName}' ({processID}).");
                            }
                        })))
                    {
                        server.Start();
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                }

            }, cancellationToken);

            return pipeName;
        }

        /// <summary>
        /// Generates a SHA256 hash of a rendition.
        /// </summary>
        /// <param name="rendition">rendition source to generate hash from</param>
        /// <returns>Base16 encoded hash, or an empty string if it could not be generated.</returns>
        internal static string GenerateSHA256Hash(Rendition rendition)
        {
            var hash = string.Empty;
            const int bufferSize = 0x8000;
            using (var stream = new Meldanix.Common.PagedMemoryStream(bufferSize))
            {
                CompoundStream compoundStream = null;

                try
                {
                    var pageCount = rendition.Pages.Count;
                    var pageInfos = new List<PageInfo>();

                    // this is mostly redundant, but ensures that 2 files with identical page offsets are not hashed multiple times, such as in the case of a thumbnailshared rendition
                    for (var i = 0; i < pageCount; i++)
                    {
                        var page = new PageInfo()
                        {
                            DocumentPage = rendition.Pages[i]
                        };

                        // IndexOf uses PageInfo equality, so pages sharing a file path and byte
                        // offset are hashed only once.
                        if (pageInfos.IndexOf(page) == -1)
                        {
                            var index = pageInfos.Count;
                            pageInfos.Add(page);
                        }
                    }

                    stream.Seek(0, SeekOrigin.Begin);

                    // Get all distinct page streams
                    compoundStream = new CompoundStream(stream);
                    foreach (var pageInfo in pageInfos)
                    {
                        compoundStream.Add(getPageData(pageInfo.DocumentPage.Page, rendition.Pages));
                    }

                    // collect hash
                    var data = compoundStream.HashToSHA256();
                    // A null hash result and any exception both give an empty string, which
                    // GetContent treats as having no stored hash.
                    hash = data == null ? string.Empty : Meldanix.Common.Converters.ConvertToBase16String(data);
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                }
                finally
                {
                    compoundStream?.Dispose();
                }
            }

            return hash;
        }

        /// <summary>
        /// Gets the page data for the given page index
        /// </summary>
        /// <param name="index">page index</param>
        /// <param name="pages">The pages of the rendition.</param>
        /// <returns>a stream containing the document page.</returns>
        private static Stream getPageData(long index, DocumentPageList pages)
        {
            // The check allows index to equal Count, so an index one past the end falls through to
            // the list indexer.
            if ((index < 0) || (index > pages.Count))
            {
                throw new ArgumentOutOfRangeException("Index");
            }

            var docPage = pages[(int)index];

            var pageRetrieval = Factory.GetRetrieval(pages[0].Session);
            var docStream = pageRetrieval.GetDocStream(docPage);

            return docStream;
        }

        /// <summary>
        /// Uniquely identify a page, path to file/byte offset
        /// </summary>
        private struct PageInfo : IEquatable<PageInfo>
        {
            internal DocumentPage DocumentPage;

            public override int GetHashCode()
            {
                // Path and offset are both part of the hash and equality, matching the
                // case-insensitive path comparison only where the path hash agrees.
                return this.DocumentPage.RelativePath.GetHashCode() * 29 ^ this.DocumentPage.Offset.GetHashCode();
            }

            public override bool Equals(Object obj)
            {
                return Equals((PageInfo)obj);
            }

            public bool Equals(PageInfo other)
            {
                return this.DocumentPage.RelativePath.Equals(other.DocumentPage.RelativePath, StringComparison.OrdinalIgnoreCase)
                && this.DocumentPage.Offset == other.DocumentPage.Offset;
            }
        }

        /// <summary>
        /// Defines the status of the call to GetContent.
        /// </summary>
        internal enum GetContentStatus
        {
            /// <summary>
            /// The status is invalid, the default value.
            /// </summary>
            Invalid,
            None = Invalid,

            /// <summary>
            /// The success.
            /// </summary>
            Success,

            /// <summary>
            /// The sent for OCR.
            /// </summary>
            SentForOCR,

            /// <summary>
            /// There was an error.
            /// </summary>
            Error
        }

        /// <summary>
        /// Tracks work done by an OCR worker.
        /// </summary>
        internal class OCRWork
        {
            private int? _processID;
            private Process _process;
            internal DateTime Heartbeat { get; set; } = DateTime.Now;

            internal OCRWork(string datasourceName, Models.WorkItem workItem, Process process, IndexWorkWatcher watcher)
            {
                WorkItem = workItem;
                WorkerProcess = process;
                Watcher = watcher;
                DatasourceName = datasourceName;
            }

            internal string DatasourceName { get; private set; }

            internal Models.WorkItem WorkItem { get; private set; }

            internal IndexWorkWatcher Watcher { get; private set; }

            /// <summary>
            /// The PID is captured when the process is set, because reading Id after the process is
            /// disposed throws.
            /// </summary>
            internal Process WorkerProcess { get { return _process; } private set { _process = value; _processID = _process?.Id; } }

            internal int? ProcessID { get { return _processID; } }
        }
    }
}

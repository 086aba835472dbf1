/*
 * Drives one server-side scanning pipeline through CANVAS service requests: StartNewAsync opens it
 * and returns a session holding the pipeline ID, ScanAsync streams scanned pages through a
 * three-stage dataflow (accept, upload, add to pipeline), and CompleteAsync or CancelAsync end it.
 * Upload handles that the server sets aside in StartNew and AddPage responses are kept in a shared
 * bag and used before a fresh handle is requested. Progress messages returned with AddPage and
 * TryComplete responses are decoded and forwarded to the caller's message target. ScanStart and
 * ScanState are data contracts, serialized to base64 and sent as request parameters; ScanState
 * carries its keyword lists as XML strings.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

using Meldanix.Scanning.Messages;
using Meldanix.ServiceModel.Messages;
using Meldanix.Types;
using Meldanix.ServiceModel;
using Meldanix.Localization;

namespace Meldanix.Scanning.OnBase
{
    // Threading: All accessible members (public static members included) are thread safe
    // unless otherwise noted by InternalsVisibile
    public sealed class ScanSession : IScanSession
    {
        /// <summary>
        /// Upload handles handed out by the server ahead of need, filled by
        /// AcceptReservedPageHandle and drained by GetPageHandleAsync; two uploads can call
        /// GetPageHandleAsync at once, so takes must be safe across threads.
        /// </summary>
        private readonly ConcurrentBag<Guid> _reservedPageHandles = new ConcurrentBag<Guid>();

        /// <summary>
        /// Page number sent with the next AddPage request, starting at 1; only the add stage, which
        /// handles one page at a time, advances it.
        /// </summary>
        private long _currentPageNumber = 1;
        /// <summary>
        /// Count of pages accepted from the scanner across every ScanAsync call on this session,
        /// raised with Interlocked.Increment.
        /// </summary>
        private long _totalScannedPages = 0;

        /// <summary>
        /// Only StartNewAsync builds sessions, and only after the server has returned a pipeline
        /// ID.
        /// </summary>
        private ScanSession(IServiceClient client, ScanStart scanStart, Guid pipelineID)
        {
            Client = client;
            ScanStart = scanStart;
            PipelineID = pipelineID;
        }

        /// <summary>
        /// Initialize a ScanSession to start the scanning pipeline on the OnBase server
        /// </summary>
        /// <returns>A task object representing the asynchronous operation</returns>
        public static async Task<ScanSession> StartNewAsync(IServiceClient client, ScanStart scanStart)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            if (scanStart == null)
            {
                throw new ArgumentNullException("scanStart");
            }

            var request = new Request() { ServiceProvider = "CANVAS", Name = "Core\\ScanningPipeline\\StartNew" };

            // The ScanStart is wrapped as a one-item sequence, serialized with the data contract
            // codec and base64 encoded so it can travel as a string parameter.
            var scanStartSendable = CodecExtensions.ToBase64(new DataContractCodec<ScanStart>((DataContractCodecOptions)null), Extensions.AsEnumerable(scanStart));

            request.AddParameter("scanStart", scanStartSendable);

            var response = await client.ExecuteAsync(request).ConfigureAwait(false);
            response.Validate();

            // The server returns the pipeline ID as text; Guid.Parse throws if it is not a GUID,
            // and every later request for this session sends the ID back.
            var pipelineID = Guid.Parse(response["pipelineID"].ToString());

            var scanSession = new ScanSession(client, scanStart, pipelineID);
            // A start response may already carry one reserved upload handle, which lets the first
            // page upload skip the UploadFileData request.
            scanSession.AcceptReservedPageHandle(response);

            return scanSession;
        }

        #region IScanSession

        /// <summary>
        /// Set from the last page of each file in the accept stage, so it reflects the most
        /// recently accepted file rather than the most recently uploaded one.
        /// </summary>
        public bool WasLastPageDuplex { get; private set; }

        public long TotalScannedPages
        {
            get
            {
                return _totalScannedPages;
            }
        }

        /// <summary>
        /// Wait for the pipeline to complete
        /// </summary>
        /// <returns>A task object representing the asynchronous operation.</returns>
        public async Task<ScanCompletedMessage> CompleteAsync(IAsyncMessageTarget<Message> messageTarget)
        {
            // Wait between TryComplete requests while the server reports the pipeline as not
            // finished.
            var pollDelay = TimeSpan.FromSeconds(1);

            // Loops until the server reports completion; the loop has no timeout, so only an
            // exception from a request ends it early.
            for (; ; )
            {
                var request = new Request() { ServiceProvider = "CANVAS", Name = "Core\\ScanningPipeline\\TryComplete" };
                request.AddParameter("pipelineID", PipelineID.ToString());

                var response = await Client.ExecuteAsync(request).ConfigureAwait(false);
                response.Validate();

                // Progress messages in each poll response are forwarded before the completion
                // check, so messages carried by the final response still reach the target.
                await AcceptMessagesAsync(response, messageTarget).ConfigureAwait(false);

                var completed = Convert.ToBoolean(response.Parameters.Values["completed"]);
                if (completed)
                {
                    var scanCompletedMessageBase64 = (string) response["scanCompletedMessage"];

                    // The completion message arrives base64 encoded as a sequence; Single throws
                    // if it decodes to zero or several messages.
                    var scanCompletedMessage = CodecExtensions.FromBase64<ScanCompletedMessage>(new DataContractCodec<ScanCompletedMessage>((DataContractCodecOptions)null), scanCompletedMessageBase64).Single();

                    // For example, a server value of 0 after 12 pages accepted by this session
                    // yields 12.
                    if (scanCompletedMessage.TotalScannedPages <= 0)
                    {
                        // We don't get the number of pages from the CompleteAsync request because AX doesn't track them.
                        // If this isn't supplied by the server, return it from this client.
                        scanCompletedMessage.TotalScannedPages = TotalScannedPages;
                    }

                    return scanCompletedMessage;
                }

                // Task.Delay is not cancellable here, so each poll waits the full second.
                await Task.Delay(pollDelay).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Cancel the pipeline
        /// The pipeline is guranteed to recieve this message eventually. This method returns when the request has been comitted.
        /// </summary>
        /// <returns>A task object representing the asynchronous operation</returns>
        public async Task CancelAsync()
        {
            // Only sends the cancel request; it does not touch a ScanAsync in progress, which
            // stops through its own cancellation token.
            var request = new Request() { ServiceProvider = "CANVAS", Name = "Core\\ScanningPipeline\\Cancel" };

            request.AddParameter("pipelineID", PipelineID.ToString());

            var response = await Client.ExecuteAsync(request).ConfigureAwait(false);

            response.Validate();
        }

        /// <summary>
        /// Acquire physically scanned pages and transmit them to the scanning pipeline
        /// </summary>
        /// <param name="scanner">Physical scanner to acquire images from</param>
        /// <param name="scanSettings">Settings to use during acquisition</param>
        /// <param name="scanState">The current scan state transmitted to the pipeline</param>
        /// <param name="messageTarget">Messages from the scanning pipeline are sent to this target</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>A task object representing the asynchronous operation</returns>
        public async Task ScanAsync(IScanner scanner, ScanSettings scanSettings, ScanState scanState, IAsyncMessageTarget<Message> messageTarget, CancellationToken token = default(CancellationToken))
        {
            RContract.RequiresNotNull(scanner, "scanner");
            RContract.RequiresNotNull(scanSettings, "scanSettings");

            // A zero MinimumTimePerPage turns off the per-page throttle in the add stage.
            var minimumTimePerPage = ScanStart.MinimumTimePerPage;

            // Started before scanning, so the throttle measures time from the start of this call
            // rather than from each page.
            Stopwatch stopwatch = Stopwatch.StartNew();
            // pagesAcquired counts pages passed to AddFileAsync and pagesAllowed is how many pages
            // the elapsed time permits; both are read and written only by the add stage.
            long pagesAcquired = 0;
            long pagesAllowed = 0;

            // First stage: records duplex state and the running page count, then reports the count
            // plus pages still in the scanning service buffer, e.g. the third page with 2 buffered
            // reports 5.
            Func<ScannedFile, Task<ScannedFile>> acceptPage = async page =>
            {
                WasLastPageDuplex = page.Details.Pages.Last().IsDuplex;

                long totalScannedPagesTemp = Interlocked.Increment(ref _totalScannedPages);

                if (messageTarget != null)
                {
                    await messageTarget.SendAsync(new PageScannedMessage(totalScannedPagesTemp + page.Details.PagesInScanningServiceBuffer)).ConfigureAwait(false);
                }
                return page;
            };

            // Holds at most one page with one worker, so further offers from the scanner are
            // postponed until this page moves on.
            var acceptPages = new TransformBlock<ScannedFile, ScannedFile>(acceptPage, new ExecutionDataflowBlockOptions() { EnsureOrdered = true, CancellationToken = token, BoundedCapacity = 1, MaxDegreeOfParallelism = 1 });

            // Second stage: takes a reserved handle or requests a new one, streams the page file
            // to that handle, and pairs the handle with the page for the add stage.
            Func<ScannedFile, Task<KeyValuePair<Guid, ScannedFile>>> uploadPage = async page =>
            {
                IProgress<long> bytesTransferredProgress = null;

                Guid pageHandle = await GetPageHandleAsync().ConfigureAwait(false);

                // The read stream is closed as soon as the upload finishes; the ScannedFile itself
                // is passed on unchanged.
                using (Stream pageDataStream = page.OpenRead())
                {
                    await Client.UploadAsync(pageDataStream, pageHandle, bytesTransferredProgress, token).ConfigureAwait(false);
                }

                return new KeyValuePair<Guid, ScannedFile>(pageHandle, page);
            };

            // Two uploads run at once, but EnsureOrdered releases results in input order, so page
            // numbers still follow scan order.
            var uploadPages = new TransformBlock<ScannedFile, KeyValuePair<Guid, ScannedFile>>(uploadPage, new ExecutionDataflowBlockOptions() { EnsureOrdered = true, CancellationToken = token, BoundedCapacity = 2, MaxDegreeOfParallelism = 2 });

            // Third stage: throttles, registers the uploaded page with the pipeline, reports the
            // upload, then drops scanState.
            Func<KeyValuePair<Guid, ScannedFile>, Task> addPage = async uploadedPage =>
            {
                if (minimumTimePerPage.TotalMilliseconds > 0)
                {
                    // Waits in one-second steps until elapsed time permits another page; with 2000
                    // ms per page and one page added, 3100 ms elapsed gives 1.55, which
                    // Convert.ToInt64 rounds to 2, so the second page proceeds.
                    while (pagesAllowed < pagesAcquired)
                    {
                        await Task.Delay(1000).ConfigureAwait(false);
                        pagesAllowed = Convert.ToInt64(stopwatch.ElapsedMilliseconds / minimumTimePerPage.TotalMilliseconds);
                    }
                }

                ++pagesAcquired;

                // Page numbers are assigned here, after upload ordering, and the post-increment
                // keeps the first page at 1.
                await AddFileAsync(uploadedPage.Value.Details, uploadedPage.Key, _currentPageNumber++, scanState, messageTarget).ConfigureAwait(false);

                if (messageTarget != null)
                {
                    await messageTarget.SendAsync(new PageUploadedMessage(uploadedPage.Value)).ConfigureAwait(false);
                }

                scanState = null; // turns off settings for subsequent pages
            };

            // One page at a time, so the page number, the throttle counters and the captured
            // scanState need no locking.
            var addPagesToPipeline = new ActionBlock<KeyValuePair<Guid, ScannedFile>>(addPage, new ExecutionDataflowBlockOptions() { EnsureOrdered = true, CancellationToken = token, BoundedCapacity = 1, MaxDegreeOfParallelism = 1 });

            // PropagateCompletion carries completion and faults from accept to upload to add, so
            // faulting acceptPages also ends addPagesToPipeline.Completion.
            using (acceptPages.LinkTo(uploadPages, new DataflowLinkOptions() { PropagateCompletion = true }))
            using (uploadPages.LinkTo(addPagesToPipeline, new DataflowLinkOptions() { PropagateCompletion = true }))
            {
                try
                {
                    // The scanner is handed the first block of the chain and feeds every acquired
                    // page into it.
                    Task scanTask = scanner.ScanAsync(scanSettings, acceptPages, token);

                    // await for the scannig to complete, but also abort early if any downstream encounters an error.
                    await (await Task.WhenAny(scanTask, addPagesToPipeline.Completion).ConfigureAwait(false)).ConfigureAwait(false);

                    // Be sure to await the scanning AND downstream errors
                    await Task.WhenAll(scanTask, addPagesToPipeline.Completion).ConfigureAwait(false);
                }
                catch (PaperJamException)
                {
                    // A paper jam is reported as a message and swallowed, so ScanAsync then
                    // returns without an exception.
                    if (messageTarget != null)
                    {
                        await messageTarget.SendAsync(new PaperJamMessage()).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    // something went wrong with downstream processing.  Fault the dataflow so that we don't hang
                    // because the TransformBlock furthest downstream terminated early with an exception
                    ((IDataflowBlock)acceptPages).Fault(e);
                    throw;
                }
            }
        }
        #endregion

        #region internal methods


        /// <summary>
        /// Upload page data to the server
        /// </summary>
        /// <param name="fileDetails">Description of the file</param>
        /// <param name="uploadID">The ID of the upload</param>
        /// <param name="pageNumber">The page number the file represents.  First page is page 1</param>
        /// <param name="scanState">The state of the settings applied to the scan.</param>
        /// <param name="messageTarget">Messages from the scanning pipeline are sent to this target</param>
        private async Task AddFileAsync(FileDetails fileDetails, Guid uploadID, long pageNumber, ScanState scanState, IAsyncMessageTarget<Message> messageTarget)
        {
            // fileDetails is checked before any request is built.
            RContract.RequiresNotNull(fileDetails, "fileDetails");

            var request = new Request { ServiceProvider = "CANVAS", Name = "Core\\ScanningPipeline\\AddPage" };

            request.AddParameter("pipelineID", PipelineID.ToString());

            request.AddParameter("uploadID", uploadID.ToString());

            // ScanAsync passes the session counter here, so numbering continues across several
            // ScanAsync calls on one session.
            request.AddParameter("pageNumber", pageNumber);

            // Serialized as a one-item array in base64, the same form used for the other data
            // contract parameters.
            request.AddParameter("fileDetails", CodecExtensions.ToBase64(new DataContractCodec<FileDetails>((DataContractCodecOptions)null), new[] { fileDetails }));

            // scanState is sent only when non-null, which ScanAsync arranges for the first page of
            // each call.
            if (scanState != null)
            {
                request.AddParameter("scanState", CodecExtensions.ToBase64(new DataContractCodec<ScanState>((DataContractCodecOptions)null), Extensions.AsEnumerable(scanState)));
            }

            var response = await Client.ExecuteAsync(request).ConfigureAwait(false);
            response.Validate();

            // An AddPage response can reserve a handle for a later upload, keeping the bag stocked
            // during a run.
            AcceptReservedPageHandle(response);

            await AcceptMessagesAsync(response, messageTarget).ConfigureAwait(false);
        }

        /// <summary>
        /// Prefers a reserved handle from the bag, in no guaranteed order; otherwise makes an
        /// UploadFileData request and reads the new handle from the sfID field.
        /// </summary>
        private async Task<Guid> GetPageHandleAsync()
        {
            Guid pageHandle;
            if (_reservedPageHandles.TryTake(out pageHandle))
            {
                return pageHandle;
            }

            var request = new Request() { ServiceProvider = "CANVAS", Name = "Core\\ScanningPipeline\\UploadFileData" };

            request.AddParameter("pipelineID", PipelineID.ToString());

            var response = await Client.ExecuteAsync(request).ConfigureAwait(false);

            response.Validate();

            // new Guid(string) throws a FormatException if sfID is not a GUID.
            pageHandle = new Guid(response["sfID"].ToString());

            return pageHandle;
        }
        #endregion internal methods

        #region private methods

        /// <summary>
        /// Does nothing without a target or when progressMessages is missing, not a string, or
        /// blank; otherwise decodes every message with MessageCodec and awaits each send in order.
        /// </summary>
        private async Task AcceptMessagesAsync(Response response, IAsyncMessageTarget<Message> messageTarget)
        {
            // If there are messages from the pipeline, download them and pass them onto the user code.
            if (messageTarget != null && response["progressMessages"] as string is string progressMessagesBase64 && !string.IsNullOrWhiteSpace(progressMessagesBase64))
            {
                IEnumerable<Message> messages = CodecExtensions.FromBase64<Message>(new MessageCodec(), progressMessagesBase64);

                foreach (var message in messages)
                {
                    await messageTarget.SendAsync(message).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Adds at most one handle per response; an absent or blank pageHandle field adds nothing,
        /// and a value that is not a GUID makes Guid.Parse throw.
        /// </summary>
        private void AcceptReservedPageHandle(Response response)
        {
            // If there is a page handle set aside for an upload, save it to re-use for future uploads
            if (response["pageHandle"] is string sfidBase64 && !string.IsNullOrWhiteSpace(sfidBase64))
            {
                Guid pageHandle = Guid.Parse(sfidBase64);
                _reservedPageHandles.Add(pageHandle);
            }
        }

        #endregion

        #region properties

        private IServiceClient Client { get; }
        private Guid PipelineID { get; }
        /// <summary>
        /// The start settings; ScanAsync reads MinimumTimePerPage from it.
        /// </summary>
        public ScanStart ScanStart { get; }

        #endregion
    }

    /// <summary>
    /// Identifies one page by document and page ID, serialized as an entry of
    /// ScanStart.RescanPageQueue.
    /// </summary>
    [DataContract]
    public sealed class RescanPageInfo
    {
        [DataMember]
        public long DocumentID { get; set; }

        [DataMember]
        public long PageID { get; set; }
    }

    /// <summary>
    /// Start parameters sent base64 encoded with the StartNew request.
    /// </summary>
    [DataContract]
    public sealed class ScanStart
    {
        [DataMember]
        public long QueueID { get; set; }

        [DataMember]
        public long BatchID { get; set; }

        [DataMember]
        public string BatchName { get; set; }

        [DataMember]
        public long StepID { get; set; }

        [DataMember]
        public ScanMode ScanMode { get; set; }

        [DataMember]
        public AcquisitionMode AcquisitionMode { get; set; }

        [DataMember]
        public ScanOperation ScanOperation { get; set; }

        [DataMember]
        public long TargetDocumentID { get; set; }

        [DataMember]
        public long RelativePageNumber { get; set; }

        [DataMember]
        public long InsertionPosition { get; set; }

        /// <summary>
        /// Zero, the default, disables the per-page throttle in ScanAsync.
        /// </summary>
        [DataMember]
        public TimeSpan MinimumTimePerPage { get; set; } = TimeSpan.Zero;

        /// <summary>
        /// The setter is private, so callers fill the existing queue rather than replacing it.
        /// </summary>
        [DataMember]
        public Queue<RescanPageInfo> RescanPageQueue { get; private set; } = new Queue<RescanPageInfo>();

        /// <summary>
        /// Delegates copying to the same data contract codec used for the wire format.
        /// </summary>
        public ScanStart DeepClone()
        {
            return new DataContractCodec<ScanStart>((DataContractCodecOptions)null).DeepClone(this);
        }
    }

    /// <summary>
    /// Scan settings sent with the first AddPage of a ScanAsync call; keyword lists travel as XML
    /// strings through private DataMember properties.
    /// </summary>
    [DataContract]
    public sealed class ScanState
    {
        public ScanState()
        {
        }

        #region public methods
        /// <summary>
        /// Clears the four one-shot delete and new-document flags; every other setting is kept.
        /// </summary>
        public void ResetOptionsForScanComplete()
        {
            ShouldDeleteLastDocument = false;
            ShouldDeleteLastImage = false;
            ShouldDeleteLastPage = false;
            ShouldStartNewDocument = false;
        }

        #endregion public methods

        #region serialized properties

        [DataMember]
        public bool AdjustDuplex { get; set; }
        [DataMember]
        public DateTime? DocumentDate { get; set; }
        [DataMember]
        public long DocumentTypeID { get; set; }
        [DataMember]
        public long ScanFormatID { get; set; }
        [DataMember]
        public long PagesPerDocument { get; set; }
        /// <summary>
        /// Not a data member; the serializer reaches it through KeywordRecordsSerialized.
        /// </summary>
        public ElementList KeywordRecords { get; set; }
        [DataMember]
        private string KeywordRecordsSerialized
        {
            get => WriteXml(KeywordRecords);

            set => KeywordRecords = ReadXmlAs(value, () => new ElementList("keywords"));
        }
        public ElementList AllKeywords { get; set; }
        [DataMember]
        private string AllKeywordsSerialized
        {
            get => WriteXml(AllKeywords);

            set => AllKeywords = ReadXmlAs(value, () => new ElementList("keywords"));
        }

        [DataMember]
        public bool ShouldStartNewDocument { get; set; }
        [DataMember]
        public bool ShouldDeleteLastDocument { get; set; }
        [DataMember]
        public bool ShouldDeleteLastImage { get; set; }
        [DataMember]
        public bool ShouldDeleteLastPage { get; set; }
        [DataMember]
        public PageRotation Rotation { get; set; }
        [DataMember]
        public PageFlip Flip { get; set; }

        #endregion serialized properties

        #region factory methods

        /// <summary>
        /// Returns null for null xml without calling the factory; otherwise builds the object and
        /// lets it read itself from the XML.
        /// </summary>
        private static TServiceObject ReadXmlAs<TServiceObject>(string xml, Func<TServiceObject> factory) 
            where TServiceObject : Meldanix.Public.ServiceObject
        {
            // The factory is checked even when xml is null.
            Guard.VerifyArgumentNotNull(factory, nameof(factory));

            if (xml == null)
            {
                return default(TServiceObject);
            }

            var obj = factory();
            var serviceObject = obj as Meldanix.Public.ServiceObject;
            serviceObject?.ReadXml(xml);

            return obj;
        }

        /// <summary>
        /// Returns null for a null element, so ReadXmlAs gives null back on the way in.
        /// </summary>
        private static string WriteXml(Meldanix.Public.ServiceObject element)
        {
            if (element == null)
            {
                return null;
            }

            var sb = new System.Text.StringBuilder();

            // Disposing the writer flushes it into the builder before ToString is read; the XML
            // declaration is left out.
            using (var writer = System.Xml.XmlWriter.Create(sb, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                element.WriteXml(writer);
            }

            return sb.ToString();
        }

        #endregion factory methods
    }
}

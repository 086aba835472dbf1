using Meldanix.Core;
using Meldanix.Core.ERS;
using Meldanix.Core.ERS.Data;
using Meldanix.Core.ERS.Messaging;
using static Meldanix.Core.EventManager;
using Meldanix.Logging;
using Meldanix.Integrations.TPE.Data;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.PlatterManagement;
using FenteLor;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Integrations.TPE
{
    /// <summary>
    /// Custom ERS client implementation
    /// </summary>
    public class Client : IERSClient
    {
        #region Private Properties

        /// <summary>
        /// WCF client to talk to a ERS Custom Server, which will do all the actual
        /// work. This is not the same as an ERSClient object, despite the name.
        /// ERSClient instances are created by the ERS Service on the custom server,
        /// and delegate the real work to instances of this class.
        /// </summary>
        private IThirdPartyECMServices _serviceClient;

        /// <summary>
        /// Buffer containing all messages to be sent off to the server
        /// </summary>
        private BlockingCollection<Message> _messages;

        /// <summary>
        /// The config
        /// </summary>
        private readonly ERSConfig _config;

        /// <summary>
        /// The destination of this customer, containing the URL information.
        /// </summary>
        private readonly ERSServerInfo _info;

        /// <summary>
        /// Token for canceling threads
        /// </summary>
        private readonly CancellationTokenSource _tokenSource;

        /// <summary>
        /// Has a response been recieved from the host
        /// </summary>
        private readonly LockableField<bool> _isReachable;

        /// <summary>
        /// A collection containing tasks that are working against the message buffers
        /// </summary>
        private List<Task> _workers = new List<Task>();
        #endregion

        #region Constants

        private const String HostCommFailedFormat = "Host '{0}' could not be successfully pinged. No messages will be delivered till the next successful ping.";
        private const String HostErrFormat = "Host '{0}' could not be successfully pinged. No messages will be delivered till the next successful ping. Error Message:\n {1}";

        private readonly int TimeOut = (int)(TimeSpan.FromMinutes(5).TotalMilliseconds);
        #endregion

        #region Constructors

        public Client(ERSConfig config, ERSServerInfo info)
        {
            _tokenSource = new CancellationTokenSource();
            // The buffer holds at most 150 messages; Post blocks in five second retries while it
            // is full, so producers stall rather than drop messages.
            _messages = new BlockingCollection<Message>(150);

            _config = config;
            _info = info;

            //Start out as true, till we receive a false pong
            _isReachable = new LockableField<bool>();
            // Workers deliver until a ping or a missing endpoint proves otherwise, so a fresh
            // client does not wait for its first ping before sending.
            _isReachable.Value = true;

            // Create a custom WCF client using the ERS service interface
            if (info.Target.ToLower().Contains("https"))
            {
                // Both bindings are named, so they must exist in the application config; the
                // choice only checks whether the target contains "https" ignoring case.
                _serviceClient = ChannelFactory<IThirdPartyECMServices>.CreateChannel(
                                        new BasicHttpBinding("SecureStreamingHttp"),
                                        new EndpointAddress(info.Target));
            }
            else
            {
                _serviceClient = ChannelFactory<IThirdPartyECMServices>.CreateChannel(
                                new BasicHttpBinding("UnSecureStreamingHttp"),
                                new EndpointAddress(info.Target));
            }

            // Create the worker tasks and start them
            for (int count = 0; count < config.Concurrency; count++)
            {
                // LongRunning gives each worker its own thread, since each loops until
                // cancellation and sleeps for a minute at a time while the host is down.
                Task task = new Task(processMessages, _tokenSource.Token, TaskCreationOptions.LongRunning);
                _workers.Add(task);
                task.Start();
            }
        }
        #endregion

        #region IERSClient Members

        /// <summary>
        /// Posts the specified messages to the message queue
        /// </summary>
        /// <param name="messages">The messages.</param>
        public void Post(IList<IERSMessage> messages)
        {
            //cast to our current message type
            foreach (Message m in messages)
            {
                //Verify a message is for this customer (should never fail)
                if (m.Url != _info.ID) continue;

                while (!_messages.TryAdd(m, 5000));
            }
        }

        /// <summary>
        /// Recieve a ping message from the ERS Service
        /// </summary>
        /// <param name="m">The m.</param>
        public void Ping(IERSMessage m)
        {
            try
            {
                // The previous value is kept so the recovery message is written only on the
                // transition from unreachable to reachable.
                bool lastSuccess = _isReachable.Value;
                _isReachable.Value = _serviceClient.Ping();

                if (!_isReachable.Value)
                {
                    TraceLogWriter.Write(string.Format(HostCommFailedFormat, _info.Target.Trim()));
                }
                else
                {
                    if (!lastSuccess)
                    {
                        TraceLogWriter.Write("Successfully pinged host at {0}. Message delivery will be renewed.", _info.Target.Trim());
                    }

                    //If we are successfully processing messages, update any messages marked as retransmit over till we hit the message health threshold.
                    DataAccess DA = new DataAccess(_config.DataSource);
                    // Messages parked as Retransmit are put back to NotAttempted on every
                    // successful ping, so a reachable host gets them again.
                    DA.Update((int)MessageStatus.Retransmit, (int)MessageStatus.NotAttempted, _info.ID);
                }
            }
            catch (FaultException ex)
            {
                // Any ping failure, including a fault returned by the service, pauses delivery
                // until the next successful ping.
                TraceLogWriter.Write(HostErrFormat, _info.Target.Trim(), ex.GetBaseException().Message);
                _isReachable.Value = false;
            }
            catch (Exception ex)
            {
                TraceLogWriter.Write(HostErrFormat, _info.Target.Trim(), ex.Message);
                _isReachable.Value = false;
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            // Marking the host unreachable before cancelling keeps workers from starting another
            // delivery while shutdown proceeds.
            _isReachable.Value = false;
            _tokenSource.Cancel();
            //Joining each task for two minutes (if they do not responded they will be abandoned)
            _workers.ForEach(t => t.Wait(TimeSpan.FromMinutes(2)));
            // Workers still running after their two minute wait can still observe the token after
            // this point.
            _tokenSource.Dispose();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Logs the DB.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <param name="response">The response received for the message.</param>
        /// <param name="additionalInfo">Additional information logged on failure.</param>
        private void updateDB(Message m, TransmitMessageResponse response, string additionalInfo)
        {
            try
            {
                DataAccess DA = new DataAccess(_config.DataSource);

                // Every status is recorded against the message's events so they are not picked up
                // again in the same state; only Retransmit and NotAttempted leave them pending.
                switch (response.Status)
                {
                    case TransmitMessageStatus.Success:
                        DA.Update((int)MessageStatus.Success, m.Events.ToArray(), m.Url);
                        DA.LogMessage(m, (uint)LogType.Success, String.Format("Successfully delivered message to '{0}'", _info.Target.Trim()));
                        // For deletes and purges the stored UIDs of the removed aliases are
                        // dropped so later page events do not reuse them.
                        if (m.ActionNum.IsFlagSet(DocumentEventType.Delete) || m.ActionNum.IsFlagSet(DocumentEventType.Purge))
                        {
                            //Remove UIDs associated with this document if seen before
                            if (m.ImpactedAliases != null)
                            {
                                foreach (string alias in m.ImpactedAliases)
                                {
                                    DA.DeleteUid(alias);
                                }
                            }

                        }
                        else if (isPageDataEvent(m))
                        {
                            //Clear UIDs if required and log the new one
                            if (m.SubactionNum.IsFlagSet(DocumentEventFlags.IntraDocumentAccess) && m.ImpactedAliases != null)
                            {
                                //Remove UIDs associated with this document if seen before
                                foreach (string alias in m.ImpactedAliases)
                                {
                                    DA.DeleteUid(alias);
                                }
                            }

                            //Log all aliases sent
                            foreach (AliasToken token in m.Tokens)
                            {
                                // Each token's alias may have been replaced by a custom alias
                                // returned from the server before this runs.
                                DA.LogPageUid(token);
                            }
                        }

                        DA.Update((int)MessageStatus.Success, m.Events.ToArray(), m.Url);
                        string msg = String.Format("Delivered message to {0}.", _info.Target.Trim());
                        DA.LogMessage(m, (uint)LogType.Success, msg);
                        break;
                    case TransmitMessageStatus.Fail:
                        // A failed delivery is still marked Success so it is not picked up again;
                        // the failure is kept only in the message log.
                        DA.Update((int)MessageStatus.Success, m.Events.ToArray(), m.Url);
                        string errorMsg = String.Format("Failed to deliver message to {0}.\n\n{1}", _info.Target.Trim(), additionalInfo);
                        DA.LogMessage(m, (uint)LogType.Failure, errorMsg);
                        break;
                    case TransmitMessageStatus.Retransmit:
                        DA.Update((int)MessageStatus.Retransmit, m.Events.ToArray(), m.Url);
                        break;
                    case TransmitMessageStatus.NotAttempted:
                        DA.Update((int)MessageStatus.NotAttempted, m.Events.ToArray(), m.Url);
                        break;
                    case TransmitMessageStatus.UncommittedDeliveryCancellation:
                        //No longer delivering this message, purge it and log a successful cancellation.
                        DA.Update((int)MessageStatus.Success, m.Events.ToArray(), m.Url);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Database errors are logged and swallowed so a worker keeps running after a
                // failed status write.
                ErrorViewerWriter.Write(-1, "Failed to write message log information to the database.", LogLevel.Error);
                ErrorViewerWriter.Write(ex);
            }
        }

        private bool verifyPageDataInValidLocation(Session session, Message m, Rendition currentRendition, long url)
        {
            if (currentRendition == null)
            {
                ErrorViewerWriter.Write(-1, "Unable to find rendition for document.", LogLevel.Error);
                return false;
            }

            IThirdPartyEcm thirdPartyEcmDiskGroupManager = Meldanix.Core.PlatterManagement.Factory.GetThirdPartyEcm(session);

            // Pages already on a disk group configured for the external store need no copying.
            if (!thirdPartyEcmDiskGroupManager.PagesExistOnThirdPartyEcm(currentRendition.Pages))
            {
                //Check default disk group
                DocumentType docType = currentRendition.Document.DocumentType;
                if (!thirdPartyEcmDiskGroupManager.DiskGroupContainsThirdPartyECM(docType.DiskgroupID))
                {
                    string alertMsg = String.Format("Document {0} did not have all pages on a disk group configured for Third Party ECM and its Document Type ('{1}') default disk group is also not configured for Third Party ECM." +
                        "Propagation of page data has failed to be sent to Third Party ECM.", currentRendition.Document.ID, currentRendition.Document.DocumentType.NameLocalized);

                    ErrorViewerWriter.Write(-1, alertMsg, LogLevel.Error);

                    DataAccess DA = new DataAccess(session.DataSourceName);
                    // The message is closed as Success with a warning so it is not attempted again
                    // while the disk group setup is unchanged.
                    DA.Update((int)MessageStatus.Success, m.Events.ToArray(), url);
                    DA.LogMessage(m, (uint)LogType.Warning, alertMsg);

                    return false;
                }
                else
                {
                    //Trigger archive to attempt to copy pages to the default disk group. If the document has yet
                    //to be archived, this is not required.
                    Meldanix.Core.PlatterManagement.Factory.GetArchival(session).CopyDocumentPageListToDiskGroup(docType.DiskgroupID, currentRendition.Pages);

                    //Set ourselves to archived so any pages that do not exist on a TPE disk group are archived properly.
                    DocumentStorageProperties storageProperties = new DocumentStorageProperties();
                    // The document is stored as archived without raising an archive event, so this
                    // copy does not feed back into the event stream.
                    storageProperties.DocumentProperties.StorageType = StorageType.Archived;
                    storageProperties.StorageOptions = StorageOptions.SkipArchiveEventCreationAndProcessing;
                    //Trigger a full archive
                    StorageHandler.StoreDocument(session, currentRendition.Document, storageProperties);
                }
            }
            return true;
        }

        /// <summary>
        /// Verifies if the action was related to a page data change
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool isPageDataEvent(Message message)
        {
            bool page = false;
            // Deletes and purges are never page data events, even when other flags are also set.
            if (!message.ActionNum.IsFlagSet(DocumentEventType.Delete) && !message.ActionNum.IsFlagSet(DocumentEventType.Purge))
            {
                page = message.ActionNum.IsFlagSet(DocumentEventType.ImportPage) ||
                    message.ActionNum.IsFlagSet(DocumentEventType.Create) ||
                    message.SubactionNum.IsFlagSet(DocumentEventFlags.Replace) || //flag 64
                    message.SubactionNum.IsFlagSet(DocumentEventFlags.PageChange) || //flag 16
                    message.SubactionNum.IsFlagSet(DocumentEventFlags.IntraDocumentAccess) ||//flag 256
                    message.ActionNum.IsFlagSet(DocumentEventType.DocModify); //This is for annotations
            }

            return page;
        }

        private void processMessages()
        {
            // This holds the current lock holder reported by TryLock and is reused across
            // iterations of this worker.
            LockableItem checkedOutLockableItem = default(LockableItem);
            //Keep checking as long as this task is being servied
            while (!_tokenSource.IsCancellationRequested)
            {
                // While the host is unreachable workers poll once a minute and take nothing from
                // the buffer, so queued messages stay queued.
                if (!_isReachable.Value)
                {
                    TraceLogWriter.Write("Unable to communicate with '{0}' no messages will be processed until communication is restored.", _info.Target);
                    Thread.Sleep(TimeSpan.FromMinutes(1));
                    //If we are expected to die, then it does not make sense to try to deliver the message. Return now.
                    if (_tokenSource.IsCancellationRequested) return;
                    continue;
                }
                Message m = null;

                //Loop until we get a message the preferred destination. If we kill our service, kill the loop.
                try
                {
                    while (!_messages.TryTake(out m, 5000, _tokenSource.Token))
                    {
                        if (_tokenSource.IsCancellationRequested)
                        {
                            return;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    return;
                }

                //This should never be hit, but it matches the ERS Implementation example if missed then there would be a deadlock without it.
                if (m.Url != _info.ID) continue;
                bool documentWasCheckedOut = false;
                bool messageRequeued = false;
                LockableItem documentLock = null;

                // The session comes from a shared pool and is always released in the finally
                // block, including on every continue.
                Session session = EventRelayService.SessionPool.Acquire();
                LockManager lockManager = new LockManager(session);
                try
                {
                    Rendition currentRendition = null;

                    // Document ID resolution runs with privilege checks overridden so lookups do
                    // not fail on the session user's document type rights.
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DocView))
                    {
                        Document doc = Document.FromID(session, m.Document.ID);
                        if (doc == null) continue;
                        Revision revision = doc.Revisions[m.Document.RevisionID];
                        if (revision == null) continue;
                        currentRendition = revision.Renditions[m.Document.RenditionID];
                    }

                    if (currentRendition == null) continue;

                    // Only process docs that are committed.
                    if (!currentRendition.Document.IsCommitted)
                    {
                        var transResp = new TransmitMessageResponse();
                        transResp.Status = TransmitMessageStatus.NotAttempted;

                        TraceLogWriter.Write("Document {0} has not been committed. Message will not be delivered.", currentRendition.DocumentID);

                        updateDB(m, transResp, string.Empty);
                        continue;
                    }

                    var responses = new List<TransmitMessageStatus>();

                    if (m.ActionNum.IsFlagSet(DocumentEventType.Delete) ||
                        m.ActionNum.IsFlagSet(DocumentEventType.Purge))
                    {
                        if (m.ImpactedAliases != null && m.ImpactedAliases.Count > 0)
                        {
                            foreach (string alias in m.ImpactedAliases)
                            {
                                _serviceClient.Delete(alias);
                            }
                        }

                        updateDB(m, new TransmitMessageResponse() { Status = TransmitMessageStatus.Success }, String.Empty);
                    }
                    else if (isPageDataEvent(m))
                    {
                        //Yank the checkout item to check of the currently lockable item. If we have already locked the datafile, don't need to do this.
                        //If the datefile is locked/ double locked we can have issues with conflicting lock UIDs
                        documentLock = new LockableItem(session, new DocCheckout(session, currentRendition.Document));

                        if (!lockManager.TryLock(documentLock, out checkedOutLockableItem))
                        {
                            string msg = string.Format("Unable to access the document's data (ID # {0}). The document is currently locked. Will retry later.", m.Document.ID);
                            TraceLogWriter.Write(msg);

                            //If the lock is held, then the lock is due to an ECM action (i.e. export) and we should immediately retry.
                            //Otherwise, this message will persist in the buffer for a period of time before trying again this could have
                            //implications if things are to get out of sync.
                            if (checkedOutLockableItem != null && checkedOutLockableItem.LockStatus == LockStatus.LockHeldByECM)
                            {
                                // Locks held by an ECM action are short lived, so the message goes
                                // straight back into the buffer; this blocks while the buffer is
                                // full.
                                _messages.Add(m, _tokenSource.Token);
                                messageRequeued = true;
                            }
                            else
                            {
                                // Other locks leave the events NotAttempted for a later pass
                                // instead of spinning on the buffer.
                                updateDB(m, new TransmitMessageResponse() { Status = TransmitMessageStatus.NotAttempted }, msg);
                            }
                            continue;
                        }

                        // Now that we know the document isn't locked, verify the pages. We do this so we don't alert to disk group checks we cannot verify
                        // due to a document being checked out/locked.
                        //If it is checked out, the user must be allowed to view the document, so the locked status is expected.
                        documentWasCheckedOut = true;
                        if (!verifyPageDataInValidLocation(session, m, currentRendition, m.Url))
                        {
                            continue;
                        }

                        //The filename property does not respect the page data relative path property when it comes to fastfetches, work around this.
                        // If the relative paths are different assume that we should be using the page data path for the alias to keep locations the same.
                        if (currentRendition.Pages.IsMultiplePhysicalFiles())
                        {
                            // One token per physical file groups pages by relative path, so each
                            // file's pages are sent together.
                            foreach (var grp in currentRendition.Pages.GroupBy(dp => dp.RelativePath))
                            {
                                m.Tokens.Add(new AliasToken(grp));
                            }
                        }
                        //Concatenated image handling
                        else if (currentRendition.IsConcatenatedImage)
                        {
                            // Concatenated images share a file, so pages are grouped by both path
                            // and offset into one token per image.
                            foreach (IGrouping<SimpleConcatGroup, DocumentPage> grp in currentRendition.Pages.GroupBy(dp => new SimpleConcatGroup { RelativePath = dp.RelativePath, Offset = dp.Offset }))
                            {
                                m.Tokens.Add(new AliasToken(grp));
                            }
                        }
                        else
                        {
                            DocumentDataProvider ddp = new DocumentDataProvider(session);
                            PageData pageData = ddp.GetDocument(currentRendition, ContentType.Any);

                            //We handle concatenated images differently since the data is already put together.
                            m.Tokens.Add(new AliasToken(currentRendition.Pages[0], pageData.Stream, pageData.GeneralProperties.Extension));
                        }

                        //We currently aren't simulating the old behavior of pass a single stream. We could by setting the data
                        //and extension. At this point we do not have any documentation to suggest we need to keep that behavior.
                        m.TotalContentParts = m.Tokens.Count;

                        // Impacted aliases go out with the first token only; the list is restored
                        // afterwards for the database update.
                        List<string> temp = m.ImpactedAliases;
                        //Send must make sure that if the only action was to add, that the data is sent. If in the future we need any algorithm changes,
                        //resolve the algorithm here (IE: if page data changed, move, etc. we need to take a certain action, we can resolve it beforehand)
                        foreach (AliasToken token in m.Tokens)
                        {
                            //Methodology is to treat each token for page data as a new message to send to the server.
                            //Currently any valid export will cause all tokens to move. Since we do not have a way to determine if our remote page data location
                            //is invalid, we perform the export from the current file. (IE deleting page 7 will cause move from page 7 to end of file).
                            //Make sure all tokens are valid.
                            m.Data = token.Stream;
                            m.DataExtenstion = token.Extension;
                            m.DefaultAlias = token.Alias;
                            TransmitMessageResponse transResponse = _serviceClient.TransmitMessage(m);

                            //If a custom alias was returned update it for committing to the DB later on.
                            if (!string.IsNullOrWhiteSpace(transResponse.CustomAlias) &&
                                string.Compare(transResponse.CustomAlias, m.DefaultAlias, true) != 0)
                            {
                                token.Alias = transResponse.CustomAlias;
                            }

                            responses.Add(transResponse.Status);
                            if (transResponse.Status == TransmitMessageStatus.Fail && !string.IsNullOrWhiteSpace(transResponse.StatusInfo))
                            {
                                var da = new DataAccess(session.DataSourceName);
                                da.LogMessage(m, (uint)LogType.Failure, transResponse.StatusInfo);
                            }

                            //resetObjectProperties,otherwise we send the impacted results multiple times and overwrite actions that occur.
                            if (m.ImpactedAliases != null && m.ImpactedAliases.Count > 0)
                            {
                                m.ImpactedAliases = new List<string>();
                            }
                        }

                        m.ImpactedAliases = temp;

                        // With none of these matched, for example only NotAttempted results, the
                        // status keeps the response's default value.
                        TransmitMessageResponse response = new TransmitMessageResponse();

                        // All Success gives Success, any Fail gives Fail, otherwise any Retransmit
                        // gives Retransmit.
                        if (responses.All(s => s == TransmitMessageStatus.Success))
                        {
                            response.Status = TransmitMessageStatus.Success;
                        }
                        else if (responses.Any(s => s == TransmitMessageStatus.Fail))
                        {
                            response.Status = TransmitMessageStatus.Fail;
                        }
                        else if (responses.Any(s => s == TransmitMessageStatus.Retransmit))
                        {
                            response.Status = TransmitMessageStatus.Retransmit;
                        }

                        updateDB(m, response, String.Empty);
                    }
                    else
                    {
                        TransmitMessageResponse transResponse = _serviceClient.TransmitMessage(m);

                        updateDB(m, transResponse, transResponse.StatusInfo);
                    }
                }
                catch (FaultException ex)
                {
                    //FaultExceptions means we cross the server fine, but the sevice has an issue it can recover from.
                    Exception baseException = ex.GetBaseException();
                    ErrorViewerWriter.Write(baseException, true);

                    //Message could not be delivered currently.... should we retry immediately?
                    updateDB(m, new TransmitMessageResponse() { Status = TransmitMessageStatus.Fail }, baseException.Message);
                }
                catch (EndpointNotFoundException ex)
                {
                    //No message will continue to deliver if host is not found
                    if (_isReachable.Value)
                    {
                        _isReachable.Value = false;
                        // Only the worker that first flips the flag logs the outage, so parallel
                        // workers do not repeat it.
                        ErrorViewerWriter.Write(-1, string.Format("Unable to reach server. Message delivery will be haulted until {0} can be reached.", _info.Target), LogLevel.Error);
                        ErrorViewerWriter.Write(ex, true, null);
                    }
                    //Message could not be delivered currently.... should we retry immediately?
                    updateDB(m, new TransmitMessageResponse() { Status = TransmitMessageStatus.NotAttempted }, ex.Message);
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex, true, null);
                    updateDB(m, new TransmitMessageResponse() { Status = TransmitMessageStatus.Fail }, ex.Message);
                }
                finally
                {
                    // The document is unlocked only if this worker took the lock, and before the
                    // session goes back to the pool.
                    if (documentWasCheckedOut && documentLock != null)
                    {
                        lockManager.TryUnlock(documentLock);
                    }
                    EventRelayService.SessionPool.Release(session);
                    // The message is disposed unless it was put back into the buffer above.
                    if (!messageRequeued)
                    {
                        m.Dispose();
                    }
                }
            }
        }
        #endregion
    }
}

/*
 * Implements request handlers for batch scanning: checking batch locks, reading barcode processes,
 * editing scan formats, favourites and scan queue settings, renaming and redating batches, and
 * listing scan queues with batch counts. Each handler is a private method marked with
 * ServiceMethod. It reads named inputs through GetRequestProperty or GetRequestElement, calls
 * static data methods on ScanQueue, ScanFormat, BatchScan and related types, and writes outputs
 * with SoaResponse.AddParameter. All handlers share the Session for the user, the workstation and
 * the data source. Several handlers treat the list from ScanQueue.GetScanQueues(Session) as the
 * set of queues the caller may use. No handler depends on another having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Contains services for the object scanning
    /// and managing the object scanning process.
    /// </summary>
    internal partial class BatchProcessService : ServiceClassBase
    {
        #region GetBarcodeProcess Service

        /// <summary>
        /// Checks to see if the batch is currently scanned by another user and returns true/false
        /// </summary>
        [ServiceMethod("CheckForLocksOnBatches")]
        [ServiceParameter("batchids", true, ServiceParameterDirection.In)]
        [ServiceParameter("anylocks", true, ServiceParameterDirection.Out)]
        private void CheckForLocksOnBatches()
        {
            // check for locks on scanqueue set
            ScanQueueList queues = ScanQueue.GetScanQueues(Session);
            // batchids is a comma-separated list. With the empty default, Split yields one empty
            // entry that fails TryParse, so nothing is checked and anylocks is false.
            string scanBatchIDs = GetRequestProperty("batchids", string.Empty);
            var hasLocks = false;
            // Doc sets from every batch that passes the batch-level checks are gathered here. They
            // are tested only after all batches have been looked at.
            var docSetsInBatch = new List<BatchDocumentSet>();

            foreach (string scanBatchID in scanBatchIDs.Split(','))
            {
                long batchNum;
                // Non-numeric entries are skipped rather than failing the request. For example,
                // "12,abc,15" checks batches 12 and 15 only.
                if (!long.TryParse(scanBatchID, out batchNum))
                {
                    continue;
                }

                BatchScan batch;
                // The query security checks are lifted only for this lookup. Access is then
                // decided by the queue-membership test further down.
                using (Session.Security.OverrideBatchQuerySecurityChecks())
                {
                    batch = BatchScan.FromID(Session, batchNum);
                }

                // An ID with no matching batch is ignored and does not count as a lock.
                if (batch == null)
                {
                    continue;
                }

                // The first lock found ends the loop, so later IDs are not examined. Because
                // hasLocks is now true, the doc sets gathered so far are never checked.
                if (batch.IsProcessing())
                {
                    hasLocks = true;
                    break;
                }

                // if the user does not have access to this batch queue then return a true on locks
                // so the client/user can't open the batch
                if (!queues.ContainsID(batch.ScanQueue.ID))
                {
                    hasLocks = true;
                    break;
                }

                // A null result is tolerated and adds nothing to the doc sets checked later.
                var docSets = BatchDocumentSet.GetBatchDocSetsByBatchId(Session, batch.ID, false);
                if (docSets != null)
                {
                    docSetsInBatch.AddRange(docSets);
                }
            }

            // Only want to check for locks on the batch document sets if there are no locks on the batch
            // scans. This is because:
            //   1) The batch will lock when it is being altered (for example during document split/marking)
            //   2) When processing happens, the batch is locked, but not the doc sets
            if (!hasLocks)
            {
                foreach (BatchDocumentSet docSet in docSetsInBatch)
                {
                    LockableItem info = null;
                    // Only the true/false result matters here; the lock details returned in info
                    // are not used.
                    if (docSet.IsLocked(Session, out info))
                    {
                        hasLocks = true;
                        break;
                    }
                }
            }

            // anylocks is always returned, including when no ID in the list could be parsed or
            // found.
            SoaResponse.AddParameter("anylocks", hasLocks);
        }

        /// <summary>
        /// Gets the barcode process for the specified scan queue and scan barcode
        /// </summary>
        [ServiceMethod("GetBarcodeProcess")]
        [ServiceParameter("ScanBarcodeID", true, ServiceParameterDirection.In)]
        [ServiceParameter("ScanQueueID", true, ServiceParameterDirection.In)]
        [ServiceParameter("barcodeprocess", false, ServiceParameterDirection.Out)]
        [ServiceParameter("barcodefields", false, ServiceParameterDirection.Out)]
        private void GetBarcodeProcess()
        {
            // Both IDs default to 0. A missing ScanQueueID fails the check below, and the method
            // then returns no parameters at all.
            long scanBarcodeID = GetRequestProperty("ScanBarcodeID", 0L);
            long scanQueueID = GetRequestProperty("ScanQueueID", 0L);

            if (scanQueueID > 0)
            {
                // The queue is searched for in the session's queue list rather than loaded by ID.
                // A null result therefore means the queue is not in that list, which is logged
                // below as a rights problem.
                ScanQueue queue = ScanQueue.GetScanQueues(Session).FirstOrDefault(x => x.ID == scanQueueID);

                if (queue != null)
                {
                    // Output is produced only for queues that are not barcode queues, or that use
                    // a custom scan process, and only when a barcode ID was given. For example,
                    // BarcodeQueue true with CustomScanProcess false returns nothing even though
                    // the queue was found.
                    if ((!queue.BarcodeQueue || queue.CustomScanProcess) && scanBarcodeID > 0)
                    {
                        // Both outputs are built from the same scanBarcodeID: the process record
                        // itself, then its fields, which are looked up by data source name instead
                        // of by session.
                        SoaResponse.AddParameter("barcodeprocess", _barcodeProcessSerializer.CreateElement(ScanBarCodeProcess.FromID(Session, scanBarcodeID)));
                        SoaResponse.AddParameter("barcodefields", _barcodeFieldSerializer.CreateElementList(ScanBarCodeField.GetScanBarcodeFieldsByScanBarCodeProcessID(Session.DataSourceName, scanBarcodeID)));
                    }
                }
                else
                {
                    // The error is only logged, so the client receives neither output parameter.
                    DiagnosticsLogger.WriteErrorMessage(string.Format("User does not have rights to scan queue {0}", scanQueueID));
                }
            }
        }

        /// <summary>
        /// Updates the scan format favorites for the batch Scanning screen options menu
        /// based on the new favorite scan formats selected in the scan format manager 
        /// Hide/Show column. 
        /// </summary>
        [ServiceMethod("UpdateScanFormatFavorites")]
        [ServiceParameter("favids", true, ServiceParameterDirection.In)]
        private void UpdateScanFormatFavorites()
        {
            // favids is a comma-separated list. An empty value produces an empty favourites list,
            // which is still passed to UpdateUserScanFormatFavs below.
            string scanFormatFavsIDs = GetRequestProperty("favids", string.Empty);
            ScanFormatFavoriteList favScanFormats = new ScanFormatFavoriteList();
            // These batch scan formats are the same source that GetScanFormats lists. Only their
            // IDs are accepted as favourites.
            ScanFormatList scanFormats = ScanFormat.GetBatchScanFormats(Session);

            foreach (string scanFormatFavID in scanFormatFavsIDs.Split(','))
            {
                long sfFavID;
                // IDs that do not parse, or that are not among the batch scan formats, are dropped
                // without error. For example, "3,9" saves only 3 when 9 is not a batch format.
                // Repeated IDs are not removed here, so "3,3" adds two entries.
                if (long.TryParse(scanFormatFavID, out sfFavID) && scanFormats.Any(f => f.ID == sfFavID))
                {
                    // Each favourite is bound to both the current user and the current
                    // workstation.
                    favScanFormats.Add(new ScanFormatFavorite { ScanFormatID = sfFavID, UserID = Session.User.ID, WorkstationID = Session.Workstation.ID });
                }
            }

            // The whole filtered list is handed over in one call.
            ScanFormatFavorite.UpdateUserScanFormatFavs(Session, favScanFormats);
        }

        #endregion // GetBarcodeProcess Service

        #region Page Preferences Service

        /// <summary>
        /// Sets the selected scan source for the selected scan format row.
        /// </summary>
        [ServiceMethod("SetScanSourceByScanFormatID")]
        [ServiceParameter("ID", true, ServiceParameterDirection.In)]
        [ServiceParameter("DisplayName", true, ServiceParameterDirection.In)]
        private void SetScanSourceByScanFormatID()
        {
            // An ID of 0 or less makes the call do nothing, and nothing is saved.
            long scanFormatID = GetRequestProperty("ID", 0L);
            if (scanFormatID > 0)
            {
                string scanSource = GetRequestProperty("DisplayName", string.Empty);
                // The result is used without a null check.
                ScanFormat scanFormat = ScanFormat.GetScanFormatByID(Session, scanFormatID);

                // Set the selected scan source for the scan format
                if (scanFormat.ScanSource == string.Empty)
                {
                    // The first source set on a format leaves the existing contents untouched.
                    // Traced: "" to "A" keeps the contents, "A" to "B" clears them, and "A" to "A"
                    // changes nothing.
                    scanFormat.ScanSource = scanSource;
                }
                else if (scanFormat.ScanSource != scanSource)
                {
                    // If the scan source is being changed, then reset the existing
                    // contents since they may have been specific to the previous source.
                    scanFormat.ScanSource = scanSource;
                    scanFormat.Contents = string.Empty;
                }

                // The format is saved whenever the ID is positive, even if no property changed.
                ScanFormat.SaveScanFormat(Session, scanFormat);
            }
        }

        /// <summary>
        /// Sets the contents for the selected scan format row.
        /// </summary>
        [ServiceMethod("SetContentsByScanFormatID")]
        [ServiceParameter("ID", true, ServiceParameterDirection.In)]
        [ServiceParameter("Contents", true, ServiceParameterDirection.In)]
        [ServiceParameter("scanFormat", false, ServiceParameterDirection.Out)]
        private void SetContentsByScanFormatID()
        {
            long scanFormatID = GetRequestProperty("ID", 0L);
            if (scanFormatID > 0)
            {
                // As with the scan source handler, a non-positive ID skips everything, including
                // the response.
                string contents = GetRequestProperty("Contents", string.Empty);
                ScanFormat scanFormat = ScanFormat.GetScanFormatByID(Session, scanFormatID);

                // Contents are applied only when the format already has a scan source. Otherwise
                // the request's contents are dropped, but the format is still saved and returned.
                if (scanFormat.ScanSource != string.Empty)
                {
                    // Saving the contents
                    scanFormat.Contents = contents;
                }

                ScanFormat.SaveScanFormat(Session, scanFormat);

                // The response is built from the object after saving, so the client can see
                // whether Contents was applied.
                SoaResponse.AddParameter("scanFormat", createScanFormatElement(scanFormat));
            }
        }

        /// <summary>
        /// Updates the properties of the ScanQueueXScanFormat object to reflect the current values of
        /// the batch's selected scan format in the scan queue and scan format tools
        /// </summary>
        [ServiceMethod("SetScanFormatForScanQueue")]
        [ServiceParameter("ScanQueueID", true, ServiceParameterDirection.In)]
        [ServiceParameter("ScanFormatID", true, ServiceParameterDirection.In)]
        private void SetScanFormatForScanQueue()
        {
            // The queue ID defaults to -1 so that 0 passes the check below, while the format ID
            // must be non-zero. For example, ScanQueueID=0 with ScanFormatID=5 makes the call, but
            // omitting ScanQueueID skips it.
            long scanQueueID = GetRequestProperty("ScanQueueID", -1L);
            long scanFormatID = GetRequestProperty("ScanFormatID", 0L);

            if (scanQueueID > -1 && scanFormatID != 0L)
            {
                // The queue-to-format setting is stored against the workstation, not the user.
                ScanQueue.SetScanFormatForScanQueue(Session.DataSourceName, Session.Workstation.ID, scanQueueID, scanFormatID);
            }
        }
        #endregion // Page Preferences Service 

        #region MiscBatch

        /// <summary>
        /// Apply the change in page orientation to the selected batch documents
        /// </summary>
        [ServiceMethod("SetBatchDocumentModifications")]
        [ServiceParameter("DocIDs", true, ServiceParameterDirection.In)]
        [ServiceParameter("Rotation", true, ServiceParameterDirection.In)]
        [ServiceParameter("Flips", true, ServiceParameterDirection.In)]
        private void SetBatchDocumentModifications()
        {
            string docIDs = GetRequestProperty("DocIDs", string.Empty);
            long rotation = GetRequestProperty("Rotation", -1L);
            long flips = GetRequestProperty("Flips", 0L);

            if (docIDs != string.Empty)
            {
                // Documents are changed one at a time with no surrounding transaction in this
                // method. If a call throws partway through, the documents before it stay changed.
                foreach (string docID in docIDs.Split(','))
                {
                    long batchDocID = -1;
                    // Entries that are not numbers, or that are 0 or less, are skipped.
                    if (long.TryParse(docID, out batchDocID) && batchDocID > 0)
                    {
                        // The numeric Flips value is cast directly to the PageFlip enum.
                        PageFlip flip = (PageFlip)flips;

                        // A document is left alone only when rotation is 0 and the flip is None,
                        // so requests with nothing to change make no call.
                        if (rotation != 0 || flip != PageFlip.None)
                        {
                            BatchScan.ModifyDocumentOrientation(Session, batchDocID, rotation, flip);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renames a batch
        /// </summary>
        [ServiceMethod("RenameBatch")]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.In)]
        [ServiceParameter("BatchName", true, ServiceParameterDirection.In)]
        private void RenameBatch()
        {
            long batchID = GetRequestProperty("BatchID", 0L);
            string batchName = GetRequestProperty("BatchName", string.Empty);
            ScanQueueList queues;

            // The queue list serves two purposes: an empty list blocks the rename in the check
            // below, and membership in it decides whether the batch may be changed.
            queues = ScanQueue.GetScanQueues(Session);

            // Only update the batch name if the user have security clearances and permissions.
            // Use Batch Index Fields privilege as it comes with scan queue access permission.
            if (batchID > 0 && batchName != string.Empty && queues.Count > 0 && User.AccessPermissions(Session, ClientPrivilege.BatchIndexFields))
            {
                // The query security checks are lifted for the lookups inside this block. Whether
                // the rename is allowed is decided by the queue-membership test instead.
                using (Session.Security.OverrideBatchQuerySecurityChecks())
                {
                    // An uncommitted BatchScan is tried first, then a CommittedBatchScan with the
                    // same ID. Unlike the lock check, an ID that matches neither throws rather
                    // than being skipped.
                    IBatch b = BatchScan.FromID(Session, batchID) as IBatch;
                    if(b == null)
                    {
                        b = CommittedBatchScan.FromID(Session, batchID);
                        if(b == null)
                        {
                            throw new InvalidOperationException($"RenameBatch: could not find batch {batchID}.");
                        }
                    }

                    // The queue ID is read from whichever concrete type was found and falls back
                    // to 0 when there is no queue. That value must be in the caller's queue list
                    // for the rename to go ahead.
                    long scanQueueId = (b as BatchScan)?.ScanQueue?.ID ?? (b as CommittedBatchScan)?.ScanQueue?.ID ?? 0;
                    if (queues.ContainsID(scanQueueId))
                    {
                        // The name is set through the concrete type because the IBatch reference
                        // is used here only for Save.
                        if (b is BatchScan)
                        {
                            (b as BatchScan).Name = batchName;
                        }
                        else
                        {
                            (b as CommittedBatchScan).Name = batchName;
                        }
                        // A batch whose queue is not in the caller's list is left unchanged, and
                        // no error is raised.
                        b.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Changes the date of a batch
        /// </summary>
        [ServiceMethod("RedateBatch")]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.In)]
        [ServiceParameter("Date", true, ServiceParameterDirection.In)]
        private void RedateBatch()
        {
            long batchID = GetRequestProperty("BatchID", -1L);
            // Date is an epoch value and is converted with Utility.EpochToDateTime below.
            long datetoEpoch = GetRequestProperty("Date", -1L);
            DateTime convertedDate = DateTime.MinValue;
            ScanQueueList queues;

            queues = ScanQueue.GetScanQueues(Session);

            // The same gate as RenameBatch applies, except that no new name is required.
            if (batchID > 0 && queues.Count > 0 && User.AccessPermissions(Session, ClientPrivilege.BatchIndexFields))
            {
                // .Date drops the time of day, so every batch is redated to midnight of the
                // converted day.
                convertedDate = Meldanix.Public.Utility.EpochToDateTime(datetoEpoch).Date;

                using (Session.Security.OverrideBatchQuerySecurityChecks())
                {
                    // The lookup order and the not-found exception match RenameBatch.
                    IBatch b = BatchScan.FromID(Session, batchID) as IBatch;
                    if (b == null)
                    {
                        b = CommittedBatchScan.FromID(Session, batchID);
                        if (b == null)
                        {
                            throw new InvalidOperationException($"RedateBatch: could not find batch {batchID}.");
                        }
                    }

                    // The queue-membership test works the same way as in RenameBatch: a batch
                    // outside the caller's queues is not redated, and no error is raised.
                    long queueID = (b as BatchScan)?.ScanQueue?.ID ?? (b as CommittedBatchScan)?.ScanQueue?.ID ?? 0;
                    if (queues.ContainsID(queueID))
                    {
                        // Each concrete type performs its own RedateBatch with the same converted
                        // date.
                        if (b is BatchScan)
                        {
                            (b as BatchScan).RedateBatch(convertedDate);
                        }
                        else
                        {
                            (b as CommittedBatchScan).RedateBatch(convertedDate);
                        }
                        // Save runs only after a successful redate on a batch in an allowed queue.
                        b.Save();
                    }
                }
            }
        }

        #endregion //MiscBatch

        #region ScanFormatManager

        /// <summary>
        /// Saves a new or updates an existing scan format.
        /// </summary>
        [ServiceMethod("SaveScanFormat")]
        [ServiceParameter("ScanFormat", true, ServiceParameterDirection.In)]
        [ServiceParameter("scanFormat", false, ServiceParameterDirection.Out)]
        private void SaveScanFormat()
        {
            // createScanFormat builds the object from the request element. A RegisterID of 0 is
            // replaced by the current workstation ID, and any other value is kept. For example, 0
            // sent from workstation 42 is stored as 42.
            ScanFormat scanFormat = createScanFormat(GetRequestElement("ScanFormat"));

            if (scanFormat.RegisterID == 0L)
                scanFormat.RegisterID = Session.Workstation.ID;

            ScanFormat.SaveScanFormat(Session, scanFormat);

            // The element is built after saving, so it reflects any values SaveScanFormat set on
            // the object.
            SoaResponse.AddParameter("scanFormat", createScanFormatElement(scanFormat));
        }

        /// <summary>
        /// Save the global scan formats to the database
        /// </summary>
        [ServiceMethod("SaveGlobalScanFormats")]
        [ServiceParameter("sfIDs", true, ServiceParameterDirection.In)]
        [ServiceParameter("remSfIDs", false, ServiceParameterDirection.In)]
        [ServiceParameter("overwrite", true, ServiceParameterDirection.In)]
        [ServiceParameter("globalScanFormats", true, ServiceParameterDirection.Out)]
        [RequiredClientPrivilege(ClientPrivilege.DeleteGlobalScanFormats)]
        private void SaveGlobalScanFormats()
        {
            // Both ID lists are passed on as raw strings; any parsing happens inside
            // SaveGlobalScanFormatUpdates. remSfIDs is optional and defaults to empty.
            string scanFormatIDs = GetRequestProperty("sfIDs", string.Empty);
            string removeScanFormats = GetRequestProperty("remSfIDs", string.Empty);
            bool shouldOverwrite = GetRequestProperty("overwrite", false);

            ScanFormat.SaveGlobalScanFormatUpdates(Session, scanFormatIDs, removeScanFormats, shouldOverwrite);

            // get all of the global scan formats
            ElementList scanFormats = new ElementList();
            // The response carries every global scan format as read after the update, not only the
            // ones just changed.
            ScanFormatList gsfs = ScanFormat.GetGlobalScanFormats(Session);

            foreach (ScanFormat scanFormat in gsfs)
            {
                scanFormats.AddFast(createScanFormatElement(scanFormat));
            }

            SoaResponse.AddParameter("globalScanFormats", scanFormats);
        }

        /// <summary>
        /// Deletes a scan format.
        /// </summary>
        [ServiceMethod("RemoveScanFormat")]
        [ServiceParameter("ID", true, ServiceParameterDirection.In)]
        [ServiceParameter("adhoc", false, ServiceParameterDirection.In)]
        private void RemoveScanFormat()
        {
            // The ID defaults to 0 and, unlike the set handlers, is not checked before the lookup
            // and removal.
            long scanFormatID = GetRequestProperty("ID", 0L);
            bool adHoc = GetRequestProperty("adhoc", false);

            ScanFormat scanFormat = ScanFormat.GetScanFormatByID(Session, scanFormatID);

            // The format is removed first, then the per-user links keyed by the requested ID.
            ScanFormat.RemoveScanFormat(Session, scanFormat);

            ScanFormat.RemoveRegUserXScanFormatByScanFormatID(Session, scanFormatID);

            // We need to delete any custom UI config that may be associated with this scan format.
            if (adHoc)
            {
                // For ad hoc formats, the rows for this workstation with scan queue ID 0 are also
                // removed. This call is not filtered by the format ID.
                ScanFormat.RemoveRegUserXScanFormatByWorkstationIDAndScanQueueID(Session, Session.Workstation.ID, 0);
            }
        }
        #endregion // ScanFormatManager

        #region ScanQueueManager

        /// <summary>
        /// Gets the scan queues with scan formats, including batch counts.
        /// </summary>
        [ServiceMethod("GetScanQueuesWithScanFormats")]
        [ServiceParameter("scanQueuesXScanFormats", false, ServiceParameterDirection.Out)]
        [ServiceParameter("displayColumns", false, ServiceParameterDirection.Out)]
        private void GetScanQueuesWithScanFormats()
        {
            // One element is added to this list for each scan queue and scan format row.
            ElementList scanQueues = new ElementList("scanQueuesXScanFormats");

            // reconcile abandoned processes
            ScanProcessManager.ReconcileProcesses(Session);

            // get our list
            ScanQueueXScanFormatList scanQueuesXScanFormats = ScanQueue.GetScanQueuesWithScanFormats(Session);

            // get custom scan queues
            List<long> scanQueueIDs = scanQueuesXScanFormats.Select(sqsf => sqsf.ID).ToList();
            // Despite the variable name, this holds every queue in the result. It is split by the
            // CustomScanProcess flag because legacy and custom queues are counted by different
            // methods.
            ScanQueueList allCustomScanQueues = ScanQueue.FromIDs(Session.DataSourceName, scanQueueIDs);
            ScanQueueList legacyScanQueues = new ScanQueueList();
            ScanQueueList customScanQueueList = new ScanQueueList();

            legacyScanQueues.AddRange(allCustomScanQueues.Where(sq => !sq.CustomScanProcess));
            customScanQueueList.AddRange(allCustomScanQueues.Where(sq => sq.CustomScanProcess));

            // get the batch counts
            var scanProcessManager = new ScanProcessManager(Session);
            // Counts are keyed by queue ID, as the ContainsKey lookup below shows. Custom counts
            // are added to the legacy ones. Since every queue falls into exactly one of the two
            // lists, each queue's count comes from one source only.
            var batchCounts = scanProcessManager.GetBatchCountsForLegacyScanQueues(legacyScanQueues);  // legacy scan queues

            batchCounts.AddRange(scanProcessManager.GetBatchCountsForCustomScanQueues(customScanQueueList)); // custom scan queues

            //get the any script hooks for these queues
            ScriptHookList sl = ScanQueue.GetScriptIDs(Session.DataSourceName, scanQueuesXScanFormats.Select(sqs => sqs.ID).ToList());

            // do a little munging
            foreach (ScanQueueXScanFormat sqsf in scanQueuesXScanFormats)
            {
                // These property names are the keys the client reads, and the single-queue handler
                // below uses the same ones.
                Element scanQueue = new Element("sqsf");
                scanQueue.Properties.Add("scanqueuenum", sqsf.ID);
                scanQueue.Properties.Add("scanqueuename", sqsf.Name);
                scanQueue.Properties.Add("scanbarcodenum", sqsf.ScanBarcodeID);
                scanQueue.Properties.Add("processpatchcode", sqsf.ProcessPatchCode);
                scanQueue.Properties.Add("scanformatnum", sqsf.ScanFormatID);
                scanQueue.Properties.Add("scanformatname", sqsf.ScanFormatName);
                scanQueue.Properties.Add("formattype", sqsf.AcquisitionType);
                // A queue with no count entry reports 0. For example, a queue 7 that is missing
                // from batchCounts is sent with batchcount 0.
                scanQueue.Properties.Add("batchcount", batchCounts.ContainsKey(sqsf.ID) ? batchCounts[sqsf.ID] : 0L);
                scanQueue.Properties.Add("nodirectscanning", sqsf.NotForDirectScanning);

                // Script hooks for all queues were fetched in one call above and are matched to
                // each queue here by scanning the whole list.
                if (sl != null && sl.Count > 0)
                {
                    ElementList scriptElementCollection = new ElementList("ScriptElementCollection");

                    for (int i = 0; i < sl.Count; i++)
                    {
                        // A hook belongs to this queue when its KeyValue equals the queue ID.
                        if (sl[i].KeyValue == sqsf.ID)
                        {
                            Element script = new Element("Script");
                            script.SetProperty("ID", sl[i].UnityOperatorID);
                            script.SetProperty("SeqNum", sl[i].SequenceNumber);
                            script.SetProperty("Type", sl[i].KeyKeyType);

                            scriptElementCollection.Add(script);
                        }
                    }

                    // The collection is attached only when at least one hook matched, so queues
                    // without hooks carry no ScriptElementCollection property.
                    if (scriptElementCollection.Count > 0)
                    {
                        scanQueue.Properties.Add("ScriptElementCollection", scriptElementCollection);
                    }
                }

                scanQueues.AddFast(scanQueue);
            }

            SoaResponse.AddParameter("scanQueuesXScanFormats", scanQueues);
        }

        /// <summary>
        /// Gets the scan queue with its scan format for the given scan queue id.
        /// </summary>
        [ServiceMethod("GetScanQueuesWithScanFormatByScanQueueID")]
        [ServiceParameter("sqID", true, ServiceParameterDirection.In)]
        [ServiceParameter("scanQueuesXScanFormat", false, ServiceParameterDirection.Out)]
        private void GetScanQueuesWithScanFormatByScanQueueID()
        {
            // An ID of 0 or less, including the -1 default, produces no response parameter.
            long sqID = GetRequestProperty("sqID", -1L);

            if (sqID > 0)
            {
                Element scanQueueElement = new Element("scanQueuesXScanFormat");

                //get our list
                ScanQueueXScanFormatList scanQueuesXScanFormats = ScanQueue.GetScanQueuesWithScanFormats(Session);
                // The full queue and format list is loaded and searched for the first row with
                // this ID. If none matches, nothing is returned.
                ScanQueueXScanFormat sqsf = scanQueuesXScanFormats.Find(delegate(ScanQueueXScanFormat match) { return match.ID == sqID; });

                if (sqsf != null)
                {
                    scanQueueElement.Properties.Add("scanqueuenum", sqsf.ID);
                    scanQueueElement.Properties.Add("scanqueuename", sqsf.Name);
                    scanQueueElement.Properties.Add("scanbarcodenum", sqsf.ScanBarcodeID);
                    scanQueueElement.Properties.Add("processpatchcode", sqsf.ProcessPatchCode);
                    scanQueueElement.Properties.Add("scanformatnum", sqsf.ScanFormatID);
                    scanQueueElement.Properties.Add("scanformatname", sqsf.ScanFormatName);
                    scanQueueElement.Properties.Add("formattype", sqsf.AcquisitionType);
                    // batchcount is always 0 here because this handler does not compute counts.
                    // Its element also lacks nodirectscanning and scripts, unlike the list
                    // handler.
                    scanQueueElement.Properties.Add("batchcount", 0);

                    SoaResponse.AddParameter("scanQueuesXScanFormat", scanQueueElement);
                }
            }
        }

        /// <summary>
        /// Gets the disk group id by scan queue id.
        /// </summary>
        [ServiceMethod("GetDiskGroupIDByScanQueueID")]
        [ServiceParameter("scanQueueID", true, ServiceParameterDirection.In)]
        [ServiceParameter("diskGroupID", false, ServiceParameterDirection.Out)]
        private void GetDiskGroupIDByScanQueueID()
        {
            long scanQueueID = GetRequestProperty("scanQueueID", 0L);

            if (scanQueueID > 0)
            {
                // A null queue is logged as a rights problem, and no diskGroupID is returned.
                ScanQueue scanQueue = ScanQueue.FromID(Session, scanQueueID);

                if (scanQueue != null)
                {
                    SoaResponse.AddParameter("diskGroupID", scanQueue.DiskGroupID);
                }
                else
                {
                    DiagnosticsLogger.WriteErrorMessage(string.Format("User does not have rights to scan queue {0}", scanQueueID));
                }
            }            
        }
        #endregion // ScanQueueManager

        #region ScanFormats
        /// <summary>
        /// Gets the list of scan formats without chicklet scan formats.
        /// </summary>
        [ServiceMethod("GetScanFormats")]
        [ServiceParameter("scanFormats", false, ServiceParameterDirection.Out)]
        [ServiceParameter("displayColumns", false, ServiceParameterDirection.Out)]
        private void GetScanFormats()
        {
            ElementList scanFormats = new ElementList("scanFormats");
            // The list comes from the same batch scan formats that UpdateScanFormatFavorites
            // checks favourite IDs against.
            foreach (ScanFormat sf in ScanFormat.GetBatchScanFormats(Session))
            {
                Element scanFormat = new Element("scanFormat");

                scanFormat.Properties.Add("id", sf.ID);
                scanFormat.Properties.Add("name", sf.Name);
                scanFormat.Properties.Add("scanSource", sf.ScanSource);
                scanFormat.Properties.Add("acquisitionType", sf.AcquisitionType);

                scanFormats.AddFast(scanFormat);
            }

            SoaResponse.AddParameter("scanFormats", scanFormats);

            ElementList displayColumnList = new ElementList("DisplayColumnCollection");
            // The client is given one column definition: the format name as a string column, width
            // 400.
            Element displayColumn = CreateDisplayColumnElement("scanFormatName", "Scan Format", DataType.String, 400);

            displayColumnList.AddFast(displayColumn);

            SoaResponse.AddParameter("displayColumns", displayColumnList);
        }

        #endregion
    }
}

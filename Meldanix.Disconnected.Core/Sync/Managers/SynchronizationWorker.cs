/*
 * Runs one synchronization pass for a field application on a BackgroundWorker thread, and brackets
 * it with start and complete calls to the server's SYNCHRONIZATION service. Work opens a
 * SyncTransaction and prepares the query list by filling keyset tokens and, on a full sync,
 * purging field items. It then drives the stage classes in a fixed order: configuration down sync,
 * pre-up sync, data down sync, change gathering, conflict resolution, merge, up sync and cleanup.
 * Cancellation is requested through the worker, either by the license check or by a service
 * exception, and is checked once before the stages run. A cancel, a stop from conflict resolution
 * or an exception rolls the transaction back; otherwise it commits. Sync history rows are recorded
 * on the current OnBaseDataContext while the ModifyingItem handler is attached, and the finished
 * callback runs whenever Work runs, whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Meldanix.Services.Client;
using System.Diagnostics;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Logging;
using Meldanix.Disconnected.Core.Sync.Stages;
using Meldanix.Disconnected.Core.Sync.Conflict;
using Meldanix.Disconnected.Core.Briefcase;
using System.Data.Linq;
using Meldanix.Localization;

namespace Meldanix.Disconnected.Core.Sync.Managers
{
    /// <summary>
    /// Each instance owns one BackgroundWorker and the delegates for one sync; the callbacks
    /// invoked from Work run on the worker's thread, not on the thread that called Start.
    /// </summary>
    public class SynchronizationWorker : IDisposable
    {
        /// <summary>
        /// Not readonly because Work replaces it: a workflow-queue field app reduces it to one
        /// FieldApplication query, and a non-full sync replaces it with one Document query per
        /// document of the current field app.
        /// </summary>
        IEnumerable<SyncQuery> _queries;
        readonly Action _finishedCallback;
        readonly Action<Exception> _exceptionCallback;
        /// <summary>
        /// True makes Work purge field items before the stages; false makes it requery the current
        /// field app's documents instead.
        /// </summary>
        readonly bool _isFull;
        readonly Action<string> _messageCallback;
        readonly SynchronizationManager _manager;
        /// <summary>
        /// Built once in the constructor so that the same delegate instance can be added to
        /// ServiceExceptionOccured in Work and removed in FinalizeSync; a fresh lambda would not
        /// match on removal.
        /// </summary>
        readonly EventHandler<ServiceExceptionEventArgs> _exceptionHandler;
        /// <summary>
        /// Passed unchanged to ConfigurationDownSync.
        /// </summary>
        readonly IEnumerable<SyncQuery> _configurationSyncQueries;
        /// <summary>
        /// Its DoWork handler is Work; its CancellationPending flag is the only channel through
        /// which CancelSync reaches a running pass.
        /// </summary>
        readonly BackgroundWorker _currentWorker = new BackgroundWorker();
        bool _isDisposed;

        public SynchronizationWorker(SynchronizationManager manager,
                                     IEnumerable<SyncQuery> queries,
                                     Action finishedCallback,
                                     Action<Exception> exceptionCallback,
                                     bool isFull,
                                     Action<string> messageCallback,
                                     IEnumerable<SyncQuery> configurationSyncQueries)
        {
            // Copied into a list so that PreprocessSyncQueries can count it and then enumerate it
            // without rerunning a deferred source. Null becomes empty, which gives a total of zero
            // and skips that loop.
            _queries = (queries ?? Enumerable.Empty<SyncQuery>()).ToList();
            _finishedCallback = finishedCallback;
            _exceptionCallback = exceptionCallback;
            _isFull = isFull;
            _messageCallback = messageCallback;
            _manager = manager;

            _configurationSyncQueries = configurationSyncQueries;

            // Setup the background worker
            _currentWorker.DoWork += Work;
            // Without this, CancelAsync throws InvalidOperationException, so CancelSync would fail
            // instead of requesting a stop.
            _currentWorker.WorkerSupportsCancellation = true;

            // Setup up exception handling and cancellation of sync
            _exceptionHandler = (o, e) =>
            {
                this.CancelSync();
                if (exceptionCallback != null)
                {
                    exceptionCallback(e.Exception);
                }
            };
        }

        /// <summary>
        /// RunWorkerAsync throws if the worker is already busy, so call Start only while no run is
        /// in progress.
        /// </summary>
        public void Start()
        {
            _currentWorker.RunWorkerAsync();
        }

        #region Worker Callbacks

        /// <summary>
        /// success stays false unless the storage commit returns true; success, errorMessage and
        /// errorStackTrace are exactly what the complete request reports to the server.
        /// </summary>
        void Work(object sender, DoWorkEventArgs args)
        {
            // This code really ISN'T synchronized currently, but brute-forced with an 'if !isrunning, abort, 
            // therefore I stripped any threading constructs from this section
            // If things HAVE to be synchronized, then it should be done at the Application Service level with 
            // a static semaphore and a different application service method called 'IsSyncRunning'

            var success = false;
            var errorMessage = String.Empty;
            try
            {
                DateTime syncStartTime = DateTime.Now;
                DiagnosticsLogger.WriteTraceMessage("Sync Start Time: " + syncStartTime.ToString());

                // The transaction is created before any server call. If its constructor throws, no
                // start or complete request is sent, and only the finished callback runs before
                // the exception leaves Work.
                using (SyncTransaction context = new SyncTransaction(_manager.UserInfo, _manager.FieldApplicationId, true))
                {
                    // tell the server we are starting sync
                    var startRequest = SyncUtility.CreateRequest(_manager.ServiceConnection, "SYNCHRONIZATION", "DownSync", "PerformSyncStartActions");
                    startRequest.AddParameter("fieldApplicationID", _manager.FieldApplicationId);
                    FieldApplication fieldApp = OnBaseDataContext.GetItemByID<FieldApplication>(_manager.FieldApplicationId);
                    // The lock-out flag read here is the value from before this pass;
                    // PreprocessSyncQueries later sets it to false on the field app entity.
                    if (fieldApp != null && fieldApp.IsLockedOut)
                    {
                        startRequest.AddParameter("isLockedOut", true);
                    }

                    // This call sits outside the inner try, so a failure here skips both the
                    // complete request and FinalizeSync.
                    SyncUtility.Execute(_manager.ServiceConnection, startRequest);

                    string errorStackTrace = String.Empty;

                    try
                    {
                        // Setup the handler for exceptions during sync
                        _manager.ServiceConnection.ServiceExceptionOccured += _exceptionHandler;

                        // Do what we can before the thread checks
                        if (!_manager.OnCancelBeforeSyncProcess())
                        {
                            // An upload-only sync with no update events returns here. The
                            // transaction is neither committed nor rolled back, and the finally
                            // block reports successful as false with an empty error message.
                            if (_manager.Options.UploadOnly && !SyncUtility.HasUpdateEvents(_manager.FieldApplicationId))
                            {
                                return;
                            }

                            // create the stages to be executed
                            var downStages = new DownSyncStages(_manager);

                            // Check the license status
                            CheckLicense(downStages);

                            // From our incoming queries, generate what we actually need to query by
                            PreprocessSyncQueries();

                            // Grab the additional sync data
                            var additionalSyncItems = _manager.Options.GetAdditionalSyncItems();

                            // If we are not doing a full sync
                            if (!_isFull)
                            {
                                // Requery for all documents in the current FieldApp
                                _queries = SyncUtility.GetCurrentFieldAppDocuments(_manager.FieldApplicationId).Convert(doc => new SyncQuery(WrappedObjectType.Document, doc.RemoteID));
                            }

                            //If we are doing a full sync remove all synchronized field applications
                            else
                            {
                                // This runs after PreprocessSyncQueries, so it works on the list
                                // that method may already have replaced.
                                RemoveAllFieldItems();
                            }

                            // Stays false on cancellation or when conflict resolution stops the
                            // pass; either case leads to the rollback branch.
                            bool completed = false;
                            // This is the only cancellation checkpoint. Example: an unlicensed
                            // workstation with no update events calls CancelSync from
                            // CheckLicense, so this test fails, no stage runs, completed stays
                            // false, and the pass rolls back as "Sync was canceled."
                            if (!_currentWorker.CancellationPending)
                            {
                                // Execute configuration download
                                downStages.ConfigurationDownSync(_configurationSyncQueries);

                                // Wipe the history of the current field application
                                createSyncHistoryForFieldApp(_manager.FieldApplicationId);

                                //Subscribe the Modifying event to record history 
                                OnBaseDataContext.Current.ModifyingItem += OnItemModification;

                                // Do pre-up sync stuff
                                UpSyncStages upStages = new UpSyncStages(_manager);
                                // Pre-up sync runs before data down sync, so the outgoing side is
                                // prepared before incoming changes arrive.
                                upStages.PreUpSync();

                                // Execute down sync
                                var downChanges = downStages.DataDownSync(_queries, additionalSyncItems);

                                //Gather changes from incoming and outgoing data
                                MergeSyncStages mergeStages = new MergeSyncStages(_manager);
                                // The returned list combines incoming and outgoing changes, and it
                                // is what ResolveConflicts receives.
                                downChanges = mergeStages.GatherChanges(downChanges);

                                //Resolve Conflicts
                                var returnedManager = mergeStages.ResolveConflicts(downChanges);

                                // When Item2 is true, nothing is merged or uploaded, completed
                                // stays false, and the pass is rolled back and reported as
                                // canceled.
                                if (!returnedManager.Item2)
                                {
                                    //Merge the changes
                                    mergeStages.MergeChanges(returnedManager.Item1);

                                    // Execute up sync
                                    upStages.UpSync();

                                    //Cleanup Sync
                                    SyncCleanUp();
                                    // The elapsed time is measured from the local start time taken
                                    // before the transaction was opened.
                                    var syncEndTime = DateTime.Now;
                                    DiagnosticsLogger.WriteTraceMessage("Sync End Time: " + syncEndTime.ToString());
                                    TimeSpan totalSyncTime = syncEndTime.Subtract(syncStartTime);
                                    DiagnosticsLogger.WriteTraceMessage("Sync Total Time: " + totalSyncTime.ToString());
                                    completed = true;
                                }
                            }

                            if (completed)
                            {
                                // A false return from the storage commit is sent to the server as
                                // successful = false with an empty error message.
                                success = context.Commit();
                            }
                            else
                            {
                                // Rollback marks the sync copy not to be restored and rolls back
                                // the storage transaction; the history handler is detached here
                                // because SyncCleanUp did not run.
                                context.Rollback();
                                //Unsubscribe the Modifying event to record history
                                OnBaseDataContext.Current.ModifyingItem -= OnItemModification;
                                success = false;
                                errorMessage = "Sync was canceled."; 
                                errorStackTrace = System.String.Empty;
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        // An exception from any stage is rolled back, the history handler is
                        // detached, and the exception goes to the callback. It is not rethrown, so
                        // the complete request and the finished callback still follow.
                        errorMessage = e.Message;
                        errorStackTrace = e.StackTrace;

                        context.Rollback();

                        //Unsubscribe the Modifying event to record history
                        OnBaseDataContext.Current.ModifyingItem -= OnItemModification;

                        if (_exceptionCallback != null)
                        {
                            _exceptionCallback(e);
                        }
                    }
                    finally
                    {
                        // Runs after success, cancellation, the early return or a caught
                        // exception, and sends the server the final success flag and error text.
                        var endRequest = SyncUtility.CreateRequest(_manager.ServiceConnection, "SYNCHRONIZATION", "DownSync", "PerformSyncCompleteActions");
                        endRequest.AddParameter("fieldApplicationID", _manager.FieldApplicationId);
                        endRequest.AddParameter("successful", success);
                        endRequest.AddParameter("errorMessage", errorMessage);
                        endRequest.AddParameter("stackTrace", errorStackTrace);

                        SyncUtility.Execute(_manager.ServiceConnection, endRequest);

                        // FinalizeSync disposes the shared options and detaches the service
                        // exception handler, so the manager's options are not usable for another
                        // run afterwards.
                        FinalizeSync();
                    }
                }
            }
            finally
            {
                // Runs even when the transaction constructor or the start request throws, so the
                // caller is always told the pass has ended.
                if (_finishedCallback != null)
                {
                    _finishedCallback();
                }
            }
        }   // Work()
        #endregion
        #region Sync History
        /// <summary>
        /// Resets the history of the current sync to an empty item list, or creates one for
        /// fieldAppId if none exists. In both cases it stamps LastSyncAt and submits at once.
        /// </summary>
        static void createSyncHistoryForFieldApp(long fieldAppId)
        {
            var syncHistory = SyncHistory.FetchCurrent(OnBaseDataContext.Current);
            if (syncHistory != null)
            {
                // Rows are queued for deletion and the in-memory collection is cleared, so the
                // database and the entity both end up empty after SubmitChanges.
                OnBaseDataContext.Current.SyncHistoryItem.DeleteAllOnSubmit(syncHistory.Items);
                syncHistory.Items.Clear();
            }
            else
            {
                syncHistory = new SyncHistory()
                {
                    FieldAppID = fieldAppId
                };
                OnBaseDataContext.Current.SyncHistory.InsertOnSubmit(syncHistory);
            }

            syncHistory.LastSyncAt = DateTime.Now;
            OnBaseDataContext.Current.SubmitChanges();
        }

        /// <summary>
        /// Records one history item per modified document during the stages. Items of any other
        /// type are ignored.
        /// </summary>
        static void OnItemModification(object sender, SyncModificationEventArgs e)
        {
            var doc = e.Item as Meldanix.Disconnected.Core.Data.Obsolete.DocumentDataObject;
            if (doc == null) return;
            // LocalID is resolved first because the history item copies it.
            doc.ResolveLocalID();

            var history = SyncHistory.FetchCurrent(OnBaseDataContext.Current);
            // Work normally creates the history before attaching this handler. This branch covers
            // a missing one by creating it for the context's current field application and
            // fetching it again.
            if (history == null)
            {
                createSyncHistoryForFieldApp(OnBaseDataContext.Current.CurrentFieldApplicationID);
                history = SyncHistory.FetchCurrent(OnBaseDataContext.Current);
            }

            var item = new SyncHistoryItem()
            {
                DocumentLocalID = doc.LocalID,
                DocumentRemoteID = doc.RemoteDocumentID,
                DocumentName = doc.Name,
                DocumentTypeID = doc.DocumentTypeID,
                ModificationType = e.ModificationType
            };

            history.Items.Add(item);
            OnBaseDataContext.Current.SyncHistoryItem.InsertOnSubmit(item);
            // Each modification is submitted on its own, so history rows are written as the stages
            // run.
            OnBaseDataContext.Current.SubmitChanges();
        }
        #endregion

        #region FieldApp stuffs
        /// <summary>
        /// Fills the keyset sync token of each document query whose token is zero from the local
        /// keyset data, and reports progress per query. It returns without changes if the field app
        /// is not found locally.
        /// </summary>
        void PreprocessSyncQueries()
        {
            // SingleOrDefault throws if more than one local field application has this LocalID.
            var currentFieldApp = OnBaseDataContext.Current.FieldApplications.Where(fapp => fapp.LocalID == _manager.FieldApplicationId).SingleOrDefault();
            if (currentFieldApp == null)
            {
                return;
            }

            // if our fieldapp actually uses work queues, we don't need any of this so move on to the sync
            if (currentFieldApp.UsesWorkflowQueues)
            {
                // A workflow-queue field app syncs through a single FieldApplication query. The
                // incoming queries are dropped, and the lock-out flag below is not reset.
                _queries = new List<SyncQuery>() { new SyncQuery(WrappedObjectType.FieldApplication, currentFieldApp.LocalID) };
                return;
            }

            var timer = new Stopwatch();
            timer.Start();
            long totalCount = _queries.Count();
            long currentCount = 0;
            foreach (var query in _queries)
            {
                currentCount++;

                var status = Meldanix.Localization.Strings.GetString("STR_UC_FAPP_PROCESSING_QUERY_X_OF_Y", currentCount, totalCount);
                // The fraction runs from 1/total to 1; with three queries, the reported values are
                // about 0.33, 0.67 and 1.0.
                _manager.OnSyncProgressChanged(SyncStage.ConfigurationData, status, ((double)currentCount / totalCount));

                // if we have a document query without a keyset sync token we need to get one
                var docQuery = query as FieldApplicationDocumentQuerySyncQuery;
                if (docQuery != null)
                {
                    DiagnosticsLogger.WriteTraceMessage("Processing sync query for '" + docQuery.KeywordValue + "' with token '" + docQuery.KeysetSyncToken);
                    // Only queries whose token is still zero are looked up; a nonzero token is
                    // kept as given.
                    if (docQuery.KeysetSyncToken == 0)
                    {
                        FieldApplicationKeywordSetData fappKeysetInformationRecord = null;
                        // A zero secondary keyword type selects the primary-only lookup; any other
                        // value requires the secondary value to match as well.
                        if (docQuery.SecondaryKeywordTypeID == 0)
                        {
                            // Keyset data is read only when the encrypted keyword value exists
                            // locally in the field app's keyset.
                            if (ExecuteDoesPrimaryKeywordValueExist(currentFieldApp.LocalID, currentFieldApp.KeywordSet.KeysetID, docQuery))
                            {
                                fappKeysetInformationRecord = QueryFieldApplicationKeywordSetData(OnBaseDataContext.Current, docQuery.KeywordValue, currentFieldApp);
                            }
                        }
                        else
                        {
                            if (ExecuteDoesSecondaryKeywordValueExist(currentFieldApp.LocalID, currentFieldApp.KeywordSet.KeysetID, docQuery))  
                            {
                                fappKeysetInformationRecord = QueryFieldApplicationUsingSecondaryKeywordSetData(OnBaseDataContext.Current, docQuery.KeywordValue, docQuery.SecondaryKeywordValue, docQuery.SecondaryKeywordTypeID, currentFieldApp); 
                            }
                        }

                        // If nothing matches, the token stays zero.
                        if (fappKeysetInformationRecord != null)
                        {
                            DiagnosticsLogger.WriteTraceMessage("Populating the keyset sync token as expected '" + fappKeysetInformationRecord.KeysetSyncToken + "'");
                            docQuery.KeysetSyncToken = fappKeysetInformationRecord.KeysetSyncToken;
                        }
                    }
                }
            }
            // This is saved by a later SubmitChanges on the same context.
            currentFieldApp.IsLockedOut = false;
            timer.Stop();
        }

        /// <summary>
        /// On a full sync, clears previously synchronized field data. When the field application id
        /// is 4 it deletes folio data selected by the Folio queries; for any other id it resets
        /// every keyset sync token of the field app to zero. It submits in both cases.
        /// </summary>
        void RemoveAllFieldItems()
        {                                
            // On full sync
            // for each of the file level queries, remove all matching field apps synchronized items
            // if we are synchronizng a uiese that is not File Level, we need to 
            // update the token to zero, thereby allowing us deal the next time we synchronze
            if (_manager.FieldApplicationId == 4)
            {
                foreach (SyncQuery query in _queries)
                {
                    // Only Folio queries act here; queries of other types are skipped.
                    if (query.Type == WrappedObjectType.Folio)
                    {
                        IEnumerable<FolioDataObject> folios = OnBaseDataContext.Current.Folios.Select(f => f); 
                        // Id 0 selects no folios, -2 and -3 select folios flagged to synchronize
                        // on login or on logoff, and any other Id leaves every folio selected for
                        // deletion.
                        if (query.Id == 0)
                        {
                            folios = folios.Where(f => false); 
                        }
                        else if (query.Id == -2)
                        {
                            folios = folios.Where(f => f.IsSynchronizeOnLogin); 
                        }
                        else if (query.Id == -3)
                        {
                            folios = folios.Where(f => f.IsSynchronizeOnLogoff); 
                        }

                        foreach (var folio in folios)
                        {
                            folio.DeleteFolioInfo();
                        }
                    }
                }
            }
            else
            {
                // Records left at token zero after the stages are deleted by
                // CleanUpFieldApplicationKeywordSetDataPostSync during SyncCleanUp.
                OnBaseDataContext.Current.FieldApplicationKeywordSetData
                    .Where(ksd => ksd.FieldAppID == _manager.FieldApplicationId)
                    .Action(x => x.KeysetSyncToken = 0);
            }

            OnBaseDataContext.Current.SubmitChanges();           
        }
        #endregion

        /// <summary>
        /// Skipped when the options ignore the license check. A failed check always sends a
        /// message; the sync is cancelled only when there are no pending update events.
        /// </summary>
        private void CheckLicense(DownSyncStages downStages)
        {
            if (!_manager.Options.IgnoreLicenseCheck && !downStages.CheckLicense())
            {
                // If we are doing an update, we're OK to proceed 
                var isUpSyncOnly = SyncUtility.HasUpdateEvents(_manager.FieldApplicationId);

                string message;
                if (isUpSyncOnly)
                {
                    message = "This workstation is not licensed and there are no more licenses available. Your synchronization will continue, but the system will be notified that the current workstation is not licensed. Please notify your system administrator.";
                }
                else
                {
                    message = "This workstation is not licensed and there are no more licenses available. Your synchronization will be cancelled.";
                }

                if (_messageCallback != null)
                {
                    _messageCallback(message);
                }

                // With update events pending, the sync continues unlicensed so that local changes
                // can still go up.
                if (!isUpSyncOnly)
                {
                    CancelSync();
                }
            }
        }

        /// <summary>
        /// Completes the sync process
        /// </summary>
        void FinalizeSync()
        {
            // Runs in the finally of every pass that got past the start request; the options are
            // disposed regardless of success.
            _manager.Options.Dispose();
            _manager.ServiceConnection.ServiceExceptionOccured -= _exceptionHandler;
        }

        /// <summary>
        /// Will invoke the background worker passed into the Synchronization manager to stop the sync at the next 
        /// checkpoint
        /// </summary>
        internal void CancelSync()
        {
            // IsBusy is true while Work runs, so calls from CheckLicense or the service exception
            // handler set CancellationPending; outside a run the call does nothing.
            if (_currentWorker != null && _currentWorker.IsBusy)
            {
                _currentWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Runs only on the success path, after up sync. It submits first so that UpdateMaxKeyTable
        /// and the keyset cleanup see the merged data, then stamps the sync time, submits again and
        /// detaches the history handler.
        /// </summary>
        void SyncCleanUp()
        {
            // first submit our changes
            OnBaseDataContext.Current.SubmitChanges();
            OnBaseDataContext.Current.UpdateMaxKeyTable();

            // then we further cleanup the fapp keyset data
            CleanUpFieldApplicationKeywordSetDataPostSync(OnBaseDataContext.Current, _manager.FieldApplicationId);

            // set the date of our last sync
            lock (OnBaseDataContext.Current.Settings.SyncLock)
            {
                // The history is expected to exist because Work created it before the stages. The
                // settings timestamp and LastSyncAt receive the same DateTime.Now value under the
                // lock.
                var history = SyncHistory.FetchCurrent(OnBaseDataContext.Current);
                OnBaseDataContext.Current.Settings.LastSyncTimestamp = history.LastSyncAt = DateTime.Now;
            }

            // submit once more
            OnBaseDataContext.Current.SubmitChanges();

            //Unsubscribe the Modifying event for the current thread
            OnBaseDataContext.Current.ModifyingItem -= OnItemModification;

        }

        /// <summary>
        /// Will remove a field application keyword set data record for a particular fieldApp where the sync never completed and there is no longer
        /// a reference to that keyword set data (leaving behind un-synchronized keyword set data)
        /// </summary>
        /// <param name="context"></param>
        /// <param name="fieldApplicationId"></param>
        protected internal static void CleanUpFieldApplicationKeywordSetDataPostSync(OnBaseDataContext context, long fieldApplicationId)
        {
            // deleting all our heinously unsynchronized stray fappksds
            var unSynchronizedFaksd = context.FieldApplicationKeywordSetData.Where(ksd => ksd.FieldAppID == fieldApplicationId).Where(ksd => ksd.KeysetSyncToken == 0);
            // Each record still at token zero is deleted whether or not its keyset values are
            // removed.
            foreach (var faksd in unSynchronizedFaksd)
            {
                context.DeleteUnchanged(faksd);
                FieldApplication field = context.GetByID<FieldApplication>(fieldApplicationId);
                // Only records keyed on the keyset's query keyword type lead to keyset value
                // removal.
                if (field.KeywordSet.KeysetQueryKeywordTypeID == faksd.PrimaryKeyTypeID)
                {
                    // Keyset values are removed only when no other field application holds a
                    // record with the same primary type and value.
                    if (!context.FieldApplicationKeywordSetData
                          .Where(otherKSD => otherKSD.FieldAppID != faksd.FieldAppID)
                          .Where(otherKSD => otherKSD.PrimaryKeyTypeID == faksd.PrimaryKeyTypeID)
                          .Where(otherKSD => otherKSD.PrimaryKeyValue == faksd.PrimaryKeyValue)
                          .Any())
                    {
                        string primaryKeywordValue = field.KeywordSet.KeySet.Find(faksd.PrimaryKeyTypeID, faksd.PrimaryKeyValue, field.KeywordSet.KeysetPrimaryKeywordTypeID);
                        // The delete matches on ciphertext, so Encrypt must return the same output
                        // for the same input as when the values were stored.
                        string encryptedPrimaryKeyValueFromFaksd = Meldanix.Disconnected.Core.EncryptionManager.Instance.Encrypt(primaryKeywordValue);
                        var keysetValues = context.KeySetValues.Where(x => x.EncryptedPrimaryKeyValue == encryptedPrimaryKeyValueFromFaksd);
                        context.DeleteAllUnchanged(keysetValues);
                    }
                }
            }
        }
        #region IDisposable Methods

        /// <summary>
        /// Standard dispose pattern; only the BackgroundWorker is released, and repeated calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _currentWorker.Dispose();
                }

                _isDisposed = true;
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #region Compiled Queries

        /// <summary>
        /// These queries are compiled once by LINQ to SQL and reused across syncs. SingleOrDefault
        /// makes each return null when no row matches and throw when more than one matches.
        /// </summary>
        static readonly Func<OnBaseDataContext, string, FieldApplication, FieldApplicationKeywordSetData> QueryFieldApplicationKeywordSetData = CompiledQuery.Compile((OnBaseDataContext context, string primaryKeyValue, FieldApplication fieldApplication) =>
            context.FieldApplicationKeywordSetData.Where(keywordSetData => keywordSetData.FieldAppID == fieldApplication.LocalID).Where(keywordSetData => keywordSetData.PrimaryKeyTypeID == fieldApplication.KeywordSet.KeysetPrimaryKeywordTypeID).Where(keywordSetData => keywordSetData.PrimaryKeyValue == primaryKeyValue).SingleOrDefault()
        );
        /// <summary>
        /// Same lookup as the primary-only query, also requiring the secondary keyword type and
        /// value to match.
        /// </summary>
        static readonly Func<OnBaseDataContext, string, string, long, FieldApplication, FieldApplicationKeywordSetData> QueryFieldApplicationUsingSecondaryKeywordSetData = CompiledQuery.Compile((OnBaseDataContext context, string primaryValue, string secondaryValue, long secondaryKeywordTypeID, FieldApplication fieldApp) =>
            context.FieldApplicationKeywordSetData.Where(keywordSetData => keywordSetData.FieldAppID == fieldApp.LocalID).Where(keywordSetData => keywordSetData.PrimaryKeyTypeID == fieldApp.KeywordSet.KeysetPrimaryKeywordTypeID).Where(keywordSetData => keywordSetData.PrimaryKeyValue == primaryValue).Where(keywordSetData => keywordSetData.SecondaryKeyTypeID == secondaryKeywordTypeID).Where(keywordSetData => keywordSetData.SecondaryKeyValue == secondaryValue).SingleOrDefault()
        );
        /// <summary>
        /// Matches a keyset value row by keyset, keyword type and encrypted primary value.
        /// </summary>
        internal static readonly Func<OnBaseDataContext, long, long, long, string, KeySetValue> DoesPrimaryKeywordValueExist = CompiledQuery.Compile(
            (OnBaseDataContext context, long fieldAppID, long keysetID, long primaryKeyTypeID, string encryptedPrimaryValue) =>
                context.KeySetValues.Where(x => x.KeySetID == keysetID).Where(x => x.KeywordTypeID == primaryKeyTypeID).Where(x => x.EncryptedPrimaryKeyValue == encryptedPrimaryValue).SingleOrDefault()
        );
        /// <summary>
        /// The encrypted secondary value is compared with EncryptedValue and the encrypted primary
        /// value with EncryptedPrimaryKeyValue, both on the same row.
        /// </summary>
        internal static readonly Func<OnBaseDataContext, long, long, long, string, long, string, KeySetValue> DoesSecondaryKeywordValueExist = CompiledQuery.Compile(
            (OnBaseDataContext context, long fieldAppID, long keysetID, long secondaryKeyTypeID, string encryptedSecondaryValue, long primaryKeyTypeID, string encryptedPrimaryValue) =>
                context.KeySetValues.Where(x => x.KeySetID == keysetID).Where(x => x.KeywordTypeID == secondaryKeyTypeID).Where(x => x.EncryptedValue == encryptedSecondaryValue).Where(x => x.EncryptedPrimaryKeyValue == encryptedPrimaryValue).SingleOrDefault()
        );

        /// <summary>
        /// Encrypts the plain keyword value so that it can be compared with the stored ciphertext,
        /// then reports whether a row exists.
        /// </summary>
        bool ExecuteDoesPrimaryKeywordValueExist(long fieldAppID, long keysetID, FieldApplicationDocumentQuerySyncQuery query)
        {
            var encryptedValue = Meldanix.Disconnected.Core.EncryptionManager.Instance.Encrypt(query.KeywordValue);
            return DoesPrimaryKeywordValueExist(OnBaseDataContext.Current, fieldAppID, keysetID, query.KeywordTypeID, encryptedValue) != null;
        }

        bool ExecuteDoesSecondaryKeywordValueExist(long fieldAppID, long keysetID, FieldApplicationDocumentQuerySyncQuery query)
        {
            // A zero secondary type means the query has no secondary keyword, so nothing can
            // match.
            if (query.SecondaryKeywordTypeID == 0) return false;

            var encryptedSecondaryValue = Meldanix.Disconnected.Core.EncryptionManager.Instance.Encrypt(query.SecondaryKeywordValue);
            var encryptedPrimaryValue = Meldanix.Disconnected.Core.EncryptionManager.Instance.Encrypt(query.KeywordValue);
            return DoesSecondaryKeywordValueExist(OnBaseDataContext.Current, fieldAppID, keysetID, query.SecondaryKeywordTypeID, encryptedSecondaryValue, query.KeywordTypeID, encryptedPrimaryValue) != null;
        }
        #endregion
        /// <summary>
        /// Ties the sync data context and the storage provider's transaction together for one pass.
        /// Commit or Rollback sets the restore flag on the context and ends the storage
        /// transaction; Dispose then disposes the context and clears the provider's transaction.
        /// </summary>
        private sealed class SyncTransaction : IDisposable
        {
            private bool _isDisposed = false; 

            public SyncTransaction (UserInfoDataObject user, long fieldAppID, bool createBackupForSync)
            {
                // The context is created with a backup when createBackupForSync is true, as Work
                // always passes.
                Context = OnBaseDataContextManager.CreateContextForSynchronization(user, fieldAppID, createBackupForSync);

                //Clear the sync folder before beginning the sync process. This is especially important in order to
                //clear out any stray file locks. Any errors which can potentially occur here would occur once we 
                //start downsyncing anyway, so this check really isn't doing anything different.
                if (!Meldanix.Disconnected.Core.StorageProvider.ClearTempFilesFromDiskGroup())
                {
                    // Thrown after the context is created but before the storage transaction
                    // exists, so the constructor fails and Dispose is never reached for this
                    // instance.
                    throw new System.Exception("Could not clear temp files from the local disk group.");
                }

                Meldanix.Disconnected.Core.StorageProvider.Transaction = new Meldanix.Disconnected.Core.StorageProvider.StorageTransaction();
            }

            private SyncDataContextContext Context { get; set; }

            /// <summary>
            /// Returns the storage provider's commit result, which becomes the worker's success
            /// flag.
            /// </summary>
            public bool Commit()
            {
                Context.RestoreSyncCopyToMainCopy = true; 
                return Meldanix.Disconnected.Core.StorageProvider.CommitTransaction();
            }

            /// <summary>
            /// The restore flag is set to false before the storage rollback, so the sync copy is
            /// not restored to the main copy.
            /// </summary>
            public void Rollback()
            {
                Context.RestoreSyncCopyToMainCopy = false; 
                Meldanix.Disconnected.Core.StorageProvider.RollbackTransaction();
            }

            /// <summary>
            /// Guarded so that a second call does not dispose the context again; it also leaves the
            /// storage provider without a current transaction.
            /// </summary>
            public void Dispose ()
            {
                if (!_isDisposed)
                {
                    Context.Dispose();
                    Meldanix.Disconnected.Core.StorageProvider.Transaction = null;
                    _isDisposed = true;
                } 
            }
        }
    }
}

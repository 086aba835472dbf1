using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Localization;
using Meldanix.Services.Client;
using Meldanix.Types;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Meldanix.Disconnected.Core.Sync.Managers
{
    /// <summary>
    /// Represents the EventArgs for the <see cref="SynchronizationManager.PreviewUploadChanges "/>event
    /// that is raised before uploading changes.
    /// </summary>
    public class PreviewUploadChangesEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewUploadChangesEventArgs"/> class.
        /// </summary>
        internal PreviewUploadChangesEventArgs(IEnumerable<UpdateEvent> events)
        {
            // The sequence is kept as given. If it is a deferred query, each subscriber's
            // enumeration re-runs it.
            UpdateEvents = events;
        }

        /// <summary>
        /// The set of <see cref="UpdateEvent"/>s that represent the data changes the user made in the Disconnected application.
        /// </summary>
        public IEnumerable<UpdateEvent> UpdateEvents { get; private set; }

        /// <summary>
        /// The value a subscriber to the <see cref="SynchronizationManager.PreviewUploadChanges"/> event can set to indicate that
        /// the data changes should not be uploaded.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Class providing functions for synchronizing the client with the web service
    /// </summary>
    public class SynchronizationManager
    {
        #region Events

        /// <summary>
        /// Event raised to indicate sync progress via report, time elapsed, and time remaining
        /// </summary>
        public event EventHandler<SyncProgressChangedEventArgs> SyncProgressChanged;

        /// <summary>
        /// Event raised to indicate the update events proposed to be sent to the server
        /// </summary>
        public event EventHandler<PreviewUploadChangesEventArgs> PreviewUploadChanges;

        /// <summary>
        /// Event raised to indicate conflicts were found
        /// </summary>
        public event EventHandler<ConflictsFoundEventArgs> ConflictsFound;

        /// <summary>
        /// Event to cancel the sync prior to it starting
        /// </summary>
        /// <remarks>
        /// This method can be called while a sync is taking place to prevent it
        /// </remarks>
        public event EventHandler<CancelEventArgs> BeforeSyncStart;

        /// <summary>
        /// Event fired when a file transfer is in progress (Up or Down sync)
        /// </summary>
        /// <remarks>
        /// Subscribe to this event to receive updates on file transfer progress.
        /// If you wish to do this, you must unsubscribe as well when the sync operation
        /// completes to avoid a memory leak
        /// </remarks>
        public event EventHandler<SyncFileTransferProgressEventArgs> FileTransferProgressChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new <see cref="SynchronizationManager" /> object to use in current synchronization
        /// </summary>
        /// <param name="id">The ID of the field application that's being synchronized.</param>
        /// <param name="connection">The connection to the OnBase Server that we're synchronizing to</param>
        /// <param name="user">The object that contains information about the users syncing with the field application.</param>
        /// <param name="options">The options the synchronization will use to determine how it handles and triggers events.</param>
        public SynchronizationManager(long id, ServiceConnection connection, UserInfoDataObject user, SynchronizationManagerOptions options)
        {
            FieldApplicationId = id;

            ServiceConnection = connection;

            UserInfo = user;

            // A null options argument is replaced with defaults, so Options is never null.
            Options = options ?? new SynchronizationManagerOptions();
            // Configuration overrides, when set, replace the values on the options object itself.
            // A caller-supplied instance is therefore changed too.
            if (BriefcaseConfiguration.AutoAcceptAllUpdatedItemsOverride is bool acceptAllUpdatedItemsOverride)
            {
                Options.AutoAcceptAllUpdatedItems = acceptAllUpdatedItemsOverride;
            }

            if (BriefcaseConfiguration.AutoAcceptDeletedDocumentsOverride is bool acceptDeletedOverride)
            {
                Options.AutoAcceptDeletedDocuments = acceptDeletedOverride;
            }

            // Leftover temporary sync files for the user are deleted at construction. If deletion
            // fails, the constructor throws, so no manager is created. This step is skipped when
            // user is null.
            if (user != null && !DisconnectedUtility.DeleteAllTemporarySyncFiles(user.DataSource, user.Name))
                throw new ApplicationException(Meldanix.Localization.Strings.GetString("STR_RC_SYNC_FAILED_DELETING_FILES"));
        }

        #endregion

        #region Properties

        internal SynchronizationManagerOptions Options { get; private set; }
        internal ServiceConnection ServiceConnection { get; private set; }
        /// <summary>
        /// Holds only the most recently started worker. CancelSync reaches this one alone.
        /// </summary>
        private SynchronizationWorker _currentWorker;

        /// <summary>
        /// The <see cref="FieldApplication.ID">field application ID</see> in which to perform the sync operation.
        /// </summary>
        public long FieldApplicationId { get; private set; }

        /// <summary>
        /// Information about the logged in user.
        /// </summary>
        public UserInfoDataObject UserInfo { get; private set; }


        #endregion

        #region Methods

        /// <summary>
        /// Subscribers may set args.Cancel, and the caller reads it after this returns.
        /// </summary>
        internal void OnPreviewUploadChange(PreviewUploadChangesEventArgs args)
        {
            if (PreviewUploadChanges is object)
                PreviewUploadChanges(this, args);
        }

        internal void OnSyncProgressChanged(SyncStage ss, string item, double? progress = null)
        {
            if (SyncProgressChanged is object)
            {
                // The args are built only when there is a subscriber.
                SyncProgressChangedEventArgs args = new SyncProgressChangedEventArgs
                {
                    Item = item,
                    SyncStage = ss,
                    Progress = progress
                };
                SyncProgressChanged(this, args);
            }
        }

        /// <summary>
        /// Event calls raised to signal the sync manager that a file transfer 
        /// is in progress, so that UI may be updated accordingly
        /// </summary>
        /// <param name="fileId">The unique ID of the file id being transferred</param>
        /// <param name="totalBytesTransferred">The total bytes that have been transferred for the file</param>
        /// <param name="transferRate">Estimated transfer rate for the file thus far, in bytes/time</param>
        /// <param name="totalByteLength">Total length of bytes of stream that is being transferred</param>
        internal void OnFileTransferProgressChanged(string fileId, long totalBytesTransferred, double transferRate, long totalByteLength)
        {
            if (FileTransferProgressChanged is object)
            {
                SyncFileTransferProgressEventArgs fileProgressArgs = new SyncFileTransferProgressEventArgs(fileId, totalBytesTransferred, transferRate, totalByteLength);

                FileTransferProgressChanged(this, fileProgressArgs);
            }
        }

        internal void OnConflictsFound(ConflictsFoundEventArgs args)
        {
            if (ConflictsFound is object)
                ConflictsFound(this, args);
        }

        /// <summary>
        /// Performs a synchronization of the field items. If used within an UploadChanges() routine, the same exception
        /// handling should be used since an exception could be thrown by calling UploadChanges().
        /// </summary>
        /// <param name="queries">The data set to synchronize</param>
        /// <param name="finishedCallback">Called when synchronization is finished and it was not cancelled</param>
        /// <param name="exceptionCallback">Called if an exception occurs during synchronization. Will not be called if the
        ///                                 exception is a user cancelled. Exception is evaluated in the context of the main
        ///                                 application GUI thread</param>
        /// <param name="messageCallback">Called to inform user of messages as synchronization proceeds</param>
        /// <param name="configurationSyncQueries">The sync queries for the configurations collection.</param>
        public void SyncFieldItems(IEnumerable<SyncQuery> queries, Action finishedCallback, Action<Exception> exceptionCallback, Action<string> messageCallback, IEnumerable<SyncQuery> configurationSyncQueries)
        {
            // Each call replaces _currentWorker. A worker started earlier is not cancelled here
            // and can no longer be reached by CancelSync.
            _currentWorker = new SynchronizationWorker(this, queries, finishedCallback, exceptionCallback, true, messageCallback, configurationSyncQueries);
            _currentWorker.Start();
        }

        /// <summary>
        /// Synchronizes the list of field applications with the list of all field application folders
        /// </summary>
        public void SyncListOfFieldApplicationsWithAssignedWork()
        {
            // This request goes to the "Canvas" service, not "SYNCHRONIZATION".
            Request getAppReq = SyncUtility.CreateRequest(ServiceConnection, "Canvas", @"Core\FieldApplication", "GetFieldApplicationsWithAssignedWork");

            Response getAppResp = SyncUtility.Execute(ServiceConnection, getAppReq);

            ElementList appList = getAppResp.Parameters.AccessList("fieldApplications") as ElementList;

            IEnumerable<FieldApplication> apps = GenericDisconnectedObject<FieldApplication>.GenericDeserializer.CreateFromElementList(appList);
            // The context is scoped to this user and field application and is disposed once the
            // changes are submitted.
            using (OnBaseDataContext.CreateContext(UserInfo, FieldApplicationId))
            {
                // Process each datacontext, considering it's RecordStatus=0, for inserts and ignoring updates
                foreach (FieldApplication app in apps)
                    OnBaseDataContext.Current.Persist(app, RecordStatus.Unchanged);

                OnBaseDataContext.Current.SubmitChanges();
            }
        }

        /// <summary>
        /// Cancels the synchronization for this object
        /// </summary>
        public void CancelSync()
        {
            if (_currentWorker != null)
            {
                // The reference is dropped after cancelling, so a second call does nothing.
                _currentWorker.CancelSync();
                _currentWorker = null;
            }
        }

        /// <summary>
        /// Should be called to notify our subscribers that they can indicate a cancellation of the sync
        /// </summary>
        internal bool OnCancelBeforeSyncProcess()
        {
            // Returns false when there are no subscribers. All subscribers share one
            // CancelEventArgs, so a later handler can overwrite an earlier one's Cancel value.
            bool cancel = false;
            if (BeforeSyncStart is object)
            {
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();

                BeforeSyncStart(this, e);

                cancel = e.Cancel;
            }
            return cancel;
        }

        /// <summary>
        /// Exposed preview function that allows the consumer of the SDK to enumerate every <see cref="UpdateEvent"/> that
        /// is going to be synced to the server.
        /// </summary>
        /// <param name="events">The <see cref="UpdateEvent"/>s to evaluate for previewing.</param>
        /// <remarks>
        /// <paramref name="events"/> should be the <see cref="UpdateEvent"/>s from <see cref="SynchronizationWorker.GetUploadChanges(bool)"/>.
        /// </remarks>
        internal static IEnumerable<UpdateEvent> GetPreviewableUpdateEvents(IEnumerable<UpdateEvent> events)
        {
            // Local-only document deletes and invisible events are excluded. The filter is
            // deferred and re-runs on each enumeration.
            return events.Where(ue => ue.EventType != UpdateEventType.DeleteDocumentFromLocal && ue.Visible);
        }

        /// <summary>
        /// Gets the list of update events that need to be synced to the server, along with the total size in bytes of their documents' pages.
        /// </summary>
        /// <param name="events">The update events to retrieve preview data for.</param>
        /// <returns>
        /// A list of Tuples, containing the following items:
        ///     1) The name of the event's document, or "Document" if the event has no document.
        ///     2) The icon ID of the document's document type, or 0 if the event has no document.
        ///     3) A preview string of what changes the <see cref="UpdateEvent"/> is enacting on the server, from <see cref="UpdateEvent.ToString()"/> implementation.
        /// and the sum of the file sizes of all pages of the events' documents.
        /// </returns>
        public Tuple<IEnumerable<Tuple<string, long, string>>, long> GetPreviewData(IEnumerable<UpdateEvent> events)
        {
            // The context must stay open while the deferred queries run. Sum and ToList force both
            // results before it is disposed.
            using (OnBaseDataContext.CreateContext(UserInfo, FieldApplicationId))
            {
                var updateEvents = GetPreviewableUpdateEvents(events);
                // Only events with a document count. For example, pages of 1,000 and 2,500 bytes
                // plus another event's single 500-byte page give 4,000. A total past long's range
                // throws OverflowException.
                var fileSizeSum = updateEvents
                    .Where(updateEvent => updateEvent.Document is object)
                    .SelectMany(updateEvent => updateEvent.Document.Pages, (updateEvent, page) => StorageProvider.GetFileLength(page))
                    .Sum();
                return new Tuple<IEnumerable<Tuple<string, long, string>>, long>(
                    updateEvents
                    .Select(ue => ue.Document is null ? new Tuple<string, long, string>("Document", 0, "Update Event") : new Tuple<string, long, string>(ue.Document.Name, ue.Document.DocumentType.IconID, ue.ToString()))
                    .ToList(), fileSizeSum);
            }
        }

        #endregion
    }
}

namespace Meldanix.Unity.Workflow
{
    using Meldanix.Types;
    using Meldanix.Unity.WorkView;
    using Meldanix.Unity.Workflow.Services;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using Meldanix.Unity.Extensions;

    /// <summary>
    /// A workflow queue object.
    /// </summary>
    public sealed class Queue : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        private TaskListList _adhocUserTasks;
        private Icon _icon;
        private PortfolioRelationList _portfolioRelations;
        private CustomQueryList _wfFilters;

        /// <summary>Determines whether documents entering this work queue are automatically fed to the users in the queue.</summary>
        public bool AutoFeed
        {
            get;
            internal set;
        }

        /// <summary>Determines the default custom query used with this work queue.</summary>
        public CustomQuery DefaultCustomQuery
        {
            get
            {
                return Application.Core.CustomQueries.Find(this.DefaultFilterID);
            }
        }

        /// <summary>Determines how this work queue operates. This may have different values on different versions.</summary>
        public bool ExclusiveView
        {
            get;
            internal set;
        }

        /// <summary>Sets the help text for this work queue.</summary>
        public string HelpText
        {
            get;
            internal set;
        }

        /// <summary>True if the work queue is hidden.</summary>
        public bool Hidden
        {
            get;
            internal set;
        }

        /// <summary>
        /// The icon object associated with this workflow queue.
        /// </summary> 
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Icon Icon
        {
            get
            {
                // Built once on first read from the icon and bitmap IDs, then reused.
                return _icon ?? (_icon = new Icon(Application, this.IconID, this.BitmapID));
            }
        }

        /// <summary>
        /// The life cycle that this queue belongs to.
        /// </summary>
        public LifeCycle LifeCycle
        {
            get
            {
                return Application.Workflow.LifeCycles.Find(this.LifeCycleID);
            }
        }

        /// <summary> Portfolio relationships between this queue and other queues. </summary>
        public PortfolioRelationList PortfolioRelations
        {
            get
            {
                // Loaded once; each relation is pointed back at this queue so callers can navigate
                // from a relation to its queue.
                if (_portfolioRelations == null)
                {
                    _portfolioRelations = Application.CoreContext.QueueServiceAccess.GetPortfolioRelations(ID);
                    foreach (var portfolioRelation in _portfolioRelations)
                    {
                        portfolioRelation.Queue = this;
                    }
                }

                return _portfolioRelations;
            }
        }

        /// <summary>The ID of the work queue.</summary>
        public long ID
        {
            get;
            internal set;
        }

        /// <summary>The name of the work queue.</summary>
        public string Name
        {
            get;
            internal set;
        }
        internal long BitmapID
        {
            get;
            set;
        }
        internal long DefaultFilterID
        {
            get;
            set;
        }

        internal long IconID
        {
            get;
            set;
        }

        internal long LifeCycleID
        {
            get;
            set;
        }

        internal Queue(Meldanix.Unity.Application app)
            : base(app)
        { }

        /// <summary>Returns a new instance of QueueQueryOptions</summary> 
        /// <returns>Instance of QueueQueryOptions</returns>
        public QueueQueryOptions CreateQueueQueryOptions()
        {
            return new QueueQueryOptions(Application);
        }

        /// <summary>Gets the ad hoc user tasks that have been created for this work queue.</summary>
        /// <returns>A list of {@link Unity.Workflow.TaskList} objects. If there are no tasks for this work queue, an empty list is returned.</returns>
        public TaskListList GetAdHocUserTasks()
        {
            // Fetched once per queue object; later calls return the same list even if tasks change
            // on the server.
            if (_adhocUserTasks == null)
            {
                _adhocUserTasks = Application.CoreContext.QueueServiceAccess.GetAdHocUserTasks(this.ID);
            }

            return _adhocUserTasks;
        }

        /// <summary>
        /// Gets the number of documents in this workflow queue associated with a particular user.
        /// </summary>
        /// <param name="options">The queue query options.</param>
        /// <returns>
        /// The number of documents in this workflow queue associated with the user in the specified applicable count mode. Overrides the "applicable" part of {@link Unity.Workflow.DocumentCountMode}.
        /// </returns>
        /// <exception cref="System.InvalidOperationException"> If the Filter is not null when used within a queue with a non-document life cycle.</exception>
        /// <exception cref="Meldanix.Unity.UnityException">If an unexpected error occurred.</exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please use the GetWorkItemCount(options) method")]
        public Int64 GetDocumentCount(QueueQueryOptions options)
        {
            if (options == null)
            {
                throw ArgumentExceptions.ObjectNull("options");
            }

            // Older entry point kept for document queues only; GetWorkItemCount accepts any
            // content type.
            if (this.LifeCycle.InternalContentType != WFContentType.Document)
            {
                throw new InvalidOperationException("GetDocumentCount must be used for a document based queue");
            }

            return GetQueueCountInternal(options);
        }

        /// <summary>
        /// Gets a list of documents within the queue.
        /// </summary>
        /// <param name="queueQueryOptions">The query options for the data that will be returned.</param>
        /// <param name="maxDocuments">The maximum number of documents that will be returned.</param>
        /// <param name="retrievalOptions">The document options for the documents that will be returned.</param>
        /// <returns>The contents of the workflow queue.</returns>
        /// <exception cref="Meldanix.Unity.UnityException">If an unexpected error occurred.</exception>
        /// <exception cref="System.InvalidOperationException">If queue's LifeCycle InternalContentType is not Document</exception>
        public DocumentList GetDocumentList(
            QueueQueryOptions queueQueryOptions,
            Int64 maxDocuments,
            DocumentRetrievalOptions retrievalOptions)
        {
            if (queueQueryOptions == null)
            {
                throw ArgumentExceptions.ObjectNull("queueQueryOptions");
            }

            // The content-type check reads LifeCycle, which is looked up on every access, so a
            // queue whose life cycle is not found fails here.
            if (this.LifeCycle.InternalContentType != WFContentType.Document)
            {
                throw new InvalidOperationException("GetDocumentList can only be used for a document based queue");
            }

            return Application.CoreContext.QueueServiceAccess.GetDocumentList(this.ID, queueQueryOptions, maxDocuments, retrievalOptions);
        }

        /// <summary>Returns a list of WF Filters for this queue.</summary>
        /// <returns>Returns a list of WF Filters. If there are no WF Filters for this queue, an empty list is returned.</returns>
        public CustomQueryList GetFilters()
        {
            // Filters are cached on first call in the same way as the ad hoc tasks.
            if (_wfFilters == null)
            {
                _wfFilters = Application.CoreContext.QueueServiceAccess.GetFilters(this.ID);
            }

            return _wfFilters;
        }

        /// <summary>
        /// Gets a list of files within a folder based on a query.
        /// </summary>
        /// <param name="queueQueryOptions">The query options for the data that will be returned. 
        /// The filter parameter in the QueueQueryOptions object will not be used for a folder based queue.
        /// A filter can only be used for a document based queue.</param>
        /// <param name="maxFolders">The maximum number of folders that will be returned.</param>
        /// <param name="retrievalOptions">The folder options for the folders that will be returned.</param>
        /// <returns>The contents of the workflow queue.</returns>
        /// <exception cref="Meldanix.Unity.UnityException">If an unexpected error occurred.</exception>
        /// <exception cref="System.InvalidOperationException">If queue's LifeCycle InternalContentType is not Folder.</exception>
        /// <exception cref="System.InvalidOperationException">If queue's QueueQueryOptions object has a
        /// instance of a Filter Object in it.</exception>
        public FolderList GetFolderList(
            QueueQueryOptions queueQueryOptions,
            Int64 maxFolders,
            FolderRetrievalOptions retrievalOptions)
        {
            if (queueQueryOptions == null)
            {
                throw ArgumentExceptions.ObjectNull("queueQueryOptions");
            }

            if (this.LifeCycle.InternalContentType != WFContentType.Folder)
            {
                throw new InvalidOperationException("GetFolderList can only be used for a folder based queue");
            }

            // Folder and WorkView queues reject a filter outright instead of ignoring it.
            if (queueQueryOptions.Filter != null)
            {
                throw new InvalidOperationException("Filter can only be applied to a document based queue");
            }

            return Application.CoreContext.QueueServiceAccess
                     .GetFolderList(this.ID, queueQueryOptions, maxFolders, retrievalOptions);
        }

        /// <summary>
        /// Gets a list of WorkView objects within a queue based on a query. Used for WorkView Object based Lifecycles.
        /// </summary>
        /// <param name="queueQueryOptions">The query options for the data that will be returned.
        /// The filter parameter in the QueueQueryOptions object will not be used for a WorkView Object based queue. 
        /// A filter can only be used for a document based queue.</param>
        /// <param name="maxObjects">The maximum number of WorkView Objects that will be returned.</param>
        /// <param name="retrievalOptions">The WorkView Object options for the WorkView Object that will be returned.</param>
        /// <returns>The contents of the workflow queue.</returns>
        /// <exception cref="Meldanix.Unity.UnityException">If an unexpected error occurred.</exception>
        /// <exception cref="System.InvalidOperationException">If queue's LifeCycle InternalContentType is not WorkViewObject.</exception>
        /// <exception cref="System.InvalidOperationException">If queue's QueueQueryOptions object has a instance of a Filter Object in it.</exception>
        public ObjectList GetObjectList(
            QueueQueryOptions queueQueryOptions,
            Int64 maxObjects,
            WorkViewObjectRetrievalOptions retrievalOptions)
        {
            if (queueQueryOptions == null)
            {
                throw ArgumentExceptions.ObjectNull("queueQueryOptions");
            }

            if (this.LifeCycle.InternalContentType != WFContentType.WorkViewObject)
            {
                throw new InvalidOperationException("GetObjectList can only be used for a WorkView Object based queue");
            }

            if (queueQueryOptions.Filter != null)
            {
                throw new InvalidOperationException("Filter can only be applied to a document based queue");
            }

            return Application.CoreContext.QueueServiceAccess
                     .GetObjectList(this.ID, queueQueryOptions, maxObjects, retrievalOptions);
        }

        /// <summary>Gets the documents that are related to the document provided.</summary>
        /// <param name="document">The related documents to be identified.</param>
        /// <param name="maxDocuments">The maximum number of documents that will be returned.</param>
        /// <param name="options">The document options for the documents that will be returned.</param>
        /// <returns>The list of related documents.</returns> 
        public DocumentList GetRelatedDocumentList(Document document, long maxDocuments, DocumentRetrievalOptions options)
        { 
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }

            // Only basic life cycles support this call; other queues are expected to use portfolio
            // relations.
            if (this.LifeCycle.Type != LifeCycleTypes.Basic)
            {
                throw new InvalidOperationException("GetRelatedDocumentList is only for a queue in a basic life cycle. Unity queue should use portfolio relation to retrieve related work items.");
            }

            return Application.CoreContext.QueueServiceAccess
                               .GetRelatedDocumentList(this.ID, document.ID, maxDocuments, options);
        }

        /// <summary>Returns the total number of workflow items in the workflow queue based on the queue's LifeCycle type.</summary>
        /// <param name="options">How the count is to be obtained.</param>
        /// <returns>The number of workflow items in this workflow queue associated with the user in the specified applicable count mode. Overrides the "applicable" part of {@link Unity.Workflow.DocumentCountMode}.</returns>
        public long GetWorkItemCount(QueueQueryOptions options)
        {
            if (options == null)
            {
                throw ArgumentExceptions.ObjectNull("options");
            }
            return GetQueueCountInternal(options);
        }

        /// <summary>
        /// Transitions a document from this queue to the destination queue that belongs to the same life cycle.
        /// </summary>
        /// <param name="destinationQueue">Destination queue to transition this item to.</param>
        /// <param name="document">Document that needs to be transitioned</param>
        /// <exception cref="Unity.UnityException">If an unexpected error occurred.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods",
        MessageId = "destinationQueue",
        Justification = "This is already being validated in line 135.")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods",
        MessageId = "document",
        Justification = "This is already being validated in line 135.")]
        public void TransitionDocument(Queue destinationQueue, Document document)
        {
            if (destinationQueue == null)
            {
                throw ArgumentExceptions.ObjectNull("destinationQueue");
            }

            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }

            // Documents and folders carry no class, so 0 is passed as the class ID; only WorkView
            // objects supply one.
            TransitionInternal(destinationQueue, WFContentType.Document, document.ID, 0);
        }

        /// <summary>
        /// Transitions a folder from this queue to the destination queue that belongs to the same life cycle.
        /// </summary>
        /// <param name="destinationQueue">Destination queue to transition this item to.</param>
        /// <param name="folder">Folder that needs to be transitioned</param>
        /// <exception cref="Unity.UnityException">If an unexpected error occurred.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods",
        MessageId = "destinationQueue",
        Justification = "This is already being validated in line 179.")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods",
        MessageId = "folder",
        Justification = "This is already being validated in line 179.")]
        public void TransitionFolder(Queue destinationQueue, Folder folder)
        {
            if (destinationQueue == null)
            {
                throw ArgumentExceptions.ObjectNull("destinationQueue");
            }

            if (folder == null)
            {
                throw ArgumentExceptions.ObjectNull("folder");
            }

            TransitionInternal(destinationQueue, WFContentType.Folder, folder.ID, 0);
        }

        /// <summary>Transition a WorkView Object from this queue to the destination queue that belongs to the same life cycle.</summary>
        /// <param name="destinationQueue">Destination queue to transition this item to.</param>
        /// <param name="wvObject">WorkView Object that needs to be transitioned</param>
        /// <exception cref="Meldanix.Unity.UnityException">If an unexpected error occurred.</exception> 
        public void TransitionObject(Queue destinationQueue, Meldanix.Unity.WorkView.Object wvObject)
        {
            if (destinationQueue == null)
            {
                throw ArgumentExceptions.ObjectNull("destinationQueue");
            }

            if (wvObject == null)
            {
                throw ArgumentExceptions.ObjectNull("wvObject");
            }

            // A WorkView object is identified by its object ID together with its class ID.
            TransitionInternal(destinationQueue, WFContentType.WorkViewObject, wvObject.ID, wvObject.Class.ID);
        }

        private Int64 GetQueueCountInternal(QueueQueryOptions options)
        {
            // Count is allowed for any content type, but a filter is allowed only on document
            // queues, so a non-document queue with a filter throws here.
            if (this.LifeCycle.InternalContentType != WFContentType.Document && options.Filter != null)
            {
                throw new InvalidOperationException("Filter can only be applied to a document based queue");
            }

            return Application.CoreContext.QueueServiceAccess.GetQueueCount(this.ID, options);
        }

        private void TransitionInternal(Queue destinationQueue, WFContentType contentType, long contentID, long classID)
        {
            // No check is made here that the destination shares this queue's life cycle; the
            // service receives both queue IDs as given.
            Application.CoreContext.QueueServiceAccess.TransitionInternal(this.ID, destinationQueue.ID, contentType, contentID, classID);
        }
    }
}

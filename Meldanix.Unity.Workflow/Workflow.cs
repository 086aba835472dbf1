using System;
using System.ComponentModel;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.Workflow
{
    /// <summary>Represents Meldanix workflow system.</summary>
    public sealed class Workflow : UnityObject
    {
        /// <summary>
        /// The first placeholder is the item type ID and the second is the content type as an int,
        /// so document type 12 gives the key "Lifecycles_DocType_12_1" when WFContentType.Document
        /// has the value 1.
        /// </summary>
        private const string KEY_ID_DOCUMENTTYPE_LIFECYCLES = "Lifecycles_DocType_{0}_{1}";
        /// <summary>
        /// The list backing fields are created on first access and then reused for the lifetime of
        /// this Workflow instance.
        /// </summary>
        private LifeCycleList _lifeCycles;
        private QueueList _queueList;
        private ApiTaskList _apiTaskList;

        /// <summary>Gets the Meldanix workflow life cycle list.</summary>
        /// <value>The Meldanix life cycle list.</value>
        public LifeCycleList LifeCycles
        {
            get
            {
                // The lazy creation has no lock, so two threads reading at the same moment can
                // each build a list, and the last one assigned is kept.
                return this._lifeCycles ?? (this._lifeCycles = new LifeCycleListImplementation(this.Application));
            }
        }

        /// <summary>Gets the Meldanix workflow queue list.</summary>
        /// <value>The Meldanix queue list.</value>
        public QueueList Queues
        {
            get
            {
                return this._queueList ?? (this._queueList = new QueueListImplementation(this.Application));
            }
        }

        /// <summary>Gets the Meldanix workflow API task list.</summary>
        /// <value>The Meldanix API task list.</value>
        public ApiTaskList ApiTasks
        {
            get
            {
                return this._apiTaskList ?? (this._apiTaskList = new ApiTaskListImplementation(this.Application));
            }
        }

        /// <summary>
        /// The constructor is internal, so the workflow object is only reached through its
        /// Application.
        /// </summary>
        internal Workflow(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Adds the specified <see cref="T:Meldanix.Unity.Document" /> to the specified life cycle.
        /// </summary>
        /// <param name="document">The <see cref="T:Meldanix.Unity.Document" /> to be added.</param>
        /// <param name="lifeCycle">The <see cref="T:Meldanix.Unity.Workflow.LifeCycle" /> instance that identifies the life cycle to which the <see cref="T:Meldanix.Unity.Document" /> will be added.</param>
        [Obsolete("Please use the AddToLifeCycle(document, lifeCycle) method", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddDocumentToLifeCycle(Document document, LifeCycle lifeCycle)
        {
            // Apart from its Obsolete marking, this behaves exactly like AddToLifeCycle(Document,
            // LifeCycle).
            if (document == null)
                throw ArgumentExceptions.ObjectNull(nameof (document));
            if (lifeCycle == null)
                throw ArgumentExceptions.ObjectNull(nameof (lifeCycle));
            // No queue is given, so the server decides where the item enters the life cycle.
            AddToLifeCycleInternal(WFContentType.Document, document.ID, 0L, lifeCycle, null);
        }

        /// <summary>
        /// Adds the specified document to a default life cycle based on its type.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// document is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// A problem occurred while adding the document to the life cycle.
        /// </exception>
        /// <exception cref="T:System.Net.WebException">
        /// Unable to connect to the Unity Server.
        /// -or-
        /// An error occurred while communicating with the Unity Server.
        /// </exception>
        /// <exception cref="T:System.Data.SqlClient.SqlException">
        /// An error occured when executing a database command.
        /// -or-
        /// Failed to connect to the database server.
        /// </exception>
        /// <exception cref="T:System.Security.SecurityException">
        /// Access to database or Unity Server denied.
        /// </exception>
        [Obsolete("Please use the AddToWorkflow(document) method", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddDocumentToLifeCycles(Document document)
        {
            // This obsolete entry point shares its implementation with AddToWorkflow(Document).
            if (document == null)
                throw ArgumentExceptions.ObjectNull(nameof (document));
            AddToWorkflowInternal(WFContentType.Document, document.ID, 0L);
        }

        /// <summary>
        /// Adds the specified <see cref="T:Meldanix.Unity.Document" /> to the specified life cycle.
        /// </summary>
        /// <param name="document">The <see cref="T:Meldanix.Unity.Document" /> to be added.</param>
        /// <param name="lifeCycle">The <see cref="T:Meldanix.Unity.Workflow.LifeCycle" /> instance that identifies the life cycle to which the <see cref="T:Meldanix.Unity.Document" /> will be added.</param>
        public void AddToLifeCycle(Document document, LifeCycle lifeCycle)
        {
            if (document == null)
                throw ArgumentExceptions.ObjectNull(nameof (document));
            if (lifeCycle == null)
                throw ArgumentExceptions.ObjectNull(nameof (lifeCycle));
            // The life cycle's content type must match Document, otherwise AddToLifeCycleInternal
            // throws InvalidOperationException before any server call.
            AddToLifeCycleInternal(WFContentType.Document, document.ID, 0L, lifeCycle, null);
        }

        /// <summary>
        /// Adds the specified <see cref="T:Meldanix.Unity.WorkView.Object" /> to the specified life cycle.
        /// </summary>
        /// <param name="wvObject">The <see cref="T:Meldanix.Unity.WorkView.Object" /> to be added.</param>
        /// <param name="lifeCycle">The <see cref="T:Meldanix.Unity.Workflow.LifeCycle" /> instance that identifies the life cycle to which the <see cref="T:Meldanix.Unity.WorkView.Object" /> will be added.</param>
        public void AddToLifeCycle(Meldanix.Unity.WorkView.Object wvObject, LifeCycle lifeCycle)
        {
            if (wvObject == null)
                throw ArgumentExceptions.ObjectNull(nameof (wvObject));
            if (lifeCycle == null)
                throw ArgumentExceptions.ObjectNull(nameof (lifeCycle));
            // A life cycle built for a different content type is rejected locally with
            // InvalidOperationException.
            AddToLifeCycleInternal(WFContentType.WorkViewObject, wvObject.ID, wvObject.Class.ID, lifeCycle, null);
        }

        /// <summary>
        /// Adds the specified <see cref="T:Meldanix.Unity.Folder" /> to the specified life cycle.
        /// </summary>
        /// <param name="folder">The <see cref="T:Meldanix.Unity.Folder" /> to be added.</param>
        /// <param name="lifeCycle">The <see cref="T:Meldanix.Unity.Workflow.LifeCycle" /> instance that identifies the life cycle to which the <see cref="T:Meldanix.Unity.Folder" /> will be added.</param>
        public void AddToLifeCycle(Folder folder, LifeCycle lifeCycle)
        {
            if (folder == null)
                throw ArgumentExceptions.ObjectNull(nameof (folder));
            if (lifeCycle == null)
                throw ArgumentExceptions.ObjectNull(nameof (lifeCycle));
            // Folders send a class ID of 0, and the life cycle must be a folder life cycle.
            AddToLifeCycleInternal(WFContentType.Folder, folder.ID, 0L, lifeCycle, null);
        }

        /// <summary>
        /// Adds the specified document to the specified queue's life cycle.
        /// </summary>
        /// <param name="queue">The <see cref="T:Meldanix.Unity.Workflow.Queue" /> instance that identifies the queue to which the <see cref="T:Meldanix.Unity.Document" /> will be added.</param>
        /// <param name="document">The <see cref="T:Meldanix.Unity.Document" /> to be added.</param>
        public void AddToLifeCycle(Document document, Queue queue)
        {
            if (document == null)
                throw ArgumentExceptions.ObjectNull(nameof (document));
            if (queue == null)
                throw ArgumentExceptions.ObjectNull(nameof (queue));
            // The life cycle is taken from the queue, so the content-type check runs against the
            // queue's life cycle, and the queue is also passed to say where the item enters.
            AddToLifeCycleInternal(WFContentType.Document, document.ID, 0L, queue.LifeCycle, queue);
        }

        /// <summary>
        /// Adds the specified work view object to the specified queue's life cycle.
        /// </summary>
        /// <param name="queue">The <see cref="T:Meldanix.Unity.Workflow.Queue" /> instance that identifies the queue to which the <see cref="T:Meldanix.Unity.WorkView.Object" /> will be added.</param>
        /// <param name="wvObject">The <see cref="T:Meldanix.Unity.WorkView.Object" /> to be added.</param>
        public void AddToLifeCycle(Meldanix.Unity.WorkView.Object wvObject, Queue queue)
        {
            if (wvObject == null)
                throw ArgumentExceptions.ObjectNull(nameof (wvObject));
            if (queue == null)
                throw ArgumentExceptions.ObjectNull(nameof (queue));
            // The WorkView object's class ID is sent together with the queue's life cycle and the
            // queue itself.
            AddToLifeCycleInternal(WFContentType.WorkViewObject, wvObject.ID, wvObject.Class.ID, queue.LifeCycle, queue);
        }

        /// <summary>
        /// Adds the specified folder to the specified queue's life cycle.
        /// </summary>
        /// <param name="queue">The <see cref="T:Meldanix.Unity.Workflow.Queue" /> instance that identifies the queue to which the <see cref="T:Meldanix.Unity.Folder" /> will be added.</param>
        /// <param name="folder">The <see cref="T:Meldanix.Unity.Folder" /> to be added.</param>
        public void AddToLifeCycle(Folder folder, Queue queue)
        {
            if (folder == null)
                throw ArgumentExceptions.ObjectNull(nameof (folder));
            if (queue == null)
                throw ArgumentExceptions.ObjectNull(nameof (queue));
            // The queue's life cycle must be a folder life cycle, or the call throws before
            // reaching the server.
            AddToLifeCycleInternal(WFContentType.Folder, folder.ID, 0L, queue.LifeCycle, queue);
        }

        /// <summary>
        /// Adds the specified <see cref="T:Meldanix.Unity.Document" /> to a default life cycle based on its type.
        /// </summary>
        /// <param name="document">The <see cref="T:Meldanix.Unity.Document" /> to be added.</param>
        public void AddToWorkflow(Document document)
        {
            if (document == null)
                throw ArgumentExceptions.ObjectNull(nameof (document));
            // No life cycle is named, so the server chooses the life cycles from the item's type;
            // there is no local content-type check on this path.
            AddToWorkflowInternal(WFContentType.Document, document.ID, 0L);
        }

        /// <summary>
        /// Adds the specified <see cref="T:Meldanix.Unity.WorkView.Object" /> to a default life cycle based on its type.
        /// </summary>
        /// <param name="wvObject">The <see cref="T:Meldanix.Unity.WorkView.Object" /> to be added.</param>
        public void AddToWorkflow(Meldanix.Unity.WorkView.Object wvObject)
        {
            if (wvObject == null)
                throw ArgumentExceptions.ObjectNull(nameof (wvObject));
            // The class ID is included so that the server can resolve the object's default life
            // cycles.
            AddToWorkflowInternal(WFContentType.WorkViewObject, wvObject.ID, wvObject.Class.ID);
        }

        /// <summary>
        /// Adds the specified <see cref="T:Meldanix.Unity.Folder" /> to a default life cycle based on its type.
        /// </summary>
        /// <param name="folder">The <see cref="T:Meldanix.Unity.Folder" /> instance that identifiesthe folder to be added.</param>
        public void AddToWorkflow(Folder folder)
        {
            if (folder == null)
                throw ArgumentExceptions.ObjectNull(nameof (folder));
            // As with the other AddToWorkflow overloads, only the content type and IDs are sent.
            AddToWorkflowInternal(WFContentType.Folder, folder.ID, 0L);
        }

        /// <summary>
        /// Retrieves all life cycles that may be applied to documents with the specified document type.
        /// </summary>
        /// <param name="documentType">The <see cref="T:Meldanix.Unity.DocumentType" /> for which to retrieve associated life cycles.</param>
        /// <returns>The <see cref="T:Meldanix.Unity.Workflow.LifeCycleList" />.</returns>
        public LifeCycleList GetLifeCycles(DocumentType documentType)
        {
            if (documentType == null)
                throw ArgumentExceptions.ObjectNull(nameof (documentType));
            // Results are cached for the session, so repeated calls for the same document type
            // return the same list instance.
            return GetLifeCyclesInternal(WFContentType.Document, documentType.ID);
        }

        /// <summary>
        /// Gets the life cycles.
        /// </summary>
        /// <param name="wvClass">The workview class.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// wvClass is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// A problem occurred while retrieving the life cycles.
        /// </exception>
        /// <exception cref="T:System.Net.WebException">
        /// Unable to connect to the Unity Server.
        /// -or-
        /// An error occurred while communicating with the Unity Server.
        /// </exception>
        /// <exception cref="T:System.Data.SqlClient.SqlException">
        /// An error occured when executing a database command.
        /// -or-
        /// Failed to connect to the database server.
        /// </exception>
        /// <exception cref="T:System.Security.SecurityException">
        /// Access to database or Unity Server denied.
        /// </exception>
        public LifeCycleList GetLifeCycles(Meldanix.Unity.WorkView.Class wvClass)
        {
            if (wvClass == null)
                throw ArgumentExceptions.ObjectNull(nameof (wvClass));
            // The cache key contains the content type, so a class ID that happens to equal a
            // document type ID never returns the document's cached life cycles.
            return GetLifeCyclesInternal(WFContentType.WorkViewObject, wvClass.ID);
        }

        /// <summary>
        /// Retrieves all life cycles that may be applied to folders with the specified folder type.
        /// </summary>
        /// <param name="folderType">The <see cref="T:Meldanix.Unity.FolderType" /> for which to retrieve associated life cycles.</param>
        /// <returns>The <see cref="T:Meldanix.Unity.Workflow.LifeCycleList" /> instance.</returns>
        public LifeCycleList GetLifeCycles(FolderType folderType)
        {
            if (folderType == null)
                throw ArgumentExceptions.ObjectNull(nameof (folderType));
            // Folder types have their own cache entries, separated by the content type in the key.
            return GetLifeCyclesInternal(WFContentType.Folder, folderType.ID);
        }

        /// <summary>
        /// Retrieves every life cycle that can be applied to documents with the specified document type.
        /// </summary>
        /// <param name="documentType">The <see cref="T:Meldanix.Unity.DocumentType" /> that identifies the documents with which the life cycle may be associated.</param>
        /// <returns>
        /// The <see cref="T:Meldanix.Unity.Workflow.LifeCycleList" /> instance that identifies the life cycles available for the document type.
        /// </returns>
        [Obsolete("Please use the GetLifeCycles(documentType) method", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LifeCycleList GetLifeCyclesForDocumentType(DocumentType documentType)
        {
            if (documentType == null)
                throw ArgumentExceptions.ObjectNull(nameof (documentType));
            // This obsolete method uses the same cached lookup as GetLifeCycles(DocumentType).
            return GetLifeCyclesInternal(WFContentType.Document, documentType.ID);
        }

        /// <summary>
        /// Gets every queue that is active for the specified document.
        /// </summary>
        /// <param name="document">The <see cref="T:Meldanix.Unity.Document" />.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// document is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// A problem occurred while getting the queues.
        /// </exception>
        /// <exception cref="T:System.Net.WebException">
        /// Unable to connect to the Unity Server.
        /// -or-
        /// An error occurred while communicating with the Unity Server
        /// </exception>
        /// <exception cref="T:System.Data.SqlClient.SqlException">
        /// An error occured when executing a database command.
        /// -or-
        /// Failed to connect to the database server.
        /// </exception>
        /// <exception cref="T:System.Security.SecurityException">
        /// Access to database or Unity Server denied.
        /// </exception>
        /// <returns>The <see cref="T:Meldanix.Unity.Workflow.QueueList" />.</returns>
        public QueueList GetQueues(Document document)
        {
            if (document == null)
                throw ArgumentExceptions.ObjectNull(nameof (document));
            // Queue lookups are not cached, so every call asks the server for the current queues.
            return GetQueuesInternal(WFContentType.Document, document.ID, 0L);
        }

        /// <summary>
        /// Gets every queue that is active for the specified workview object.
        /// </summary>
        /// <param name="wvObject">The <see cref="T:Meldanix.Unity.WorkView.Object" />.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// wvObject is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// A problem occurred while getting the queues.
        /// </exception>
        /// <exception cref="T:System.Net.WebException">
        /// Unable to connect to the Unity Server.
        /// -or-
        /// An error occurred while communicating with the Unity Server
        /// </exception>
        /// <exception cref="T:System.Data.SqlClient.SqlException">
        /// An error occured when executing a database command.
        /// -or-
        /// Failed to connect to the database server.
        /// </exception>
        /// <exception cref="T:System.Security.SecurityException">
        /// Access to database or Unity Server denied.
        /// </exception>
        /// <returns>The <see cref="T:Meldanix.Unity.Workflow.QueueList" />.</returns>
        public QueueList GetQueues(Meldanix.Unity.WorkView.Object wvObject)
        {
            if (wvObject == null)
                throw ArgumentExceptions.ObjectNull(nameof (wvObject));
            // The WorkView object's class ID is needed to identify the object when queues are
            // requested.
            return GetQueuesInternal(WFContentType.WorkViewObject, wvObject.ID, wvObject.Class.ID);
        }

        /// <summary>
        /// Gets every queue that is active for the specified folder.
        /// </summary>
        /// <param name="folder">The <see cref="T:Meldanix.Unity.Folder" />.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// folder is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// A problem occurred while getting the queues.
        /// </exception>
        /// <exception cref="T:System.Net.WebException">
        /// Unable to connect to the Unity Server.
        /// -or-
        /// An error occurred while communicating with the Unity Server
        /// </exception>
        /// <exception cref="T:System.Data.SqlClient.SqlException">
        /// An error occured when executing a database command.
        /// -or-
        /// Failed to connect to the database server.
        /// </exception>
        /// <exception cref="T:System.Security.SecurityException">
        /// Access to database or Unity Server denied.
        /// </exception>
        /// <returns>The <see cref="T:Meldanix.Unity.Workflow.QueueList" />.</returns>
        public QueueList GetQueues(Folder folder)
        {
            if (folder == null)
                throw ArgumentExceptions.ObjectNull(nameof (folder));
            return GetQueuesInternal(WFContentType.Folder, folder.ID, 0L);
        }

        /// <summary>
        /// Retrieves the queues on which the specified document is represented.
        /// </summary>
        /// <param name="document">The <see cref="T:Meldanix.Unity.Document" /> for which to retrieve queues.</param>
        /// <returns>
        /// The <see cref="T:Meldanix.Unity.Workflow.QueueList" /> instance that contains queues associated with the document.
        /// </returns>
        [Obsolete("Please use the GetQueues(document) method", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public QueueList GetQueuesForDocument(Document document)
        {
            if (document == null)
                throw ArgumentExceptions.ObjectNull(nameof (document));
            // This obsolete method is the same as GetQueues(Document).
            return GetQueuesInternal(WFContentType.Document, document.ID, 0L);
        }

        /// <summary>
        /// Removes the specified document from the specified life cycle.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="lifeCycle">The life cycle.</param>
        /// <param name="removeAllUserAssignments">if set to <c>true</c> [remove all user assignments].</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// document is null reference (Nothing in Visual Basic).
        /// or
        /// lifeCycle is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// A problem occurred while removing the document.
        /// </exception>
        /// <exception cref="T:System.Net.WebException">
        /// Unable to connect to the Unity Server.
        /// -or-
        /// An error occurred while communicating with the Unity Server.
        /// </exception>
        /// <exception cref="T:System.Data.SqlClient.SqlException">
        /// An error occured when executing a database command.
        /// -or-
        /// Failed to connect to the database server.
        /// </exception>
        /// <exception cref="T:System.Security.SecurityException">
        /// Access to database or Unity Server denied.
        /// </exception>
        public void RemoveFromLifeCycle(Document document, LifeCycle lifeCycle, bool removeAllUserAssignments)
        {
            if (document == null)
                throw ArgumentExceptions.ObjectNull(nameof (document));
            if (lifeCycle == null)
                throw ArgumentExceptions.ObjectNull(nameof (lifeCycle));
            // removeAllUserAssignments is passed to the server unchanged, and the life cycle's
            // content type is checked locally first.
            RemoveFromLifeCycleInternal(WFContentType.Document, document.ID, 0L, lifeCycle, removeAllUserAssignments);
        }

        /// <summary>
        /// Removes the specified workview object from the specified life cycle.
        /// </summary>
        /// <param name="wvObject">The workview object.</param>
        /// <param name="lifeCycle">The life cycle.</param>
        /// <param name="removeAllUserAssignments">if set to <c>true</c> [remove all user assignments].</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// wvObject is null reference (Nothing in Visual Basic).
        /// or
        /// lifeCycle is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// A problem occurred while removing the workview object.
        /// </exception>
        /// <exception cref="T:System.Net.WebException">
        /// Unable to connect to the Unity Server.
        /// -or-
        /// An error occurred while communicating with the Unity Server.
        /// </exception>
        /// <exception cref="T:System.Data.SqlClient.SqlException">
        /// An error occured when executing a database command.
        /// -or-
        /// Failed to connect to the database server.
        /// </exception>
        /// <exception cref="T:System.Security.SecurityException">
        /// Access to database or Unity Server denied.
        /// </exception>
        public void RemoveFromLifeCycle(Meldanix.Unity.WorkView.Object wvObject, LifeCycle lifeCycle, bool removeAllUserAssignments)
        {
            if (wvObject == null)
                throw ArgumentExceptions.ObjectNull(nameof (wvObject));
            if (lifeCycle == null)
                throw ArgumentExceptions.ObjectNull(nameof (lifeCycle));
            // A life cycle whose content type is not WorkViewObject throws
            // InvalidOperationException before any request is sent.
            RemoveFromLifeCycleInternal(WFContentType.WorkViewObject, wvObject.ID, wvObject.Class.ID, lifeCycle, removeAllUserAssignments);
        }

        /// <summary>
        /// Removes the specified folder from the specified life cycle.
        /// </summary>
        /// <param name="folder">The folder to remove.</param>
        /// <param name="lifeCycle">The life cycle from which to remove the folder.</param>
        /// <param name="removeAllUserAssignments">if set to <c>true</c> [remove all user assignments].</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// folder is null reference (Nothing in Visual Basic).
        /// or
        /// lifeCycle is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// A problem occurred while removing the folder.
        /// </exception>
        /// <exception cref="T:System.Net.WebException">
        /// Unable to connect to the Unity Server.
        /// -or-
        /// An error occurred while communicating with the Unity Server.
        /// </exception>
        /// <exception cref="T:System.Data.SqlClient.SqlException">
        /// An error occured when executing a database command.
        /// -or-
        /// Failed to connect to the database server.
        /// </exception>
        /// <exception cref="T:System.Security.SecurityException">
        /// Access to database or Unity Server denied.
        /// </exception>
        public void RemoveFromLifeCycle(Folder folder, LifeCycle lifeCycle, bool removeAllUserAssignments)
        {
            if (folder == null)
                throw ArgumentExceptions.ObjectNull(nameof (folder));
            if (lifeCycle == null)
                throw ArgumentExceptions.ObjectNull(nameof (lifeCycle));
            // Folders send a class ID of 0 when they are removed from a life cycle.
            RemoveFromLifeCycleInternal(WFContentType.Folder, folder.ID, 0L, lifeCycle, removeAllUserAssignments);
        }

        /// <summary>Removes the document from the workflow.</summary>
        /// <param name="document">The document.</param>
        /// <param name="removeAllUserAssignments">if set to <c>true</c> [remove all user assignments].</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// document is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// A problem occurred while removing the document.
        /// </exception>
        /// <exception cref="T:System.Net.WebException">
        /// Unable to connect to the Unity Server.
        /// -or-
        /// An error occurred while communicating with the Unity Server.
        /// </exception>
        /// <exception cref="T:System.Data.SqlClient.SqlException">
        /// An error occured when executing a database command.
        /// -or-
        /// Failed to connect to the database server.
        /// </exception>
        /// <exception cref="T:System.Security.SecurityException">
        /// Access to database or Unity Server denied.
        /// </exception>
        public void RemoveFromWorkflow(Document document, bool removeAllUserAssignments)
        {
            if (document == null)
                throw ArgumentExceptions.ObjectNull(nameof (document));
            // Removing an item from the whole workflow needs no life cycle, so no local
            // content-type check is made.
            RemoveFromWorkflowInternal(WFContentType.Document, document.ID, 0L, removeAllUserAssignments);
        }

        /// <summary>Removes the WorkView object from the workflow.</summary>
        /// <param name="wvObject">The workview object.</param>
        /// <param name="removeAllUserAssignments">if set to <c>true</c> [remove all user assignments].</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// wvObject is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// A problem occurred while removing the workview object.
        /// </exception>
        /// <exception cref="T:System.Net.WebException">
        /// Unable to connect to the Unity Server.
        /// -or-
        /// An error occurred while communicating with the Unity Server.
        /// </exception>
        /// <exception cref="T:System.Data.SqlClient.SqlException">
        /// An error occured when executing a database command.
        /// -or-
        /// Failed to connect to the database server.
        /// </exception>
        /// <exception cref="T:System.Security.SecurityException">
        /// Access to database or Unity Server denied.
        /// </exception>
        public void RemoveFromWorkflow(Meldanix.Unity.WorkView.Object wvObject, bool removeAllUserAssignments)
        {
            if (wvObject == null)
                throw ArgumentExceptions.ObjectNull(nameof (wvObject));
            // The class ID is sent along with the object ID so the server can identify the
            // WorkView object.
            RemoveFromWorkflowInternal(WFContentType.WorkViewObject, wvObject.ID, wvObject.Class.ID, removeAllUserAssignments);
        }

        /// <summary>Removes the folder from the workflow.</summary>
        /// <param name="folder">The folder.</param>
        /// <param name="removeAllUserAssignments">if set to <c>true</c> [remove all user assignments].</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// folder is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// A problem occurred while removing the folder.
        /// </exception>
        /// <exception cref="T:System.Net.WebException">
        /// Unable to connect to the Unity Server.
        /// -or-
        /// An error occurred while communicating with the Unity Server.
        /// </exception>
        /// <exception cref="T:System.Data.SqlClient.SqlException">
        /// An error occured when executing a database command.
        /// -or-
        /// Failed to connect to the database server.
        /// </exception>
        /// <exception cref="T:System.Security.SecurityException">
        /// Access to database or Unity Server denied.
        /// </exception>
        public void RemoveFromWorkflow(Folder folder, bool removeAllUserAssignments)
        {
            if (folder == null)
                throw ArgumentExceptions.ObjectNull(nameof (folder));
            // The folder is removed from the workflow with a class ID of 0.
            RemoveFromWorkflowInternal(WFContentType.Folder, folder.ID, 0L, removeAllUserAssignments);
        }

        /// <exception cref="T:System.InvalidOperationException">
        /// life cycle is of the wrong content type.
        /// </exception>
        private void AddToLifeCycleInternal(
            WFContentType contentType,
            long contentID,
            long classID,
            LifeCycle lifeCycle,
            Queue queue)
        {
            // This check guarantees the server only receives pairings where the item kind matches
            // the life cycle kind; the message lists the expected type first.
            if (contentType != lifeCycle.InternalContentType)
                throw new System.InvalidOperationException(string.Format("Invalid content type: expected {0}, but is {1}", lifeCycle.InternalContentType, contentType));
            // The server call named for documents is used for every content type, and the content
            // type argument tells them apart.
            Application.CoreContext.WorkflowServiceAccess.AddDocumentToLifeCycle(contentType, contentID, classID, lifeCycle, queue);
        }

        private void AddToWorkflowInternal(WFContentType contentType, long contentID, long classID)
        {
            // The server decides which life cycles apply based on the item's type.
            Application.CoreContext.WorkflowServiceAccess.AddDocumentToLifeCycles(contentType, contentID, classID);
        }

        private LifeCycleList GetLifeCyclesInternal(WFContentType contentType, long itemTypeID)
        {
            // The key contains both the type ID and the content type, so different kinds of item
            // never share a cached entry.
            string key = string.Format(KEY_ID_DOCUMENTTYPE_LIFECYCLES, itemTypeID, (int) contentType);
            // Only successful results are stored; if the server call throws, nothing is cached and
            // the next call tries again. The check and the store are not atomic.
            if (!Application.PrivateSessionCache.ContainsKey(key))
                Application.PrivateSessionCache[key] = Application.CoreContext.WorkflowServiceAccess.GetLifeCyclesForDocumentType(contentType, itemTypeID);
            // Callers receive the cached instance, so changes made to the returned list are seen
            // by later calls in the same session.
            return (LifeCycleList) Application.PrivateSessionCache[key];
        }

        /// <summary>
        /// This lookup is not cached, unlike the life cycle lookup.
        /// </summary>
        private QueueList GetQueuesInternal(WFContentType contentType, long contentID, long classID)
        {
            return Application.CoreContext.WorkflowServiceAccess.GetQueuesForDocument(contentType, contentID, classID);
        }

        /// <exception cref="T:System.InvalidOperationException">
        /// life cycle is of the wrong content type.
        /// </exception>
        private void RemoveFromLifeCycleInternal(
            WFContentType contentType,
            long contentID,
            long classID,
            LifeCycle lifeCycle,
            bool removeAllUserAssignments)
        {
            // This is the same kind of check as on add, but with a different message that reports
            // the life cycle's type first.
            if (contentType != lifeCycle.InternalContentType)
                throw new System.InvalidOperationException(string.Format("Mismatched content type: life cycle content type is {0}, but work item is {1}", lifeCycle.InternalContentType, contentType));
            // The user-assignment flag is forwarded unchanged.
            Application.CoreContext.WorkflowServiceAccess.RemoveWorkItemFromLifeCycle(contentType, contentID, classID, lifeCycle, removeAllUserAssignments);
        }

        private void RemoveFromWorkflowInternal(
            WFContentType contentType,
            long contentID,
            long classID,
            bool removeAllUserAssignments)
        {
            // No life cycle is checked locally; the server resolves every life cycle that contains
            // the item.
            Application.CoreContext.WorkflowServiceAccess.RemoveWorkItemFromWorkflow(contentType, contentID, classID, removeAllUserAssignments);
        }
    }
}

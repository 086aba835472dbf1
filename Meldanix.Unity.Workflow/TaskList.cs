using System;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// Represents a Meldanix TaskList object.
    /// </summary>
    public sealed class TaskList : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>Gets or sets the unique identifier of the task list.</summary>
        /// <value>The unique identifier of the task list.</value>
        public long ID { get; internal set; }

        /// <summary>Gets or sets the name of the task list.</summary>
        /// <value>The name of the task list.</value>
        public string Name { get; internal set; }

        /// <summary>
        /// The constructor is internal, so ID and Name are set by library code once the task list
        /// has been loaded.
        /// </summary>
        internal TaskList(Application app)
            : base(app)
        {
        }

        /// <summary>
        /// Executes the tasklist on the specified document using the specified queue.
        /// </summary>
        /// <param name="queue">The queue.</param>
        /// <param name="document">The document.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// queue is null reference (Nothing in Visual Basic)
        /// or
        /// document is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// An error occurred while executing the task list.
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
        public void Execute(Queue queue, Document document)
        {
            // Both arguments are checked here, before any request to the server, so a null
            // argument fails fast without any network traffic.
            if (queue == null)
                throw ArgumentExceptions.ObjectNull(nameof (queue));
            if (document == null)
                throw ArgumentExceptions.ObjectNull(nameof (document));
            // Documents carry no class, so 0 is passed as the class ID; only WorkView objects send
            // a real class ID.
            ExecuteInternal(queue, WFContentType.Document, document.ID, 0L);
        }

        /// <summary>
        /// Executes the tasklist on the specified workview object using the specified queue.
        /// </summary>
        /// <param name="queue">The queue.</param>
        /// <param name="wvObject">The workview object.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// queue is null reference (Nothing in Visual Basic)
        /// or
        /// wvObject is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// An error occurred while executing the task list.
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
        public void Execute(Queue queue, Meldanix.Unity.WorkView.Object wvObject)
        {
            if (queue == null)
                throw ArgumentExceptions.ObjectNull(nameof (queue));
            if (wvObject == null)
                throw ArgumentExceptions.ObjectNull(nameof (wvObject));
            // A WorkView object is identified by its own ID together with its class ID, so the
            // object's Class must be available here.
            ExecuteInternal(queue, WFContentType.WorkViewObject, wvObject.ID, wvObject.Class.ID);
        }

        /// <summary>
        /// Executes the tasklist on the specified folder using the specified queue.
        /// </summary>
        /// <param name="queue">The queue.</param>
        /// <param name="folder">The folder.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// queue is null reference (Nothing in Visual Basic)
        /// or
        /// folder is null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// An error occurred while executing the task list.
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
        public void Execute(Queue queue, Folder folder)
        {
            if (queue == null)
                throw ArgumentExceptions.ObjectNull(nameof (queue));
            if (folder == null)
                throw ArgumentExceptions.ObjectNull(nameof (folder));
            // Folders, like documents, pass a class ID of 0.
            ExecuteInternal(queue, WFContentType.Folder, folder.ID, 0L);
        }

        /// <summary>
        /// This is the single place that sends a task list request; the queue ID and this task
        /// list's ID are combined with the content identity.
        /// </summary>
        private void ExecuteInternal(
            Queue queue,
            WFContentType contentType,
            long contentID,
            long classID)
        {
            // The server performs the work; any failures arrive as the exceptions documented on
            // the public Execute overloads.
            Application.CoreContext.TaskListServiceAccess.Execute(queue.ID, ID, contentID, contentType, classID);
        }
    }
}

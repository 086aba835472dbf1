using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the ExecuteActionButtonScript event.
    /// </summary>
    public sealed class WorkViewExecuteActionButtonScriptEventArgs : WorkViewEventArgs
    {
        /// <summary>
        /// Gets the object on which the action button script should be executed.
        /// </summary>
        public Object Object { get; }

        /// <summary>
        /// ContentType keeps its default until SetDisplayData is called.
        /// </summary>
        internal DisplayContentType ContentType { get; private set; }

        /// <summary>
        /// Content starts as an empty string rather than null, so readers need no null check until
        /// SetDisplayData stores a null.
        /// </summary>
        internal string Content { get; private set; } = string.Empty;

        /// <summary>
        /// The UI actions are kept in the order they were added, and duplicates are allowed.
        /// </summary>
        internal UIActionList UIActions { get; } = new UIActionList();

        /// <summary>
        /// The Object parameter here is the WorkView object, because this file is inside the
        /// WorkView namespace.
        /// </summary>
        internal WorkViewExecuteActionButtonScriptEventArgs(Application application,
            Object wvObject,
            PropertyBag sessionPropertyBag) :
            base(application, sessionPropertyBag)
        {
            // The object is stored without a null check.
            Object = wvObject;
        }

        /// <summary>
        /// Closes the object in WorkView.
        /// </summary>
        /// <param name="classID">The ID of the object's Class.</param>
        /// <param name="objectID">The ID of the object to close.</param>
        public void AddUIActionCloseObject(long classID, long objectID)
        {
            // This only queues the action; nothing is closed at this point, and the IDs are not
            // validated.
            UIActions.Add(new UIActionCloseObject(classID, objectID));
        }

        /// <summary>
        /// Opens a document in the Document Viewer.
        /// </summary>
        /// <param name="documentID">The ID of a document to display in the Document Viewer.</param>
        public void AddUIActionDisplayDocument(long documentID)
        {
            // The document ID is queued without validation.
            UIActions.Add(new UIActionDisplayDocument(documentID));
        }

        /// <summary>
        /// Displays the string in a message box in WorkView.
        /// </summary>
        /// <param name="message">The message to display.</param>
        public void AddUIActionMessageBox(string message)
        {
            // A null or empty message is queued as given.
            UIActions.Add(new UIActionMessageBox(message));
        }

        /// <summary>
        /// Opens an object in WorkView. The object can be a document or custom object.
        /// </summary>
        /// <param name="classID">The ID of the object's Class.</param>
        /// <param name="objectID">The ID of the object to open.</param>
        public void AddUIActionOpenObject(long classID, long objectID)
        {
            // The action is only queued here; the IDs are not validated.
            UIActions.Add(new UIActionOpenObject(classID, objectID));
        }

        /// <summary>
        /// Sets the content to display in the Document Preview area of the WorkView object.
        /// </summary>
        /// <remarks>
        /// This method will not display the content. You must add a script result (UIAction) in order to display the content.
        /// </remarks>
        /// <param name="content">The content to display in the Document Preview area of the WorkView object.</param>
        /// <param name="contentType">The content type of the content to display in the Document Preview area of the WorkView object.</param>
        public void SetDisplayData(string content, DisplayContentType contentType)
        {
            // Each call overwrites the content and type set by the previous call, so only the last
            // call counts.
            Content = content;
            ContentType = contentType;
        }
    }
}

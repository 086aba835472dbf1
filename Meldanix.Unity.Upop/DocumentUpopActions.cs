#region Using Directives

using Meldanix.Canvas.Automation;
#endregion

namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Contains UPOP action generators for a Unity document.
    /// </summary>
    public class DocumentUpopActions
    {
        #region Internal Fields

        private readonly Document _document;

        #endregion

        #region Internal Constructor

        internal DocumentUpopActions(Document document)
        {
            _document = document;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates and returns a
        /// <see cref="OpenDocumentInWorkflowGenerator"/>
        /// based upon the current object.
        /// </summary>
        public OpenDocumentInWorkflowGenerator OpenDocumentInWorkflowGenerator(Meldanix.Unity.Workflow.Queue queue)
        {
            // The lifecycle and queue IDs both come from the queue, so it must be non-null and
            // have a LifeCycle.
            if (queue == null)
            {
                throw ArgumentExceptions.ObjectNull("queue");
            }

            // The IDs are not checked here. The generator's own Validate runs when a file or link
            // is created.
            return new OpenDocumentInWorkflowGenerator
            {
                DocumentID = _document.ID,
                LifecycleID = queue.LifeCycle.ID,
                QueueID = queue.ID
            };
        }

        /// <summary>
        /// Creates and returns a
        /// <see cref="ShowDocumentGenerator"/>
        /// based upon the current object.
        /// </summary>
        public ShowDocumentGenerator ShowDocumentGenerator()
        {
            return new ShowDocumentGenerator
            {
                DocumentID = _document.ID
            };
        }

        #endregion
    }
}

using System;

using Meldanix.Unity.WorkView;

namespace Meldanix.Unity
{
    /// <summary>
    /// The event arguments provided for the <see cref="Application.DocumentCrossReferenceStarting"/>
    /// event.  This event is called when a cross reference is added to a document.
    /// </summary>
    public class DocumentCrossReferenceEventArgs : DocumentEventArgs, IStatusMessageEventArgs
    {
        /// <summary>
        /// The default is Continue, as in the add/modify keywords event.
        /// </summary>
        private DocumentCrossReferenceScriptResult _scriptResult = DocumentCrossReferenceScriptResult.Continue;

        /// <summary>
        /// Gets or sets the result of a script.
        /// </summary>
        /// <value>The result indicating what Unity should do, once the
        /// script that is being executed is complete.
        /// </value>
        public DocumentCrossReferenceScriptResult ScriptResult
        {
            get
            {
                return _scriptResult;
            }
            set
            {
                // Null is refused, so ScriptResult is never null.
                if (value == null)
                    throw ArgumentExceptions.ObjectNull("value");
                _scriptResult = value;
            }
        }

        /// <summary>
        /// The <see cref="StatusMessage"/> passed to the event can be set
        /// by the client event in order to return a specific message type.
        /// </summary>
        public StatusMessage StatusMessage { get; internal set; }

        internal DocumentCrossReferenceEventArgs(Document doc) : base(doc)
        {
            this.StatusMessage = new StatusMessage();
        }
    }

    /// <summary>
    /// The <see cref="DocumentCrossReferenceScriptResult"/> is a handle indicating the
    /// continuation or termination of a Workflow in response to a script.
    /// </summary>
    public class DocumentCrossReferenceScriptResult
    {
        /// <summary>
        /// A result indicating that Unity should continue.
        /// </summary>
        /// <value>The result indicating that Unity should continue once the script is
        /// complete.</value>
        public static DocumentCrossReferenceScriptResult Continue { get { return new DocumentCrossReferenceScriptResult(InternalExecutionStatus.Continue); } }

        /// <summary>
        /// A result indicating that Unity should cancel.
        /// </summary>
        /// <value>The result indicating that Unity should cancel once the script is
        /// complete.</value>
        public static DocumentCrossReferenceScriptResult Cancel { get { return new DocumentCrossReferenceScriptResult(InternalExecutionStatus.Cancel); } }

        private readonly InternalExecutionStatus _status;
        /// <summary>
        /// The script execution status for the <see cref="Application.DocumentCrossReferenceStarting"/>
        /// event.
        /// </summary>
        /// <value>
        /// The execution status/result to be returned to Unity.
        /// </value>
        internal long ExecutionStatus
        {
            get
            {
                return (long)_status;
            }
        }

        private DocumentCrossReferenceScriptResult(InternalExecutionStatus internalStatus)
        {
            _status = internalStatus;
        }
    }

    /// <summary>
    /// Class that represents the UnindexedCrossReference event arguments passed for the <see cref="Meldanix.Unity.Application.DocumentUnindexedCrossReferenceStarting"/> event handler.
    /// </summary>
    /// <remarks>
    /// <seealso cref="Meldanix.Unity.Application.DocumentUnindexedCrossReferenceStarting"/>
    /// </remarks>
    public class DocumentUnindexedCrossReferenceEventArgs : System.EventArgs, IStatusMessageEventArgs
    {
        /// <summary>
        /// Gets the <see cref="Meldanix.Unity.UnindexedDocument"/> object that represents a cross referenced unindexed document with this unindexed document.
        /// </summary>
        /// <value>
        /// A <see cref="Meldanix.Unity.UnindexedDocument"/> object being crossreferenced to another unindexed document.
        /// </value>
        public UnindexedDocument UnindexedDocument { get; }

        /// <summary>
        /// Shares the result type with indexed cross-references, and so the same ExecutionStatus
        /// values.
        /// </summary>
        private DocumentCrossReferenceScriptResult _scriptResult = DocumentCrossReferenceScriptResult.Continue;

        /// <summary>
        /// Gets or sets the <see cref="Meldanix.Unity.DocumentCrossReferenceScriptResult"/> script execution status.
        /// </summary>
        /// <value>The execution status to be returned to Unity.</value>
        public DocumentCrossReferenceScriptResult ScriptResult
        {
            get
            {
                return _scriptResult;
            }
            set
            {
                // Same null rule as DocumentCrossReferenceEventArgs.ScriptResult.
                if (value == null)
                    throw ArgumentExceptions.ObjectNull("value");
                _scriptResult = value;
            }
        }

        /// <summary>
        /// The <see cref="StatusMessage"/> passed to the event can be set
        /// by the client event in order to return a specific message type.
        /// </summary>
        public StatusMessage StatusMessage { get; internal set; }

        /// <summary>
        /// Derives straight from EventArgs because it carries an UnindexedDocument, not a Document.
        /// </summary>
        internal DocumentUnindexedCrossReferenceEventArgs(UnindexedDocument doc)
        {
            this.UnindexedDocument = doc;
            this.StatusMessage = new StatusMessage();
        }
    }
}

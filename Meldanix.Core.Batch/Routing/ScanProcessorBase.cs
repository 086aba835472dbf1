using Meldanix.Common;
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Specifies an interface which all batch processors must adhere to.
    /// </summary>
    public abstract class ScanProcessorBase
    {
        public abstract void ExecuteProcess(Session session, BatchDocumentSet documentSet);

        public abstract void ValidateCurrentSettings();

        public ScanProcessorBase(IProcessorSettings settings)
        {
            this.Settings = settings;
        }

        /// <summary>
        /// Settings needed by some common processors like addDocsToWorkflow. Any that need processor
        /// specific settings will probably inherit this interface and the one using them can cast
        /// this interface back to the sub class.
        /// </summary>
        public IProcessorSettings Settings { get; private set; }

        /// <summary>
        /// Occurs before the start of the processing of the specified documents.
        /// </summary>
        /// <param name="session">The session to use to perform this operation.</param>
        /// <param name="documentSet">The documents being processed.</param>
        public virtual void OnProcessStarted(Session session, BatchDocumentSet documentSet)
        {
        }

        /// <summary>
        /// Occurs after the completion of processing of the specified documents.
        /// </summary>
        /// <param name="session">Session to use to perform the operations.</param>
        /// <param name="documentSet">The documents that were processed.</param>
        public virtual void OnProcessCompleted(Session session, BatchDocumentSet documentSet)
        {
        }

        /// <summary>
        /// Configures and validates the setup of the processor
        /// </summary>
        /// <param name="settings">The processor settings to use to configure the processor.</param>
        public virtual void Configure(IProcessorSettings settings)
        {
        }

        /// <summary>
        /// Revisable document types get a new revision; all other types have their rendition
        /// overwritten.
        /// </summary>
        internal static DocumentEditor.Action ChooseDocumentEditorAction(Document document)
        {
            if (document.DocumentType.IsRevisable)
            {
                return DocumentEditor.Action.NewRevision;
            }
            return DocumentEditor.Action.OverwriteRendition;
        }
    }
}

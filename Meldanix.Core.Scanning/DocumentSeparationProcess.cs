using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Object that handles all the business logic for the Document Separation Batch Process
    /// </summary>
    public class DocumentSeparationProcess: ManualProcessBase
    {
        /// <summary>
        /// Gets or sets queue processing for services.
        /// </summary>
        /// <returns>
        /// Whether the object is being processed by one of the background delegate queue processes and will be 
        /// unavailable to the client until the generation task has finished.
        /// </returns>
        public bool QueueProcessing { get; set; }
        
        /// <summary>
        /// Constructs a DocumentSeparationProcess
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="batch">Batch for process</param>
        /// <param name="statusStepID">Status step performing Document Separation</param>
        /// <param name="allDocuments">Should all Documents be separated, or only selected ones?</param>
        public DocumentSeparationProcess(Session session, BatchScan batch, long statusStepID, bool allDocuments)
            : base(session, batch, statusStepID)
        {
            // Runs after the base constructor, which has already filled CoreDocuments. When
            // allDocuments is false that list stays as the base built it.
            GetDocumentsForDocumentSeparation(allDocuments);
        }

        /// <summary>
        /// Stops the Document Separation process
        /// </summary>
        public void StopDocumentSeparation()
        {
            
        }

        /// <summary>
        /// Gets the Documents in the process
        /// </summary>
        /// <returns></returns>
        public override DocumentList GetProcessDocuments()
        {
            return CoreDocuments;
        }

        /// <summary>
        /// Determines if this document separation process is valid.
        /// When queue processing is false it is a manual scenario and always valid.
        /// If it is queue processing and not a custom process,
        /// it runs as pre-8.1 always.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public override bool IsValidStatus(BatchDocumentAction action)
        {
            // Outside queue processing the process is driven by a user, so any action is accepted.
            if (!QueueProcessing) { return true; }

            if (IsCustomProcess)
            {
                // A custom process accepts only the action of its own status step. A missing set
                // or step yields null, which never equals an action.
                if (BatchDocumentSet?.StatusStep?.Action != action)
                    return false;
                else
                    return true;
            }

            // Legacy queue processing is valid only while the batch sits in the separation status.
            return this.Batch != null && this.Batch.Status == BatchStatus.DocSeparationStep;
        }

        /// <summary>
        /// Will close the batch properly based on the information stored in the "nextStatus" field.
        /// If there is no document set, the separation completed flag is set to the transition value.
        /// </summary>
        /// <returns></returns>
        public override BatchStatus CloseAndTransition(bool transition)
        {
            // With no document set the base closes the batch directly, so the flag must be set
            // before that close and save.
            if (BatchDocumentSet == null)
                this.Batch.DocumentSeparationCompleted = transition;

            return base.CloseAndTransition(transition);
        }

        private void GetDocumentsForDocumentSeparation(bool allDocuments)
        {
            if (allDocuments)
            {
                // Replaces the list from the base constructor with every document in the batch, so
                // even a custom step's set is ignored here.
                CoreDocuments = new DocumentList();

                // DocumentResults is disposable; the using block releases it once the documents
                // are copied.
                using (DocumentResults documentResults = this.Batch.Documents)
                {
                    foreach (var document in documentResults)
                    {
                        CoreDocuments.Add(document);
                    }
                }
            }
        }
    }
}

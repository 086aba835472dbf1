
namespace Meldanix.Core.Forms
{
    /// <summary>
    /// Represents an identifier for a workflow object
    /// </summary>
    public class WorkItemDataSourceIdentifier : Meldanix.Common.Forms.DataSourceIdentifier
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="setContentType">content type of the work item</param>
        /// <param name="setID">DocID for documents, QueueID for work queues</param>
        /// <param name="setClassID">class ID of the workflow object</param>
        public WorkItemDataSourceIdentifier(Meldanix.Workflow.WorkItemType setContentType, long setID, long setClassID,
                bool setIsCoreDocument, bool setUniqueWorkItemIDRequiresClassID)
        {
            // A zero ID is rejected; the class ID may be zero.
            Meldanix.Common.Guard.VerifyArgumentNotZero(setID, "setID");
            // The ID is a document ID for documents and a queue ID for work queues, as set by
            // ContentType.
            this.ID = setID;
            this.ClassID = setClassID;
            this.ContentType = setContentType;
            this.IsCoreDocument = setIsCoreDocument;
            // When false, the ID alone identifies the work item, as for contextual forms.
            this.UniqueWorkItemIDRequiresClassID = setUniqueWorkItemIDRequiresClassID;
        }

        /// <summary>
        /// The content type of the work item, doc or queue.
        /// </summary>
        public Meldanix.Workflow.WorkItemType ContentType { get; }

        /// <summary>
        /// DocID for documents, QueueID for work queues.
        /// </summary>
        public override long ID { get; }

        /// <summary>
        /// The class ID of the workflow object.
        /// </summary>
        public long ClassID { get; }

        /// <summary>
        /// Is this work item content a true document stored in the system?  Or is it unstored and fed into the workflow through an external system?
        /// </summary>
        public bool IsCoreDocument { get; }

        /// <summary>
        /// When generating WorkItem objects in a WorkflowObjectDataAdapter/UnityFormCollection, should we set
        /// ClassID and ContentType to required fields for uniqueness a la normal UnityWorkflow forms, or should
        /// we just put the ID in for uniqueness a la contextual forms?
        /// </summary>
        public bool UniqueWorkItemIDRequiresClassID { get; }
    }
}

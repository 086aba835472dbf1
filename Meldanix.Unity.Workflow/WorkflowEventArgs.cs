using Meldanix.Unity.EnterpriseIntegrationServer;

namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// The data a workflow script gets: the item in the queue, the queue, the property bags and
    /// the result the script hands back.
    /// </summary>
    public sealed class WorkflowEventArgs : BaseContextualEventArgs
    {
        /// <summary>
        /// The number of documents of the batch still to be processed after this one.
        /// </summary>
        public long BatchDocumentsRemaining { get; }

        /// <summary>
        /// The EIS message item in the queue, when the item is one.
        /// </summary>
        public EISMessageItem EISMessageItem { get; }

        /// <summary>
        /// The property bag that lasts as long as the workflow item.
        /// </summary>
        public PropertyBag PersistentPropertyBag { get; }

        /// <summary>
        /// The property bag scoped to the workflow package.
        /// </summary>
        public PropertyBag PropertyBag { get; }

        public Queue Queue { get; }

        /// <summary>
        /// The result of the script, read back by workflow after the script ran.
        /// </summary>
        public bool ScriptResult { get; set; }

        /// <summary>
        /// The property bag of the session.
        /// </summary>
        public PropertyBag SessionPropertyBag { get; }

        internal WorkflowEventArgs(Document document, Queue queue, PropertyBag sessionPropertyBag, PropertyBag scopedPropertyBag,
            PropertyBag persistentPropertyBag, long batchDocumentsRemaining, bool scriptResult)
            : base(document)
        {
            Queue = queue;
            SessionPropertyBag = sessionPropertyBag;
            PropertyBag = scopedPropertyBag;
            PersistentPropertyBag = persistentPropertyBag;
            BatchDocumentsRemaining = batchDocumentsRemaining;
            ScriptResult = scriptResult;
        }

        internal WorkflowEventArgs(Folder folder, Queue queue, PropertyBag sessionPropertyBag, PropertyBag scopedPropertyBag,
            PropertyBag persistentPropertyBag, long batchDocumentsRemaining, bool scriptResult)
            : base(folder)
        {
            Queue = queue;
            SessionPropertyBag = sessionPropertyBag;
            PropertyBag = scopedPropertyBag;
            PersistentPropertyBag = persistentPropertyBag;
            BatchDocumentsRemaining = batchDocumentsRemaining;
            ScriptResult = scriptResult;
        }

        internal WorkflowEventArgs(WorkView.Object wvObject, Queue queue, PropertyBag sessionPropertyBag, PropertyBag scopedPropertyBag,
            PropertyBag persistentPropertyBag, long batchDocumentsRemaining, bool scriptResult)
            : base(wvObject)
        {
            Queue = queue;
            SessionPropertyBag = sessionPropertyBag;
            PropertyBag = scopedPropertyBag;
            PersistentPropertyBag = persistentPropertyBag;
            BatchDocumentsRemaining = batchDocumentsRemaining;
            ScriptResult = scriptResult;
        }

        internal WorkflowEventArgs(EISMessageItem eisMessageItem, Queue queue, PropertyBag sessionPropertyBag, PropertyBag scopedPropertyBag,
            PropertyBag persistentPropertyBag, long batchDocumentsRemaining, bool scriptResult)
        {
            EISMessageItem = eisMessageItem;
            Queue = queue;
            SessionPropertyBag = sessionPropertyBag;
            PropertyBag = scopedPropertyBag;
            PersistentPropertyBag = persistentPropertyBag;
            BatchDocumentsRemaining = batchDocumentsRemaining;
            ScriptResult = scriptResult;
        }
    }
}

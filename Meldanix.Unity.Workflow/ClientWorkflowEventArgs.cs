namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// The data a client workflow script gets: the item in the queue, the queue, the property bags and
    /// the result the script hands back.
    /// </summary>
    public sealed class ClientWorkflowEventArgs : BaseContextualEventArgs
    {
        /// <summary>
        /// The number of documents of the batch still to be processed after this one.
        /// </summary>
        public long BatchDocumentsRemaining { get; }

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
        /// The client interface the script runs in.
        /// </summary>
        public System.Guid UserInterfaceId { get; internal set; }

        /// <summary>
        /// The property bag of the session.
        /// </summary>
        public PropertyBag SessionPropertyBag { get; }

        internal ClientWorkflowEventArgs(Document document, Queue queue, PropertyBag sessionPropertyBag, PropertyBag scopedPropertyBag,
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

        internal ClientWorkflowEventArgs(Folder folder, Queue queue, PropertyBag sessionPropertyBag, PropertyBag scopedPropertyBag,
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

        internal ClientWorkflowEventArgs(WorkView.Object wvObject, Queue queue, PropertyBag sessionPropertyBag, PropertyBag scopedPropertyBag,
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
    }
}

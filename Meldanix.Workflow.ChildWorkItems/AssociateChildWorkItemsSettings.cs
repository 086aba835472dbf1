namespace Meldanix.Workflow.ChildWorkItems
{
    /// <summary>
    /// Where the parent and its new child work items stand when the children are associated, and
    /// what the association does. An ID of 0 means none.
    /// </summary>
    public class AssociateChildWorkItemsSettings
    {
        /// <summary>The action that creates the children.</summary>
        public long CreateActionID { get; set; }

        public long ParentLifeCycleID { get; set; }

        public long ParentQueueID { get; set; }

        /// <summary>The queue the parent is moved to once its children are complete.</summary>
        public long ParentCompletionQueueID { get; set; }

        public long ChildLifeCycleID { get; set; }

        public long ChildQueueID { get; set; }

        public bool DeleteExistingChildWorkItems { get; set; }

        public bool CopyPersistPropBagToChildWorkItems { get; set; }
    }
}

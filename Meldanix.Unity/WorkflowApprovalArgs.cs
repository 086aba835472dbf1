using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// Contains data for Workflow Approval
    /// </summary>
    public sealed class WorkflowApprovalArgs : BaseContextualEventArgs
    {
        /// <summary>
        /// Property bag associated with a workflow package.
        /// </summary>
        public Workflow.PropertyBag PropertyBag 
        {
            // Get-only, so it is set once in a constructor and cannot be replaced by the handler.
            get;
        }
        /// <summary>
        /// Property bag associated with the current session.
        /// </summary>
        public Workflow.PropertyBag SessionPropertyBag 
        {
            // Session-wide bag, kept separate from the package-scoped PropertyBag.
            get;
        }

        /// <summary>
        /// One overload per context the base event args accept: document, folder or WorkView
        /// object.
        /// </summary>
        internal WorkflowApprovalArgs(Document document, Workflow.PropertyBag sessionPropertyBag, Workflow.PropertyBag scopedPropertyBag)
            : base(document)
        {
            SessionPropertyBag = sessionPropertyBag;
            // scopedPropertyBag becomes PropertyBag. Callers must pass session and scoped bags in
            // that order.
            PropertyBag = scopedPropertyBag;
        }

        internal WorkflowApprovalArgs(Folder folder, Workflow.PropertyBag sessionPropertyBag, Workflow.PropertyBag scopedPropertyBag)
            : base(folder)
        {
            SessionPropertyBag = sessionPropertyBag;
            PropertyBag = scopedPropertyBag;
        }

        internal WorkflowApprovalArgs(WorkView.Object wvObject, Workflow.PropertyBag sessionPropertyBag, Workflow.PropertyBag scopedPropertyBag)
            : base(wvObject)
        {
            SessionPropertyBag = sessionPropertyBag;
            PropertyBag = scopedPropertyBag;
        }
    }

    /// <summary>
    /// Contains data for Workflow Approval Condition
    /// </summary>
    public sealed class WorkflowApprovalConditionArgs : BaseContextualEventArgs
    {
        /// <summary>
        /// Property bag associated with a workflow package.
        /// </summary>
        public Workflow.PropertyBag PropertyBag 
        {
            get;
        }
        /// <summary>
        /// For workflow type events this is the queue that the item is currently in, for non-workflow types this is null.
        /// </summary>
        public Workflow.Queue Queue 
        {
            // Null unless the event comes from a workflow queue.
            get;
        }
        /// <summary>
        /// Property bag associated with the current session.
        /// </summary>
        public Workflow.PropertyBag SessionPropertyBag
        {
            get;
        }

        /// <summary>
        /// Same three contexts as WorkflowApprovalArgs, with the current queue added.
        /// </summary>
        internal WorkflowApprovalConditionArgs(Document document, Workflow.Queue queue, Workflow.PropertyBag sessionPropertyBag, Workflow.PropertyBag scopedPropertyBag)
            : base(document)
        {
            Queue = queue;
            SessionPropertyBag = sessionPropertyBag;
            // The scoped bag is passed last but exposed as PropertyBag.
            PropertyBag = scopedPropertyBag;
        }

        internal WorkflowApprovalConditionArgs(Folder folder, Workflow.Queue queue, Workflow.PropertyBag sessionPropertyBag, Workflow.PropertyBag scopedPropertyBag)
            : base(folder)
        {
            Queue = queue;
            SessionPropertyBag = sessionPropertyBag;
            PropertyBag = scopedPropertyBag;
        }

        internal WorkflowApprovalConditionArgs(WorkView.Object wvObject, Workflow.Queue queue, Workflow.PropertyBag sessionPropertyBag, Workflow.PropertyBag scopedPropertyBag)
            : base(wvObject)
        {
            Queue = queue;
            SessionPropertyBag = sessionPropertyBag;
            PropertyBag = scopedPropertyBag;
        }
    }
}

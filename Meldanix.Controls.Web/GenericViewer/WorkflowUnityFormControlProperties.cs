using System;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Properties that define the workflow view of the UnityFormViewer web component
    /// </summary>
    public class WorkflowUnityFormControlProperties : UnityFormViewerProperties
    {
        /// <summary>
        /// Gets a value indicating whether the client application allows for See-Decision 2.0
        /// Discard-Continue functionality (Complete Current)
        /// </summary>
        public Boolean AllowDiscardContinue { get; protected set; }
        /// <summary>
        /// Gets a value indicating whether the client application allows for See-Decision 2.0
        /// Discard-Cancel functionality (Complete All)
        /// </summary>
        public Boolean AllowDiscardCancel { get; protected set; }
        /// <summary>
        /// Gets the ID of the workflow queue
        /// </summary>
        public Int64 QueueID { get; protected set; }
        /// <summary>
        /// Gets the workflow UI key
        /// </summary>
        public String UserInterfaceKey { get; protected set; }
        /// <summary>
        /// Gets the workflow completed callback
        /// </summary>
        public String CompletedCallback { get; protected set; }
        /// <summary>
        /// Gets a value indicating whether this client has the workflow lock
        /// </summary>
        public Boolean LockAcquired { get; protected set; }

        /// <summary>
        /// The constructor is protected so instances come from BuildSuspendedTaskCreateProperties.
        /// Its object initializer can set the protected setters of the base class.
        /// </summary>
        protected WorkflowUnityFormControlProperties() { }

        /// <summary>
        /// Gets the query string for requesting a form to allow editing within a workflow.
        /// </summary>
        /// <returns></returns>
        public override String WriteQueryString(System.Web.HttpContext context)
        {
            // This override ignores Create, FormNum and DocumentHandle. The workflow request
            // relies only on the UI key and the token, and the UI key is not URL-encoded, so it
            // must already be safe for a query string.
            return String.Format("action=GetDisplayFormForInput&wfUserInterfaceKey={0}&OBToken={1}",
                this.UserInterfaceKey,
                this.OBTokenUrlEncoded);
        }

        /// <summary>
        /// Builds workflow properties for a non-keyword suspended task form.
        /// </summary>
        /// <returns></returns>
        public static WorkflowUnityFormControlProperties BuildSuspendedTaskCreateProperties(
            Int64 documentHandle,
            Int64 formNum,
            Boolean allowDiscardContinue,
            Boolean allowDiscardAndCancel,
            Boolean lockAcquired,
            String workflowLockGuid,
            Int64 queueID,
            String virtualRoot,
            String userInterfaceKey,
            String completeCallback)
        {
            // DocGuid carries the workflow lock guid here. The control passes it to both the
            // unload script and the service-provider initializer.
            return new WorkflowUnityFormControlProperties
                {
                    DocumentHandle = documentHandle,
                    FormNum = formNum,
                    Create = true,
                    AllowDiscardContinue = allowDiscardContinue,
                    AllowDiscardCancel = allowDiscardAndCancel,
                    LockAcquired = lockAcquired,
                    DocGuid = workflowLockGuid,
                    QueueID = queueID,
                    VirtualRoot = virtualRoot,
                    UserInterfaceKey = userInterfaceKey,
                    CompletedCallback = completeCallback,
                };
        }

    }
}

using System;
using Meldanix.Unity.Services;

namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// Provides the details of a lifecycle.
    /// </summary>
    public sealed class LifeCycle: UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// Both fields are set on first access and then kept for the life of this object.
        /// </summary>
        private Icon _icon;
        private QueueList _queues;

        /// <summary>
        /// Gets the unique identifier of the lifecycle.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// The name of the lifecycle.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// The flags for the content types supported by the lifecycle.
        /// </summary>
        public WorkflowContentTypeFlags ContentType { get { return Utilities.ToWorkflowContentTypeFlags(InternalContentType); } }

        /// <summary>
        /// Combined with IconID to build the Icon on demand.
        /// </summary>
        internal long BitmapID { get; set; }

        internal long IconID { get; set; }

        /// <summary>
        /// Gets the icon associated with the lifecycle.
        /// </summary>
        public Icon Icon { get { return _icon ?? (_icon = new Icon(Application, IconID, BitmapID)); } }

        internal WFContentType InternalContentType { get; set; }

        internal bool IsUnityLifeCycle { get; set; }

        /// <summary>
        /// Gets the list of queues contained by this workflow.
        /// </summary>
        public QueueList Queues { get { return _queues ?? (_queues = Application.CoreContext.LifeCycleServiceAccess.GetQueues(ID)); } }

        /// <summary>
        /// Gets the LifeCycle type of this LifeCycle.
        /// </summary>
        public LifeCycleTypes Type { get { return IsUnityLifeCycle ? LifeCycleTypes.Unity : LifeCycleTypes.Basic; } }

        internal LifeCycle(Application app) : base(app) { }
    }
}

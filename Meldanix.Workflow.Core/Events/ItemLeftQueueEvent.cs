using Meldanix.Common.Core.Workflow;
using Meldanix.Core;
using Meldanix.ServiceModel;
using Meldanix.Types;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Core.Events
{
    /// <summary>
    /// Event Originator for the ItemLeftQueue Event.
    /// </summary>
    public class ItemLeftQueueEvent: IWorkflowEventOriginator
    {
        readonly IWorkItem _workItem;
        readonly IQueue _queue;
        readonly Meldanix.Core.Session _session;

        #region Event Interface members
        /// <summary>
        /// Event Originator for the ItemLeftQueue Event.
        /// </summary>
        /// <param name="session">Session context</param>
        /// <param name="workItem">Work item instance that is to be routed to the queue</param>
        /// <param name="queue">Queue from which work item is exiting</param>
        public ItemLeftQueueEvent( ISession session, IWorkItem workItem, IQueue queue )
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            _workItem = workItem;
            _queue = queue;
            // The session is cast to the concrete Session type, so any other ISession
            // implementation throws InvalidCastException here.
            _session = (Meldanix.Core.Session) session;
        }

        /// <summary>
        /// Gets the WorkflowEventSource
        /// </summary>
        public WorkflowEventSource WorkflowEventSource
        {
            get { return WorkflowEventSource.WorkItem; }
        }

        /// <summary>
        /// Gets the WorkflowEventCategory, ItemLeftQueue
        /// </summary>
        public long WorkflowEventCategory
        {
            get { return (long)WorkflowEventCategories.ItemLeftQueue; }
        }

        /// <summary>
        /// Gets the EventCallback
        /// </summary>
        public TryGetWorkflowEventProperties Callback
        {
            get { return new TryGetWorkflowEventProperties( setItemLeftQueueEventProperties ); }
        }

        private bool setItemLeftQueueEventProperties( long eventid, PropertyBag props )
        {
            Guard.DoNotVerify(eventid);
            Guard.VerifyArgumentNotNull(props);
            bool logResult = false;

            // QueueID is required: when it is missing the callback logs an error and returns
            // false, but QueueName is still filled if present.
            if ( !props.ContainsKey("QueueID") )
            {
                WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Error, "Expected Event Prop '{0}' not found",  "QueueID");
                logResult = true;
            }
            else
            {
                props["QueueID"] = _queue.ID;
            }

            if ( props.ContainsKey("QueueName") )
            {
                props["QueueName"] = _queue.Name;
            }

            //Output the props for debugging.
            foreach ( string key in new List<string>( from string key in props.Keys select key ) )
            {
                WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Debug, "Event Prop: Name '{0}' Value '{1}'", key, props[key]);
            }

            return !logResult;
        }
        #endregion

    }
}

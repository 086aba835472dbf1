/*
 * Describes a workflow event raised when a work item on a queue gets a new assignment, and fills
 * that event's property bag on request. The constructor checks that the session, work item and
 * queue are not null, then keeps them with the assignment ID. The Callback delegate reads those
 * fields later. It only overwrites keys the caller has already put in the bag, treats QueueID as
 * the one required key, and traces every key and value at debug level before it returns.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core;
using Meldanix.ServiceModel;
using Meldanix.Types;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Events
{
    /// <summary>
    /// Event Originator for the AssignmentChanged Event.
    /// </summary>
    public class AssignmentChangedEvent: IWorkflowEventOriginator
    {
        readonly IWorkItem _workItem;
        readonly IQueue _queue;
        readonly ISession _session;
        readonly long _assignmentID; 

        #region Event Interface members
        /// <summary>
        /// Event Originator for the AssignmentChanged Event.
        /// </summary>
        /// <param name="session">Session context</param>
        /// <param name="workItem">WorkItem that is having a assignment change</param>
        /// <param name="queue">Queue on which the WorkItem is living</param>
        /// <param name="assignmentID">ID of the new assignment</param>
        public AssignmentChangedEvent( ISession session, IWorkItem workItem, IQueue queue, long assignmentID )
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.DoNotVerify(assignmentID);

            _workItem = workItem;
            _queue = queue;
            // The cast succeeds only for a Meldanix.Core.Session instance; any other ISession
            // implementation throws InvalidCastException here, at construction time.
            _session = (Meldanix.Core.Session) session;
            _assignmentID = assignmentID;
        }

        /// <summary>
        /// Gets the WorkflowEventSource
        /// </summary>
        public WorkflowEventSource WorkflowEventSource
        {
            get { return WorkflowEventSource.WorkItem; }
        }

        /// <summary>
        /// Gets the WorkflowEventCategory, OnAssignmentChanged
        /// </summary>
        public long WorkflowEventCategory
        {
            get { return (long)WorkflowEventCategories.OnAssignmentChanged; }
        }

        /// <summary>
        /// Gets the EventCallback
        /// </summary>
        public TryGetWorkflowEventProperties Callback
        {
            // Each read creates a new delegate bound to this instance, so every invocation works
            // from the queue, session and assignment ID captured by the constructor.
            get { return new TryGetWorkflowEventProperties( setAssignmentChangedEventProperties ); }
        }

        private bool setAssignmentChangedEventProperties( long eventid, PropertyBag props )
        {
            Guard.DoNotVerify(eventid);
            Guard.DoNotVerify(props);
            bool logResult = false;

            if ( props == null )
            {
                throw new System.ArgumentNullException( nameof(props) );
            }

            
            // QueueID is the only key whose absence counts as a failure; the error is logged, but
            // the optional keys below are still filled.
            if (!props.ContainsKey("QueueID"))
            {
                WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Error, "Expected Event Prop '{0}' not found", "QueueID");
                logResult = true;
            }
            else
            {
                // Values are only replaced and never added, so the caller decides which keys the
                // bag holds.
                props["QueueID"] = _queue.ID;
            }

            if (props.ContainsKey("QueueName"))
            {
                props["QueueName"] = _queue.Name;
            }

            if (props.ContainsKey("NewAssgnID"))
            {
                props["NewAssgnID"] = _assignmentID;
            }

            if (props.ContainsKey("NewAssgnName"))
            {
                // The name lookup runs only when the caller asks for NewAssgnName, using the
                // session's data source name and the stored assignment ID.
                string assignmentName = _queue.GetLoadBalancedMemberName(_session.DataSourceName, _assignmentID);
                props["NewAssgnName"] = assignmentName;
            }

            //Output the props for debugging.
            foreach (string key in new List<string>(from string key in props.Keys select key))
            {
                // Every key in the bag is traced, including any the callback did not set, which
                // still carry the caller's original value.
                WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Debug, "Event Prop: Name '{0}' Value '{1}'", key, props[key]);
            }

            // Example: a bag holding QueueName and NewAssgnID but no QueueID gets both values
            // filled, logs one error and returns false.
            return !logResult;
        }
        #endregion

    }
}

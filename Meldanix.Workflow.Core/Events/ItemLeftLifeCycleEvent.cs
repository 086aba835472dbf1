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
    public class ItemLeftLifeCycleEvent: IWorkflowEventOriginator
    {
        readonly IWorkItem _workItem;
        readonly ILifeCycle _lifecycle;
        readonly Meldanix.Core.Session _session;

        #region Event Interface members
        /// <summary>
        /// Event Originator for the ItemLeftQueue Event.
        /// </summary>
        /// <param name="session">Session context</param>
        /// <param name="content">Work item instance that is to be routed to the queue</param>
        /// <param name="lifecycle">Life cycle from which work item is exiting</param>
        public ItemLeftLifeCycleEvent( Meldanix.Core.Session session, IWorkItem content, ILifeCycle lifecycle )
        {
            Guard.VerifyArgumentNotNull(session, nameof( session ) );
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.VerifyArgumentNotNull(lifecycle, nameof(lifecycle));

            _workItem = content;
            _lifecycle = lifecycle;
            _session = session;
        }

        /// <summary>
        /// Gets the WorkflowEventSource
        /// </summary>
        public WorkflowEventSource WorkflowEventSource
        {
            get { return WorkflowEventSource.Lifecycle; }
        }

        /// <summary>
        /// Gets the WorkflowEventCategory, ItemLeftQueue
        /// </summary>
        public long WorkflowEventCategory
        {
            // Raised from the Lifecycle source but reported under the ItemLeftQueue category, like
            // the queue event.
            get { return (long)WorkflowEventCategories.ItemLeftQueue; }
        }

        /// <summary>
        /// Gets the EventCallback
        /// </summary>
        public TryGetWorkflowEventProperties Callback
        {
            get { return new TryGetWorkflowEventProperties( setItemLeftLifeCycleEventProperties ); }
        }

        private bool setItemLeftLifeCycleEventProperties( long eventid, PropertyBag props )
        {
            Guard.DoNotVerify(eventid);
            Guard.VerifyArgumentNotNull(props, nameof( props ) );

            bool logResult = false;

            // Both lifecycle properties are optional; unlike the queue events, a missing key never
            // makes the callback fail.
            if ( props.ContainsKey("LifeCycleID") )
            {
                props["LifeCycleID"] = _lifecycle.ID;
            }

            if ( props.ContainsKey("LifeCycleName") )
            {
                props["LifeCycleName"] = _lifecycle.Name;
            }

            //Output the props for debugging.
            List<string> keyList = new List<string>( from string key in props.Keys select key );

            IWorkflowTrace wfTrace = WorkflowTrace.GetWorkflowTrace(_session);
            foreach ( string key in keyList )
            {
                wfTrace.Write(WorkflowTraceLevel.Debug, "Event Prop: Name '{0}' Value '{1}'", key, props[key]);
            }

            // LogResult is never set in this method, so the callback always returns true.
            return !logResult;
        }
        #endregion

    }
}

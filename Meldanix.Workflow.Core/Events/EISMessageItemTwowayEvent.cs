using Meldanix.ServiceModel;
using Meldanix.Common.Core.Workflow;
using Meldanix.Types;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Events
{
    /// <summary>
    /// Supplies no properties; the callback always succeeds and leaves the bag unchanged.
    /// </summary>
    class EISMessageItemTwoWayEvent: IWorkflowEventOriginator
    {
        public TryGetWorkflowEventProperties Callback
        {
            get
            {
                return new TryGetWorkflowEventProperties(setOnCreateObjectEventProperties);
            }
        }

        /// <summary>
        /// Sets the create object event properties
        /// </summary>
        /// <param name="eventid">The id of the event running</param>
        /// <param name="props">The unbound generic dictionary of properties</param>
        /// <returns>Always true</returns>
        private bool setOnCreateObjectEventProperties(long eventid, PropertyBag props)
        {
            Guard.DoNotVerify(eventid);
            Guard.DoNotVerify(props);
            // Nothing is set, so the event sees the props exactly as they were passed in.
            return true;
        }

        public long WorkflowEventCategory
        {
            get { return (long)WorkflowEventCategories.OnCreateObject; }
        }

        public WorkflowEventSource WorkflowEventSource
        {
            get { return WorkflowEventSource.ExternalMessageData; }
        }
    }
}

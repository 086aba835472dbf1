/*
 * Read-only description of an event type that WorkView supports, with the workflow event source it
 * comes from and two flags set once in the constructor. Both flags default to true when the caller
 * leaves them out.
 */
using Meldanix.Workflow;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class WorkViewSupportedEventType
    {
        public WorkViewSupportedEventType(EventType eventType, WorkflowEventSource eventSource, bool usingUnityScript = true, bool usingWorkflowSystemEvent = true)
        {
            EventType = eventType;
            EventSource = eventSource;
            UsingUnityScript = usingUnityScript;
            UsingWorkflowSystemEvent = usingWorkflowSystemEvent;
        }

        public EventType EventType { get; private set; }
        public WorkflowEventSource EventSource { get; private set; }
        public bool UsingUnityScript { get; private set; }
        public bool UsingWorkflowSystemEvent { get; private set; }
    }
}

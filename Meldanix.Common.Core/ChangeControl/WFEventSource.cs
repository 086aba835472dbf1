/*
 * Where a workflow event comes from: a life cycle or a queue.
 */
namespace Meldanix.Common.Core.ChangeControl {
    public enum WFEventSource {
        WorkflowLifeCycle = 0,
        WorkflowQueue = 1,
    }
}

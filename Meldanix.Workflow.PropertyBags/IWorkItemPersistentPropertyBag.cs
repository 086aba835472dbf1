/*
 * A property bag bound to one lifecycle ID and one work item.
 */
namespace Meldanix.Workflow.PropertyBags {
    public interface IWorkItemPersistentPropertyBag : IPropertyBag {
        long LifeCycleID { get; }
        IWorkItem WorkItem { get; }
    }
}

/*
 * Returns a work-item persistent bag without taking any session or item arguments.
 */
namespace Meldanix.Workflow.PropertyBags {
    public interface IWorkItemPersistentPropertyBagProvider {
        IWorkItemPersistentPropertyBag GetPropertyBag();
    }
}

using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.Core.PropertyBags
{
  /// <summary>
  /// Bag tied to one work item in one lifecycle; the lifecycle and work item are its storage's.
  /// </summary>
  internal class WorkItemPersistentPropertyBag : PropertyBag, IWorkItemPersistentPropertyBag
  {
    public WorkItemPersistentPropertyBag(IPropertyBagValueProvider valueProvider, IPropertyBagChangesProvider changesProvider)
      : base(valueProvider, changesProvider)
    {
    }

    public override PropertyBagType BagType => PropertyBagType.PersistentWorkItem;

    IPropertyBagStorageWorkItemPersistent WorkItemStorage => Storage as IPropertyBagStorageWorkItemPersistent;

    public long LifeCycleID => WorkItemStorage?.LifeCycleID ?? 0;

    public IWorkItem WorkItem => WorkItemStorage?.WorkItem;
  }
}

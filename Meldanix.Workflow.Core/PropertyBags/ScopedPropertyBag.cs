using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.Core.PropertyBags
{
  /// <summary>
  /// Bag for one scope (a task list run, an event), held in memory only.
  /// </summary>
  internal class ScopedPropertyBag : PropertyBag, IScopedPropertyBag
  {
    public ScopedPropertyBag(IPropertyBagValueProvider valueProvider, IPropertyBagChangesProvider changesProvider)
      : base(valueProvider, changesProvider)
    {
    }

    public override PropertyBagType BagType => PropertyBagType.Scoped;
  }
}

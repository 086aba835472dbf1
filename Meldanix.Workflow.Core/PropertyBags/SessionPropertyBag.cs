using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.Core.PropertyBags
{
  /// <summary>
  /// Bag shared by everything that runs in one session, kept in the session cache.
  /// </summary>
  internal class SessionPropertyBag : PropertyBag, ISessionPropertyBag
  {
    public SessionPropertyBag(IPropertyBagValueProvider valueProvider, IPropertyBagChangesProvider changesProvider)
      : base(valueProvider, changesProvider)
    {
    }

    public override PropertyBagType BagType => PropertyBagType.Session;
  }
}

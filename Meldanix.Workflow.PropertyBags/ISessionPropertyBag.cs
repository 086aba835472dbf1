namespace Meldanix.Workflow.PropertyBags {
    /// <summary>
    /// Bag shared by everything that runs in one session, kept in the session cache.
    /// </summary>
    public interface ISessionPropertyBag : IPropertyBag {
    }
}

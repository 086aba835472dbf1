namespace Meldanix.Workflow.PropertyBags {
    /// <summary>
    /// Bag that lives only as long as its scope (a task list run, an event); it is held in
    /// memory and never saved.
    /// </summary>
    public interface IScopedPropertyBag : IPropertyBag {
    }
}

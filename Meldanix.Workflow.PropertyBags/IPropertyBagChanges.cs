using System.Collections.Generic;

namespace Meldanix.Workflow.PropertyBags {
    /// <summary>
    /// The changes made to a property bag since its changes were tracked, in the order they were
    /// made.
    /// </summary>
    public interface IPropertyBagChanges : IEnumerable<IPropertyBagChange> {
    }
}

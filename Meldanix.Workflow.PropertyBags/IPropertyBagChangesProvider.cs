/*
 * Builds add, update and remove change records, and wraps a sequence of changes into one
 * IPropertyBagChanges set.
 */
using System.Collections.Generic;

namespace Meldanix.Workflow.PropertyBags {
    public interface IPropertyBagChangesProvider {
        /// <summary>
        /// Create groups changes that are already built, such as those returned by the three
        /// factory methods below.
        /// </summary>
        IPropertyBagChanges Create(IEnumerable<IPropertyBagChange> changes);

        IPropertyBagChangeAdd CreateAddChange(string propertyName, IPropertyBagValue value);
        IPropertyBagChangeUpdate CreateUpdateChange(string propertyName, IPropertyBagValue oldValue, IPropertyBagValue newValue);
        IPropertyBagChangeRemove CreateRemoveChange(string propertyName, IPropertyBagValue value);
    }
}

/*
 * Describes one change to a named property bag entry: adds and removals carry one value, and
 * updates carry both the old and the new value.
 */
namespace Meldanix.Workflow.PropertyBags {
    public interface IPropertyBagChange {
        /// <summary>
        /// Type is the PropertyBagChangeType of the change, stated alongside the derived interface.
        /// </summary>
        PropertyBagChangeType Type { get; }
        string PropertyName { get; }
    }

    public interface IPropertyBagChangeAdd : IPropertyBagChange {
        IPropertyBagValue Value { get; }
    }

    public interface IPropertyBagChangeUpdate : IPropertyBagChange {
        IPropertyBagValue OldValue { get; }
        IPropertyBagValue NewValue { get; }
    }

    public interface IPropertyBagChangeRemove : IPropertyBagChange {
        IPropertyBagValue Value { get; }
    }
}

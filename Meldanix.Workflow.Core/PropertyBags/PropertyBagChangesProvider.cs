/*
 * Builds the change records PropertyBag makes for writes and the change set it saves at the end of
 * a batch. One Change class serves all three kinds, so a record made as one kind can be cast to
 * another interface; PropertyBag.ApplyChanges relies on this when it reads an update's NewValue or
 * an add's Value.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.PropertyBags
{
    /// <summary>
    /// Makes property bag change sets and their add, update and remove changes.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IPropertyBagChangesProvider))]
    internal class PropertyBagChangesProvider : IPropertyBagChangesProvider
    {
        public IPropertyBagChanges Create(IEnumerable<IPropertyBagChange> changes)
        {
            // A null sequence gives an empty set; the list is a copy, so later edits to the source
            // do not alter the set.
            return new Changes((changes ?? Enumerable.Empty<IPropertyBagChange>()).ToList());
        }

        public IPropertyBagChangeAdd CreateAddChange(string propertyName, IPropertyBagValue value)
        {
            return new Change(PropertyBagChangeType.Add, propertyName, value, null);
        }

        public IPropertyBagChangeUpdate CreateUpdateChange(string propertyName, IPropertyBagValue oldValue, IPropertyBagValue newValue)
        {
            // The new value goes into Value and the old one into OldValue; NewValue reads back
            // from Value.
            return new Change(PropertyBagChangeType.Update, propertyName, newValue, oldValue);
        }

        public IPropertyBagChangeRemove CreateRemoveChange(string propertyName, IPropertyBagValue value)
        {
            // A remove record keeps the removed value in Value and leaves OldValue null.
            return new Change(PropertyBagChangeType.Remove, propertyName, value, null);
        }

        private sealed class Changes : IPropertyBagChanges
        {
            private readonly List<IPropertyBagChange> _changes;

            public Changes(List<IPropertyBagChange> changes)
            {
                _changes = changes;
            }

            public IEnumerator<IPropertyBagChange> GetEnumerator() => _changes.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>
        /// One change; Value is the added or removed value, or for an update the new one.
        /// </summary>
        private sealed class Change : IPropertyBagChangeAdd, IPropertyBagChangeUpdate, IPropertyBagChangeRemove
        {
            public Change(PropertyBagChangeType type, string propertyName, IPropertyBagValue value, IPropertyBagValue oldValue)
            {
                Type = type;
                PropertyName = propertyName;
                Value = value;
                OldValue = oldValue;
            }

            public PropertyBagChangeType Type { get; }

            public string PropertyName { get; }

            public IPropertyBagValue Value { get; }

            public IPropertyBagValue OldValue { get; }

            public IPropertyBagValue NewValue => Value;
        }
    }
}

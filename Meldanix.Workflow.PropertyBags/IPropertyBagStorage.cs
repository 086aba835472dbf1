/*
 * Backs a property bag with persistent data: Load returns every value, Save writes the contents
 * together with their change set, and single properties can be read, set or removed by name.
 */
using System.Collections.Generic;

namespace Meldanix.Workflow.PropertyBags {
    public interface IPropertyBagStorage {
        bool IsDictionarySingleton { get; }
        /// <summary>
        /// Load and TryGetProperty both use the given value provider to build the values they
        /// return.
        /// </summary>
        IDictionary<string, IPropertyBagValue> Load(IPropertyBagValueProvider valueProvider);
        void Save(IDictionary<string, IPropertyBagValue> contents, IPropertyBagChanges changes);
        bool TryGetProperty(IPropertyBagValueProvider valueProvider, string propertyName, out IPropertyBagValue propertyValue);
        void SetProperty(string propertyName, IPropertyBagValue propertyValue);
        bool RemoveProperty(string propertyName);
    }

    /// <summary>
    /// Work-item storage also carries the lifecycle ID and the work item that its data belongs to.
    /// </summary>
    public interface IPropertyBagStorageWorkItemPersistent : IPropertyBagStorage {
        long LifeCycleID { get; }
        IWorkItem WorkItem { get; }
    }
}

/*
 * In-memory property bag storage that lasts as long as the instance. Load hands back the internal
 * dictionary itself. Reads, writes and removals go straight to that dictionary, using the key
 * comparer it was created with.
 */
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.PropertyBags
{
  internal class PropertyBagStorageScoped : IPropertyBagStorage
  {
    /// <summary>
    /// Lookup, set and remove all follow PropertyBagKeyComparer's rule for when two names are
    /// equal.
    /// </summary>
    readonly IDictionary<string, IPropertyBagValue> _bagContents = new Dictionary<string, IPropertyBagValue>(PropertyBagKeyComparer.Comparer);

    public PropertyBagStorageScoped()
    {
    }

    public bool IsDictionarySingleton
    {
      get
      {
        // True because Load returns this same dictionary on every call.
        return true; // We can use _bagContents as a singleton dictionary instance.
      }
    }

    public IDictionary<string, IPropertyBagValue> Load(IPropertyBagValueProvider valueProvider)
    {
      Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
      return _bagContents;
    }

    public void Save(IDictionary<string, IPropertyBagValue> contents, IPropertyBagChanges changes)
    {
      Guard.VerifyArgumentNotNull(contents, nameof(contents));
      Guard.VerifyArgumentNotNull(changes, nameof(changes));

      // If the caller passes back the dictionary from Load, it already holds the changes. Clearing
      // it first would empty it before the copy and lose everything, so that case is skipped.
      if (contents != _bagContents)
      {
        _bagContents.Clear();
        _bagContents.AddRange(contents);
      }
    }

    public bool TryGetProperty(IPropertyBagValueProvider valueProvider, string propertyName, out IPropertyBagValue propertyValue)
    {
      Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
      Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));
      return _bagContents.TryGetValue(propertyName, out propertyValue);
    }

    public void SetProperty(string propertyName, IPropertyBagValue propertyValue)
    {
      Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));
      Guard.DoNotVerify(propertyValue); // Null allowed
      // Indexer assignment adds or overwrites, so setting an existing name replaces its value, and
      // null is stored as a value.
      _bagContents[propertyName] = propertyValue;
    }

    public bool RemoveProperty(string propertyName)
    {
      Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));
      // Returns false when the name was not present.
      return _bagContents.Remove(propertyName);
    }
  }
}

/*
 * Every read and write needs Initialize first, since each storage access goes through Storage and
 * throws until a storage is set. Reads go through TryGetPropertyValue, which asks the storage for
 * one key when nothing is held in memory, and otherwise looks in the Contents dictionary. SetValue
 * and Remove build an add, update or remove record through the changes provider, then either write
 * the storage at once or, while a batch is open, edit only the in-memory Contents and queue the
 * record for EndBatch. Each record is also appended to every list handed out by TrackChanges. The
 * typed Set and TryGetValue overloads and the dictionary members all funnel into these few
 * methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.PropertyBags
{
  /// <summary>
  /// The bag behind the session, scoped and work item persistent bags. Values live in the storage
  /// handed to Initialize; unless the policy is NoCache the contents are loaded once and read from
  /// memory. Keys match whatever their case (PropertyBagKeyComparer). A write goes straight to the
  /// storage, or, while a BatchUpdate is open, is kept and saved when the batch is disposed.
  /// </summary>
  internal abstract class PropertyBag : IPropertyBag
  {
    /// <summary>
    /// Wraps raw values into IPropertyBagValue for the Set overloads and the indexer, and is passed
    /// to the storage on every load.
    /// </summary>
    readonly IPropertyBagValueProvider _valueProvider;
    /// <summary>
    /// Makes the add, update and remove records and the change set that is saved when a batch ends.
    /// </summary>
    readonly IPropertyBagChangesProvider _changesProvider;
    /// <summary>
    /// Taken by writes, batches, Refresh and TrackChanges; the same object is exposed as
    /// ICollection.SyncRoot.
    /// </summary>
    readonly object _syncRoot = new object();
    /// <summary>
    /// One list per TrackChanges call; Record appends each change to every list here.
    /// </summary>
    readonly List<List<IPropertyBagChange>> _trackers = new List<List<IPropertyBagChange>>();
    IPropertyBagStorage _storage;
    /// <summary>
    /// The loaded contents; null means the next use of Contents loads again from storage.
    /// </summary>
    IDictionary<string, IPropertyBagValue> _cache;
    /// <summary>
    /// Non-null exactly while at least one batch is open; it holds the changes waiting for
    /// EndBatch.
    /// </summary>
    List<IPropertyBagChange> _batch;
    /// <summary>
    /// The number of open batches; only the close that brings it back to zero saves.
    /// </summary>
    int _batchDepth;

    protected PropertyBag(IPropertyBagValueProvider valueProvider, IPropertyBagChangesProvider changesProvider)
    {
      Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
      Guard.VerifyArgumentNotNull(changesProvider, nameof(changesProvider));
      _valueProvider = valueProvider;
      _changesProvider = changesProvider;
    }

    protected IPropertyBagStorage Storage
    {
      get
      {
        if (_storage == null)
        {
          throw new InvalidOperationException("The property bag has not been initialized.");
        }
        return _storage;
      }
    }

    /// <summary>
    /// Initialize may be called again; clearing _cache makes the next read load from the new
    /// storage instead of serving what the previous one held.
    /// </summary>
    public void Initialize(IPropertyBagStorage storage, PropertyBagCachePolicy cachingPolicy)
    {
      Guard.VerifyArgumentNotNull(storage, nameof(storage));
      _storage = storage;
      CachingPolicy = cachingPolicy;
      _cache = null;
    }

    public abstract PropertyBagType BagType { get; }

    public PropertyBagCachePolicy CachingPolicy { get; private set; }

    public bool IsStorageSingleton => Storage.IsDictionarySingleton;

    /// <summary>
    /// Any policy other than NoCache counts as caching.
    /// </summary>
    bool Caching => CachingPolicy != PropertyBagCachePolicy.NoCache;

    /// <summary>
    /// The whole contents; kept while caching or while a batch is open, else loaded on each use.
    /// </summary>
    IDictionary<string, IPropertyBagValue> Contents
    {
      get
      {
        if (_cache != null)
        {
          return _cache;
        }
        // A null load is treated as an empty bag that uses the bag's key comparer.
        IDictionary<string, IPropertyBagValue> loaded = Storage.Load(_valueProvider) ?? new Dictionary<string, IPropertyBagValue>(PropertyBagKeyComparer.Comparer);
        // When the storage's dictionary is not a singleton, its pairs are copied into a new
        // dictionary with the bag's comparer, so edits made to Contents during a batch reach the
        // storage only through Save; a singleton dictionary is used as it is.
        if (!Storage.IsDictionarySingleton)
        {
          var copy = new Dictionary<string, IPropertyBagValue>(PropertyBagKeyComparer.Comparer);
          foreach (KeyValuePair<string, IPropertyBagValue> pair in loaded)
          {
            copy[pair.Key] = pair.Value;
          }
          loaded = copy;
        }
        // Under NoCache with no open batch nothing is kept, so for example Count followed by Keys
        // loads the contents twice.
        if (Caching || _batch != null)
        {
          _cache = loaded;
        }
        return loaded;
      }
    }

    bool TryGetPropertyValue(string key, out IPropertyBagValue value)
    {
      Guard.VerifyArgumentNotNull(key, nameof(key));
      // With nothing cached, NoCache and no batch, one key is asked of the storage without loading
      // the whole contents.
      if (_cache == null && !Caching && _batch == null)
      {
        return Storage.TryGetProperty(_valueProvider, key, out value);
      }
      return Contents.TryGetValue(key, out value);
    }

    void Record(IPropertyBagChange change)
    {
      foreach (List<IPropertyBagChange> tracker in _trackers)
      {
        tracker.Add(change);
      }
    }

    void SetValue(string key, IPropertyBagValue value)
    {
      Guard.StringIsNotNullOrWhitespace(key, nameof(key));
      lock (_syncRoot)
      {
        // An existing key, even one holding null, gives an update record carrying the old value; a
        // missing key gives an add record.
        IPropertyBagChange change = TryGetPropertyValue(key, out IPropertyBagValue old)
          ? (IPropertyBagChange)_changesProvider.CreateUpdateChange(key, old, value)
          : _changesProvider.CreateAddChange(key, value);
        // Inside a batch only the in-memory dictionary changes; touching Contents here also sets
        // _cache, because a batch is open. Outside a batch the storage is written at once and any
        // cache is kept in step.
        if (_batch != null)
        {
          Contents[key] = value;
          _batch.Add(change);
        }
        else
        {
          Storage.SetProperty(key, value);
          if (_cache != null)
          {
            _cache[key] = value;
          }
        }
        // Trackers receive the change on both paths, so a batched change is seen before it is
        // saved.
        Record(change);
      }
    }

    public bool Remove(string key)
    {
      Guard.VerifyArgumentNotNull(key, nameof(key));
      lock (_syncRoot)
      {
        // A missing key returns false with no record made and no storage call.
        if (!TryGetPropertyValue(key, out IPropertyBagValue old))
        {
          return false;
        }
        IPropertyBagChange change = _changesProvider.CreateRemoveChange(key, old);
        if (_batch != null)
        {
          Contents.Remove(key);
          _batch.Add(change);
        }
        else
        {
          Storage.RemoveProperty(key);
          _cache?.Remove(key);
        }
        Record(change);
        return true;
      }
    }

    public IDisposable BatchUpdate()
    {
      lock (_syncRoot)
      {
        // The post-increment means only the call that moves the depth from 0 to 1 starts a list;
        // after two nested BatchUpdate calls the depth is 2, and the first Dispose only lowers it
        // to 1.
        if (_batchDepth++ == 0)
        {
          _batch = new List<IPropertyBagChange>();
        }
      }
      return new Batch(this);
    }

    void EndBatch()
    {
      lock (_syncRoot)
      {
        // Closing an inner batch only lowers the depth; the outer batch's changes stay queued.
        if (--_batchDepth > 0)
        {
          return;
        }
        // Save gets the whole in-memory contents together with the batched change set; a batch
        // that recorded no changes saves nothing.
        List<IPropertyBagChange> changes = _batch;
        _batch = null;
        if (changes.Count > 0)
        {
          Storage.Save(Contents, _changesProvider.Create(changes));
        }
        // Under NoCache the dictionary kept only for the batch is dropped, so later reads go back
        // to the storage.
        if (!Caching)
        {
          _cache = null;
        }
      }
    }

    /// <summary>
    /// The handle returned by BatchUpdate; _bag is nulled after the first Dispose, so disposing
    /// twice ends the batch once.
    /// </summary>
    sealed class Batch : IDisposable
    {
      PropertyBag _bag;

      public Batch(PropertyBag bag)
      {
        _bag = bag;
      }

      public void Dispose()
      {
        _bag?.EndBatch();
        _bag = null;
      }
    }

    public T Transform<T>(IPropertyBagTransform transformer)
    {
      Guard.VerifyArgumentNotNull(transformer, nameof(transformer));
      // The transformer sees a read-only wrapper over the current contents, and its result is cast
      // to T.
      return (T)transformer.Transform<T>(new ReadOnlyDictionary<string, IPropertyBagValue>(Contents));
    }

    /// <summary>
    /// The changes not yet saved, followed by every change made to the bag from now on.
    /// </summary>
    public IPropertyBagChanges TrackChanges()
    {
      lock (_syncRoot)
      {
        // The new list starts with a copy of the open batch's unsaved changes, or empty outside a
        // batch, and then grows as Record runs.
        var tracker = new List<IPropertyBagChange>(_batch ?? Enumerable.Empty<IPropertyBagChange>());
        _trackers.Add(tracker);
        return new TrackedChanges(tracker);
      }
    }

    sealed class TrackedChanges : IPropertyBagChanges
    {
      readonly List<IPropertyBagChange> _changes;

      public TrackedChanges(List<IPropertyBagChange> changes)
      {
        _changes = changes;
      }

      /// <summary>
      /// Enumeration walks a copy of the list, so changes recorded while a caller enumerates do not
      /// disturb the loop.
      /// </summary>
      public IEnumerator<IPropertyBagChange> GetEnumerator() => _changes.ToList().GetEnumerator();

      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Commits each change to the storage at once, open batch or not.
    /// </summary>
    public void ApplyChanges(IEnumerable<IPropertyBagChange> changes)
    {
      Guard.VerifyArgumentNotNull(changes, nameof(changes));
      lock (_syncRoot)
      {
        foreach (IPropertyBagChange change in changes)
        {
          switch (change.Type)
          {
            case PropertyBagChangeType.Add:
            case PropertyBagChangeType.Update:
              // An update record supplies NewValue and an add record supplies Value; either one is
              // written straight to the storage even while a batch is open.
              IPropertyBagValue value = change is IPropertyBagChangeUpdate update && change.Type == PropertyBagChangeType.Update
                ? update.NewValue
                : ((IPropertyBagChangeAdd)change).Value;
              Storage.SetProperty(change.PropertyName, value);
              if (_cache != null)
              {
                _cache[change.PropertyName] = value;
              }
              break;
            case PropertyBagChangeType.Remove:
              Storage.RemoveProperty(change.PropertyName);
              _cache?.Remove(change.PropertyName);
              break;
            default:
              // Any other change type throws, and changes earlier in the sequence stay committed.
              throw new Exception(string.Format("Unsupported property bag change type: {0}", change.Type));
          }
          // Applied changes reach trackers just as SetValue and Remove do.
          Record(change);
        }
      }
    }

    public void CopyTo(IPropertyBag otherBag)
    {
      Guard.VerifyArgumentNotNull(otherBag, nameof(otherBag));
      // The pairs are listed first, so Set calls on otherBag that alter this bag's dictionary
      // cannot break the loop; the value objects themselves are passed over as they are.
      foreach (KeyValuePair<string, IPropertyBagValue> pair in Contents.ToList())
      {
        otherBag.Set(pair.Key, pair.Value);
      }
    }

    public void Refresh()
    {
      lock (_syncRoot)
      {
        // Under NoCache nothing is held, so there is nothing to reload.
        if (!Caching)
        {
          return;
        }
        _cache = null;
        // The discard forces the reload now, under the lock, not on the next read.
        _ = Contents;
      }
    }

    public bool TryGetPropertyValueAsArray(string propertyName, out Array array)
    {
      // Only a held array counts; a missing key, a null value or a non-array value gives null and
      // false.
      array = TryGetPropertyValue(propertyName, out IPropertyBagValue value) && value != null && value.IsArray ? value.Value as Array : null;
      return array != null;
    }

    bool TryGet<T>(string key, out T value)
    {
      // The held value must be non-array and exactly of type T: a stored int 5 read through
      // TryGetValue(key, out long) fails and gives 0.
      if (TryGetPropertyValue(key, out IPropertyBagValue stored) && stored != null && !stored.IsArray && stored.Value is T typed)
      {
        value = typed;
        return true;
      }
      value = default(T);
      return false;
    }

    bool TryGetArray<T>(string key, out T[] value)
    {
      // The as cast needs the exact array type, so an int[] read as long[] gives null and false.
      value = TryGetPropertyValue(key, out IPropertyBagValue stored) && stored != null && stored.IsArray ? stored.Value as T[] : null;
      return value != null;
    }

    /// <summary>
    /// Each typed Set wraps its value through the value provider and goes through SetValue, so
    /// every typed write makes a record and honours an open batch.
    /// </summary>
    public void Set(string key, IPropertyBagValue value) => SetValue(key, value);
    public void Set(string key, bool value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, byte value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, char value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, DateTime value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, decimal value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, double value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, short value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, int value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, long value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, sbyte value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, float value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, string value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, ushort value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, uint value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, ulong value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, bool[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, byte[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, char[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, DateTime[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, decimal[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, double[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, short[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, int[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, long[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, sbyte[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, float[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, string[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, ushort[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, uint[] value) => SetValue(key, _valueProvider.Create(value));
    public void Set(string key, ulong[] value) => SetValue(key, _valueProvider.Create(value));

    /// <summary>
    /// Scalar reads go to TryGet; the array overloads that follow go to TryGetArray.
    /// </summary>
    public bool TryGetValue(string key, out bool value) => TryGet(key, out value);
    public bool TryGetValue(string key, out byte value) => TryGet(key, out value);
    public bool TryGetValue(string key, out char value) => TryGet(key, out value);
    public bool TryGetValue(string key, out DateTime value) => TryGet(key, out value);
    public bool TryGetValue(string key, out decimal value) => TryGet(key, out value);
    public bool TryGetValue(string key, out double value) => TryGet(key, out value);
    public bool TryGetValue(string key, out short value) => TryGet(key, out value);
    public bool TryGetValue(string key, out int value) => TryGet(key, out value);
    public bool TryGetValue(string key, out long value) => TryGet(key, out value);
    public bool TryGetValue(string key, out sbyte value) => TryGet(key, out value);
    public bool TryGetValue(string key, out float value) => TryGet(key, out value);
    public bool TryGetValue(string key, out string value) => TryGet(key, out value);
    public bool TryGetValue(string key, out ushort value) => TryGet(key, out value);
    public bool TryGetValue(string key, out uint value) => TryGet(key, out value);
    public bool TryGetValue(string key, out ulong value) => TryGet(key, out value);
    public bool TryGetValue(string key, out bool[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out byte[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out char[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out DateTime[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out decimal[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out double[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out short[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out int[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out long[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out sbyte[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out float[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out string[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out ushort[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out uint[] value) => TryGetArray(key, out value);
    public bool TryGetValue(string key, out ulong[] value) => TryGetArray(key, out value);

    #region Dictionary members: the values as they are held, whatever their type

    public int Count => Contents.Count;

    public object this[string key]
    {
      get
      {
        // A missing key throws; a key holding a null value returns null.
        if (!TryGetPropertyValue(key, out IPropertyBagValue value))
        {
          throw new KeyNotFoundException(key);
        }
        return value?.Value;
      }
      set
      {
        SetValue(key, _valueProvider.Create(value));
      }
    }

    /// <summary>
    /// Keys and Values return copies, so later writes do not show in them.
    /// </summary>
    public ICollection<string> Keys => Contents.Keys.ToList();

    public ICollection<object> Values => Contents.Values.Select(o => o?.Value).ToList();

    public bool IsReadOnly => false;

    public bool ContainsKey(string key) => TryGetPropertyValue(key, out _);

    /// <summary>
    /// A key already present throws, as the key comparer sees it.
    /// </summary>
    public void Add(string key, object value)
    {
      if (ContainsKey(key))
      {
        throw new ArgumentException(string.Format("An item with the key {0} has already been added.", key), nameof(key));
      }
      this[key] = value;
    }

    public bool TryGetValue(string key, out object value)
    {
      // A key found with a null value yields true and null.
      bool found = TryGetPropertyValue(key, out IPropertyBagValue stored);
      value = stored?.Value;
      return found;
    }

    public void Clear()
    {
      // Each key goes through Remove, so each makes its own remove record and storage call, or a
      // queued record inside a batch.
      foreach (string key in Contents.Keys.ToList())
      {
        Remove(key);
      }
    }

    public void Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);

    public bool Contains(KeyValuePair<string, object> item) => TryGetValue(item.Key, out object value) && Equals(value, item.Value);

    /// <summary>
    /// The key is removed only when its raw value also matches by object.Equals.
    /// </summary>
    public bool Remove(KeyValuePair<string, object> item) => Contains(item) && Remove(item.Key);

    public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => Pairs().CopyTo(array, arrayIndex);

    void ICollection.CopyTo(Array array, int index) => ((ICollection)Pairs()).CopyTo(array, index);

    bool ICollection.IsSynchronized => false;

    /// <summary>
    /// This is the lock the bag's own writes take.
    /// </summary>
    object ICollection.SyncRoot => _syncRoot;

    /// <summary>
    /// A snapshot of keys and raw values; enumeration and CopyTo work on it, not on the live
    /// dictionary.
    /// </summary>
    List<KeyValuePair<string, object>> Pairs() => Contents.Select(o => new KeyValuePair<string, object>(o.Key, o.Value?.Value)).ToList();

    public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => Pairs().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    #endregion
  }
}

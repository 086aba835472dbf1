/*
 * Property bag storage backed by the session cache. Every operation fetches the session's
 * user-property dictionary from ISessionCache and works on what it gets back. Save places the
 * given contents in the cache whether or not an entry already exists.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.PropertyBags
{
  internal class PropertyBagStorageSessionCache : IPropertyBagStorage
  {
    readonly Meldanix.ISession _session;
    readonly ISessionCache _sessionCache;

    public PropertyBagStorageSessionCache(Meldanix.ISession session, ISessionCache sessionCache)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));
      _session = session;
      _sessionCache = sessionCache;
    }

    public bool IsDictionarySingleton
    {
      get
      {
        // Reported as a singleton dictionary, the same as the scoped storage.
        return true;
      }
    }

    public IDictionary<string, IPropertyBagValue> Load(IPropertyBagValueProvider valueProvider)
    {
      Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
      return LoadFromSessionCache();
    }

    /// <summary>
    /// Every load, read, write and removal goes through this, so each call sees what the cache
    /// returns for the session at that moment.
    /// </summary>
    private IDictionary<string, IPropertyBagValue> LoadFromSessionCache()
    {
      return _sessionCache.GetSessionUserProperties(_session);
    }

    public void Save(IDictionary<string, IPropertyBagValue> contents, IPropertyBagChanges changes)
    {
      Guard.VerifyArgumentNotNull(contents, nameof(contents));
      Guard.VerifyArgumentNotNull(changes, nameof(changes));
      // The add factory and the update function both return contents. Either way the cache ends up
      // holding the dictionary passed in, replacing any previous one.
      _sessionCache.AddOrUpdateSessionUserProperties(_session, () => contents, (o) => contents);
    }

    public bool TryGetProperty(IPropertyBagValueProvider valueProvider, string propertyName, out IPropertyBagValue propertyValue)
    {
      Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
      Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));
      var sessionCacheContents = LoadFromSessionCache();
      return sessionCacheContents.TryGetValue(propertyName, out propertyValue);
    }

    public void SetProperty(string propertyName, IPropertyBagValue propertyValue)
    {
      Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));
      Guard.DoNotVerify(propertyValue); // Null allowed
      var sessionCacheContents = LoadFromSessionCache();
      // The write goes into the dictionary the cache returned, with no Save call afterwards.
      sessionCacheContents[propertyName] = propertyValue;
    }

    public bool RemoveProperty(string propertyName)
    {
      Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));
      var sessionCacheContents = LoadFromSessionCache();
      // Returns false when the name was not in the cached dictionary.
      return sessionCacheContents.Remove(propertyName);
    }
  }
}

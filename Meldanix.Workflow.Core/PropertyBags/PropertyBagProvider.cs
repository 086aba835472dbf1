/*
 * Hands out property bags, each paired with a storage backend that depends on the method called.
 * Session bags go through the session cache. Persistent bags go to a database row keyed by life
 * cycle and work item. Scoped bags use an in-memory dictionary. Each method checks its arguments
 * and builds the storage. It then resolves the bag from a provider fetched from the service
 * provider at call time, and calls Initialize with the storage and cache policy. Only then is the
 * bag returned.
 */
using System;
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Meldanix.Workflow.Core.PropertyBags
{
  [DependencyInjected(ServiceLifetime.Singleton, typeof(IPropertyBagProvider))]
  internal class PropertyBagProvider : IPropertyBagProvider
  {
    /// <summary>
    /// The bag providers are resolved through this on every call rather than injected, so each call
    /// goes to the container.
    /// </summary>
    readonly IServiceProvider _serviceProvider;
    readonly IPropertyBagValueProvider _valueProvider;
    readonly IPropertyBagDataAccessProvider _dataAccessProvider;
    readonly ISessionCache _sessionCache;
    readonly IOptions<WorkflowOptions> _options;

    public PropertyBagProvider(IServiceProvider serviceProvider,
                               IPropertyBagValueProvider valueProvider,
                               IPropertyBagDataAccessProvider dataAccessProvider,
                               ISessionCache sessionCache,
                               IOptions<WorkflowOptions> options)
    {
      Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
      Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
      Guard.VerifyArgumentNotNull(dataAccessProvider, nameof(dataAccessProvider));
      Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));
      Guard.VerifyArgumentNotNull(options, nameof(options));

      _serviceProvider = serviceProvider;
      _valueProvider = valueProvider;
      _dataAccessProvider = dataAccessProvider;
      _sessionCache = sessionCache;
      _options = options;
    }

    public ISessionPropertyBag GetSessionPropertyBag(ISession session, PropertyBagCachePolicy cachePolicy = PropertyBagCachePolicy.CacheAndSave)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      // The caller's policy is overwritten here, so session bags always use CacheAndSave whatever
      // value is passed.
      cachePolicy = PropertyBagCachePolicy.CacheAndSave; // Always CacheAndSave
      // This storage reads and writes the user properties that the session cache holds for this
      // session.
      IPropertyBagStorage storage = new PropertyBagStorageSessionCache(session, _sessionCache);
      ISessionPropertyBag propertyBag = _serviceProvider.GetRequiredService<ISessionPropertyBagProvider>().GetPropertyBag();
      propertyBag.Initialize(storage, cachePolicy);
      return propertyBag;
    }

    public IWorkItemPersistentPropertyBag GetWorkItemPersistentPropertyBag(ISession session, long lifeCycleID, IWorkItem workItem, PropertyBagCachePolicy cachePolicy = PropertyBagCachePolicy.CacheAndSave)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      // lifeCycleID must be greater than zero. It becomes the first value of the row key.
      Guard.VerifyArgumentGreaterThanZero(lifeCycleID, nameof(lifeCycleID));
      Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

      // The row identifier packs the life cycle, class ID, work item ID and work item type into
      // the key that selects this work item's row.
      var databaseStorageRowIdentifier = new Workflow.Core.PropertyBags.RowIdentifiers.WorkItemPersistentPropertyBagDatabaseStorageRowIdentifier(lifeCycleID, workItem);
      IPropertyBagStorage storage = new WorkItemPropertyBagDatabaseStorage(session, lifeCycleID, workItem, databaseStorageRowIdentifier, _dataAccessProvider);
      IWorkItemPersistentPropertyBag propertyBag = _serviceProvider.GetRequiredService<IWorkItemPersistentPropertyBagProvider>().GetPropertyBag();
      propertyBag.Initialize(storage, cachePolicy);
      return propertyBag;
    }

    public IScopedPropertyBag CreateScopedPropertyBag(ISession session, PropertyBagCachePolicy cachePolicy = PropertyBagCachePolicy.CacheAndSave)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      // Each call gets fresh in-memory storage, so every scoped bag starts empty and shares
      // nothing with other bags.
      IPropertyBagStorage storage = new PropertyBagStorageScoped();
      IScopedPropertyBag propertyBag = _serviceProvider.GetRequiredService<IScopedPropertyBagProvider>().CreatePropertyBag();
      propertyBag.Initialize(storage, cachePolicy);
      return propertyBag;
    }
  }
}

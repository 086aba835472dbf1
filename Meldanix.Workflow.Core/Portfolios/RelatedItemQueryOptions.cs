using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Portfolios
{
  /// <summary>
  /// Options for collecting the items related to a work item (related documents or portfolio
  /// items). Besides the settings of <see cref="IRelatedItemQueryOptions"/> it carries the document
  /// query that filters related documents and the queue or life cycle IDs of a selected-queue or
  /// selected-life-cycle filter, split into legacy and Unity workflow IDs.
  /// </summary>
  public class RelatedItemQueryOptions : IRelatedItemQueryOptions
  {
    public RelatedItemQueryOptions()
    {
      LegacyQueueOrLifecycleIDs = new List<long>();
      GenericQueueOrLifecycleIDs = new List<long>();
    }

    /// <summary>
    /// Copies every setting of <paramref name="other"/>; the ID lists are copied, the filter query
    /// and the scoped property bag are shared.
    /// </summary>
    public RelatedItemQueryOptions(IRelatedItemQueryOptions other) : this()
    {
      Guard.VerifyArgumentNotNull(other, nameof(other));
      TaskID = other.TaskID;
      TaskName = other.TaskName;
      LifeCycleID = other.LifeCycleID;
      LockItems = other.LockItems;
      IncludeItemsWithReadOnlyKeywords = other.IncludeItemsWithReadOnlyKeywords;
      FilterType = other.FilterType;
      UseIntegratedFilterQuery = other.UseIntegratedFilterQuery;
      ScopedPropertyBag = other.ScopedPropertyBag;
      RespectSecurityKeywords = other.RespectSecurityKeywords;
      Display = other.Display;
      OverrideModificationRights = other.OverrideModificationRights;
      ExcludePrimaryItem = other.ExcludePrimaryItem;
      AllowSecurityOverrides = other.AllowSecurityOverrides;
      if (other is RelatedItemQueryOptions options)
      {
        DocumentFilterQuery = options.DocumentFilterQuery;
        LegacyQueueOrLifecycleIDs.AddRange(options.LegacyQueueOrLifecycleIDs);
        GenericQueueOrLifecycleIDs.AddRange(options.GenericQueueOrLifecycleIDs);
      }
    }

    public long TaskID { get; set; }

    public string TaskName { get; set; }

    public long LifeCycleID { get; set; }

    public bool LockItems { get; set; }

    public bool IncludeItemsWithReadOnlyKeywords { get; set; }

    public RelatedFilterType FilterType { get; set; }

    public bool UseIntegratedFilterQuery { get; set; }

    public IPropertyBag ScopedPropertyBag { get; set; }

    public bool RespectSecurityKeywords { get; set; }

    public bool Display { get; set; }

    public bool OverrideModificationRights { get; set; }

    public bool ExcludePrimaryItem { get; set; }

    public bool AllowSecurityOverrides { get; set; }

    /// <summary>
    /// The document query that related documents must also match; null for none.
    /// </summary>
    public DocumentQuery DocumentFilterQuery { get; set; }

    /// <summary>
    /// The legacy workflow queue (or life cycle) IDs of the filter.
    /// </summary>
    public List<long> LegacyQueueOrLifecycleIDs { get; private set; }

    /// <summary>
    /// The Unity workflow queue (or life cycle) IDs of the filter.
    /// </summary>
    public List<long> GenericQueueOrLifecycleIDs { get; private set; }

    /// <summary>
    /// Sorts the filter IDs into the legacy and the Unity lists: queue IDs for a selected-queue
    /// filter, life cycle IDs otherwise. An ID that names no queue or life cycle is dropped.
    /// </summary>
    public void SetFilterIds(Session session, IEnumerable<long> filterIds)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(filterIds, nameof(filterIds));
      LegacyQueueOrLifecycleIDs.Clear();
      GenericQueueOrLifecycleIDs.Clear();
      foreach (long id in filterIds)
      {
        bool? isUnity;
        if (FilterType == RelatedFilterType.SelectedQueue)
        {
          isUnity = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IQueueProvider>()
            .GetQueue(session.DataSourceName, id)?.IsUnityLifeCycle;
        }
        else
        {
          isUnity = Meldanix.Common.Core.ServiceProvider.GetRequiredService<ILifeCycleProvider>()
            .GetLifeCycle(session.DataSourceName, id)?.IsUnityLifeCycle;
        }

        if (isUnity == true)
        {
          GenericQueueOrLifecycleIDs.Add(id);
        }
        else if (isUnity == false)
        {
          LegacyQueueOrLifecycleIDs.Add(id);
        }
      }
    }
  }
}

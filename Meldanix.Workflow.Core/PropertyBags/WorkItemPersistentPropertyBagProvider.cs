/*
 * Builds a work item bag from the injected value and changes providers. Each call returns a new,
 * unbound instance; nothing ties it to a work item at this point.
 */
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.PropertyBags
{
  /// <summary>
  /// Gives a work item bag; PropertyBagProvider gives it the work item and lifecycle's storage.
  /// </summary>
  [DependencyInjected(ServiceLifetime.Singleton, typeof(IWorkItemPersistentPropertyBagProvider))]
  internal class WorkItemPersistentPropertyBagProvider : IWorkItemPersistentPropertyBagProvider
  {
    /// <summary>
    /// These providers are shared by every bag this singleton returns.
    /// </summary>
    readonly IPropertyBagValueProvider _valueProvider;
    readonly IPropertyBagChangesProvider _changesProvider;

    public WorkItemPersistentPropertyBagProvider(IPropertyBagValueProvider valueProvider, IPropertyBagChangesProvider changesProvider)
    {
      Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
      Guard.VerifyArgumentNotNull(changesProvider, nameof(changesProvider));
      _valueProvider = valueProvider;
      _changesProvider = changesProvider;
    }

    public IWorkItemPersistentPropertyBag GetPropertyBag()
    {
      // The bag reads LifeCycleID and WorkItem from its storage, so until it has work item
      // storage, they read 0 and null.
      return new WorkItemPersistentPropertyBag(_valueProvider, _changesProvider);
    }
  }
}

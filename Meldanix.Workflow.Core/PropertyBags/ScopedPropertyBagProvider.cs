/*
 * Hands out a new scoped bag on every call, built from the injected value and changes providers.
 * Nothing is cached here, so each caller gets its own instance.
 */
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.PropertyBags
{
  /// <summary>
  /// Each call makes a new scoped bag; PropertyBagProvider gives it its storage.
  /// </summary>
  [DependencyInjected(ServiceLifetime.Singleton, typeof(IScopedPropertyBagProvider))]
  internal class ScopedPropertyBagProvider : IScopedPropertyBagProvider
  {
    /// <summary>
    /// Every bag this singleton makes shares these two provider instances.
    /// </summary>
    readonly IPropertyBagValueProvider _valueProvider;
    readonly IPropertyBagChangesProvider _changesProvider;

    public ScopedPropertyBagProvider(IPropertyBagValueProvider valueProvider, IPropertyBagChangesProvider changesProvider)
    {
      Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
      Guard.VerifyArgumentNotNull(changesProvider, nameof(changesProvider));
      _valueProvider = valueProvider;
      _changesProvider = changesProvider;
    }

    public IScopedPropertyBag CreatePropertyBag()
    {
      // The returned bag has no storage of its own; its contents depend on the storage it is given
      // later.
      return new ScopedPropertyBag(_valueProvider, _changesProvider);
    }
  }
}

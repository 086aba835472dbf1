/*
 * Builds a session bag from the injected value and changes providers. Despite the Get name,
 * nothing is looked up or cached, and each call returns a new instance.
 */
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.PropertyBags
{
  /// <summary>
  /// Gives a session bag; PropertyBagProvider gives it the session's storage.
  /// </summary>
  [DependencyInjected(ServiceLifetime.Singleton, typeof(ISessionPropertyBagProvider))]
  internal class SessionPropertyBagProvider : ISessionPropertyBagProvider
  {
    /// <summary>
    /// These providers are shared by every bag this singleton returns.
    /// </summary>
    readonly IPropertyBagValueProvider _valueProvider;
    readonly IPropertyBagChangesProvider _changesProvider;

    public SessionPropertyBagProvider(IPropertyBagValueProvider valueProvider, IPropertyBagChangesProvider changesProvider)
    {
      Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
      Guard.VerifyArgumentNotNull(changesProvider, nameof(changesProvider));
      _valueProvider = valueProvider;
      _changesProvider = changesProvider;
    }

    public ISessionPropertyBag GetPropertyBag()
    {
      // Two calls give two different objects, so bags from the same session cannot be told apart
      // by reference.
      return new SessionPropertyBag(_valueProvider, _changesProvider);
    }
  }
}

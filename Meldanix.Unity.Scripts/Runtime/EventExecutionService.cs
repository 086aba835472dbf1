using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime
{
  /// <summary>
  /// Provides access to the multi-appdomain services.
  /// </summary>
  /// <seealso cref="ImmortalMarshalByRefObject" />
  internal abstract class EventExecutionService : ImmortalMarshalByRefObject
  {
    /// <summary>
    /// Creates a new <see cref="EventExecutionContext"/> instance.
    /// </summary>
    /// <returns>A new <see cref="EventExecutionContext"/> instance.</returns>
    public abstract EventExecutionContext CreateEventExecutionContext();

    /// <summary>
    /// Gets access the application's scoped configuration settings
    /// </summary>
    /// <returns>A new <see cref="ApplicationConfigurationAccess"/> instance.</returns>
    public abstract ApplicationConfigurationAccess AccessApplicationConfiguration();

    /// <summary>
    /// Gets access the session's configuration settings
    /// </summary>
    /// <returns>A new <see cref="SessionConfigurationAccess"/> instance.</returns>
    public abstract SessionConfigurationAccess AccessSessionConfiguration();
  }
}

/*
 * Looks up a timer by ID in the list returned by the static Timer.GetAllTimers for a data source,
 * returning null for ID 0 before any lookup.
 */
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Providers
{
  [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(ITimerProvider))]
  internal class TimerProvider : ITimerProvider
  {
    public ITimer GetTimer(string dataSourceName, long id)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));
      if (id == 0L)
        return (ITimer) null;
      return Timer.GetAllTimers(dataSourceName).Find(id);
    }
  }
}

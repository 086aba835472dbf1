using System;

namespace Meldanix.Core.FHIR.PerformanceCounters.Providers
{
  /// <summary>
  /// Times or counts one operation: created when the operation starts, it records into its
  /// performance counters when disposed.
  /// </summary>
  public interface IPerformanceCounterTicker : IDisposable
  {
  }
}

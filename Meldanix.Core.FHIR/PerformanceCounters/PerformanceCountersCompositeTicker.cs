using Meldanix.Core.FHIR.PerformanceCounters.Providers;
using Meldanix.Common;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.FHIR.PerformanceCounters
{
  /// <summary> A composite performance counters ticker. </summary>
  public class PerformanceCountersCompositeTicker : IPerformanceCounterTicker
  {
    /// <summary>
    /// Child tickers are disposed in enumeration order. The enumerable is kept as given, so a
    /// lazily evaluated sequence is enumerated only at dispose time.
    /// </summary>
    private readonly IEnumerable<IPerformanceCounterTicker> _performanceCounterTickers;
    private bool _disposed;

    /// <summary> Initializes a new instance of the PerformanceCountersCompositeTicker class. </summary>
    /// <param name="performanceCounterTickers"> A group of performance counter tickers.</param>
    public PerformanceCountersCompositeTicker(IEnumerable<IPerformanceCounterTicker> performanceCounterTickers)
    {
      Guard.VerifyArgumentNotNull(performanceCounterTickers, nameof(performanceCounterTickers));
      _performanceCounterTickers = performanceCounterTickers;
    }

    /// <inheritdoc />
    public void Dispose()
    {
      Dispose(true);
    }

    /// <inheritdoc />
    protected virtual void Dispose(bool disposing)
    {
      try
      {
        // Only the first Dispose takes effect, so each child is disposed at most once through this
        // composite.
        if (_disposed)
        {
          return;
        }

        if (disposing)
        {
          foreach (var performanceCounterTicker in _performanceCounterTickers)
          {
            performanceCounterTicker.Dispose();
          }
        }

        _disposed = true;
      }
      catch (Exception)
      {
        // We have explicitly decided to swallow all counter exceptions
      }
    }
  }
}

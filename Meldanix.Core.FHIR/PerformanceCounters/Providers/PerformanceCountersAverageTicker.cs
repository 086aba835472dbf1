using Meldanix.Common;
using System;
using System.Diagnostics;

namespace Meldanix.Core.FHIR.PerformanceCounters.Providers
{
  /// <summary> A performance counters average ticker.
  ///           This performance counter times a `using` or a `using async` statement.</summary>
  /// <seealso cref="IPerformanceCounterTicker"/>
  public class PerformanceCountersAverageTicker : IPerformanceCounterTicker
  {
    private readonly PerformanceCounterInstance _averageCounter;
    private readonly PerformanceCounterInstance _averageBaseCounter;
    private Stopwatch _stopwatch;
    private bool _disposed;

    #region Constructors

    /// <summary> Initializes a new instance of the PerformanceCountersAverageTicker class. </summary>
    /// <param name="averageCounter"> A performance counter instance used to track the average.</param>
    /// <param name="averageBaseCounter"> A performance counter instance used to provide the averages base.</param>
    public PerformanceCountersAverageTicker(PerformanceCounterInstance averageCounter, PerformanceCounterInstance averageBaseCounter)
    {
      Guard.VerifyArgumentNotNull(averageCounter, nameof(averageCounter));
      Guard.VerifyArgumentNotNull(averageBaseCounter, nameof(averageBaseCounter));

      _averageCounter = averageCounter;
      _averageBaseCounter = averageBaseCounter;
      _stopwatch = Stopwatch.StartNew();
    }

    #endregion Constructors

    #region Methods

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
        if (_disposed)
        {
          return;
        }

        if (disposing)
        {
          // Elapsed time runs from construction to the first Dispose.
          _stopwatch.Stop();

          var elapsed = _stopwatch.ElapsedMilliseconds;

          _averageCounter.IncrementBy(elapsed);
          // Adding 100 to the base offsets the ×100 that RawFraction applies when displayed, so
          // the counter reads average milliseconds. For example, three calls of 20, 30 and 40 ms
          // give 90/300 × 100 = 30 ms.
          _averageBaseCounter.IncrementBy(100);
        }

        // Set only after the counters are updated. If an update throws, the exception is swallowed
        // and a later Dispose tries again.
        _disposed = true;
      }
      catch (Exception)
      {
        // We have explicitly decided to swallow all counter exceptions
      }
    }

    #endregion Methods
  }
}

using Meldanix.Common;
using System;

namespace Meldanix.Core.FHIR.PerformanceCounters.Providers
{
  /// <summary> A performance counters count ticker.
  ///           This performance counter counts the occurances of the using statement.</summary>
  /// <seealso cref="IPerformanceCounterTicker"/>
  public class PerformanceCountersCountTicker : IPerformanceCounterTicker
  {
    private readonly PerformanceCounterInstance _countCounter;
    private bool _disposed;

    #region Constructors

    /// <summary> Initializes a new instance of the PerformanceCountersCountTicker class. </summary>
    /// <param name="countCounter"> A performance counter instance.</param>
    public PerformanceCountersCountTicker(PerformanceCounterInstance countCounter)
    {
      Guard.VerifyArgumentNotNull(countCounter, nameof(countCounter));

      _countCounter = countCounter;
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
          // The count is taken at dispose time, so an operation counts only when its using block
          // is exited. A second Dispose adds nothing.
          _countCounter.Increment();
        }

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

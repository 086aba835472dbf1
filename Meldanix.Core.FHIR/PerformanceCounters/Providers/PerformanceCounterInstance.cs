using Meldanix.Common;
using Microsoft.Owin.Logging;
using System;
using System.Diagnostics;

namespace Meldanix.Core.FHIR.PerformanceCounters.Providers
{
  /// <summary> Creates Performance Counter Instance.  Allows the creation of performance counters to enable counting,
  /// averaging and timing of individual events.</summary>
  public class PerformanceCounterInstance
  {
    private PerformanceCounter _performanceCounter;
    /// <summary>
    /// Every counter in the category shares this single instance name.
    /// </summary>
    private const string _counterInstanceName = "FHIR Performance Counters";

    #region Constructors

    /// <summary> Initializes a new instance of the Meldanix.Core.FHIR.PerformanceCounters.Providers.PerformanceCounterInstance 
    /// class using the specified category name, counter name and logger.</summary>
    public PerformanceCounterInstance(string categoryName, string counterName, ILogger logger)
    {
      Guard.VerifyArgumentNotNull(logger, nameof(logger));

      try
      {
        // The final false opens the counter as writable, which Increment and IncrementBy need.
        // This throws if the category or counter is not registered.
        _performanceCounter = new PerformanceCounter(categoryName, counterName, _counterInstanceName, false);
      }
      catch (Exception ex)
      {
        var errMsg = "Unable to Create Performance Counters Instance for " + counterName;
        logger.WriteError(errMsg, ex);
        // A null counter turns Increment and IncrementBy into no-ops, so callers never need to
        // check whether the counter exists.
        _performanceCounter = null;
      }
    }

    #endregion Constructors

    #region Methods

    /// <summary> Return instance.</summary>
    /// <returns> The instance.</returns>
    public PerformanceCounter GetInstance()
    {
      // Can return null when the counter could not be opened.
      return _performanceCounter;
    }

    /// <summary> Increments this object count by 1.</summary>
    public void Increment()
    {
      _performanceCounter?.Increment();
    }

    /// <summary> Increments this object count by a value.</summary>
    /// <param name="value"> The value.</param>
    public void IncrementBy(long value)
    {
      _performanceCounter?.IncrementBy(value);
    }

    #endregion Methods
  }
}

/*
 * Registers a Windows performance counter category for the FHIR service and hands out wrappers for
 * named counters in it. The constructor gets a logger and then tries to create the multi-instance
 * category with its full counter list. Any failure there is logged and swallowed, so construction
 * still succeeds. GetPerformanceCounterInstance builds a PerformanceCounterInstance for a counter
 * name in the same category, and that wrapper becomes a no-op if the counter cannot be opened.
 * Providers look counters up by the exact names declared here, so each name must be identical in
 * both places.
 */
using System;
using System.Diagnostics;
using Meldanix.Common;
using Meldanix.Core.FHIR.PerformanceCounters.Providers;
using Microsoft.Owin.Logging;

namespace Meldanix.Core.FHIR.PerformanceCounters
{
  /// <summary>
  /// Creates Performance Counters under Product specific category name
  /// </summary>
  public class PerformanceCounters : IPerformanceCounters
  {
    private readonly ILogger _logger;
    /// <summary>
    /// This name is shared by category creation and every counter lookup. Renaming it moves all
    /// counters to a new category, which is created the next time this class is constructed.
    /// </summary>
    private const string _categoryName = "Meldanix - FHIR";
    private const string _categoryHelp = "Monitor Meldanix FHIR Performance";
    private const string _counterInstanceName = "FHIR Performance Counters";

    /// <summary>
    /// Constructor of the class
    /// </summary>
    /// <param name="loggerFactory"></param>
    public PerformanceCounters(ILoggerFactory loggerFactory)
    {
      // A null factory leaves _logger null, so the guard on the next line rejects it instead of a
      // later call failing.
      _logger = loggerFactory?.Create("PerformanceCounters");
      Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
      // Category setup runs during construction, before any counter can be fetched.
      CreatePerformanceCounters(_categoryName);
    }

    /// <summary>
    /// Gets the Performance Counter instance
    /// </summary>
    /// <param name="counterName"></param>
    /// <returns></returns>
    public PerformanceCounterInstance GetPerformanceCounterInstance(string counterName)
    {
      // Each call makes a new wrapper and opens the counter again; nothing is cached here.
      return new PerformanceCounterInstance(_categoryName, counterName, _logger);
    }

    #region Private Methods

    /// <summary>
    /// Create Performance Counters if not already created
    /// </summary>
    /// <param name="categoryName"></param>
    private void CreatePerformanceCounters(string categoryName)
    {
      try
      {
        // An existing category is kept as it is and its counter set is not compared with the list
        // below. Counters added to the list therefore only appear where the category is created
        // for the first time, or after it has been deleted.
        if (PerformanceCounterCategory.Exists(categoryName))
        {
          _logger.WriteInformation("FHIR Performance Counter Category is Not Created. Counter Category 'Meldanix - FHIR' already exists");
          return;
        }

        // Each RawFraction counter is directly followed by its RawBase counter, because Windows
        // ties a base counter to the counter just before it. Windows shows a RawFraction as value
        // divided by base, times 100. The average ticker adds elapsed milliseconds to the fraction
        // and 100 to the base, so calls of 20, 30 and 40 ms give 90 / 300 × 100 = 30 ms. The
        // NumberOfItems32 counters are plain totals raised by one per count ticker.
        var colData = new CounterCreationDataCollection
        {
          new CounterCreationData("Average Basic Authentication Time(ms)",
            "Average Basic Authentication Counter",
            PerformanceCounterType.RawFraction),
          new CounterCreationData("Average Basic Authentication Time Base",
            "Average Base Basic Authentication Counter",
            PerformanceCounterType.RawBase),
          new CounterCreationData("Average OAuth2 Authentication Time(ms)",
            "Average OAuth2 Authentication Counter",
            PerformanceCounterType.RawFraction),
          new CounterCreationData("Average OAuth2 Authentication Time Base",
            "Average Base OAuth2 Authentication Counter",
            PerformanceCounterType.RawBase),
          new CounterCreationData("Average Authorization Time(ms)",
            "Average Authorization Counter",
            PerformanceCounterType.RawFraction),
          new CounterCreationData("Average Authorization Time Base",
            "Average Base Authorization Counter",
            PerformanceCounterType.RawBase),
          new CounterCreationData("Binary GET - Average time(ms)",
            "Average Binary GET Counter",
            PerformanceCounterType.RawFraction),
          new CounterCreationData("Average time for Binary GET Base",
            "Average Base Binary GET Counter",
            PerformanceCounterType.RawBase),
          new CounterCreationData("Binary GET - Total Requests(Success)",
            "Total Binary GET requests with success response",
            PerformanceCounterType.NumberOfItems32),
          new CounterCreationData("Binary GET - Total Requests(Fail)",
            "Total Binary GET requests with failed response",
            PerformanceCounterType.NumberOfItems32),
          new CounterCreationData("DocumentReference POST - Average time(ms)",
            "Average DocumentReference POST Counter",
            PerformanceCounterType.RawFraction),
          new CounterCreationData("Average time for DocumentReference POST Base",
            "Average Base DocumentReference POST Counter",
            PerformanceCounterType.RawBase),
          new CounterCreationData("DocumentReference POST - Total Requests(Success)",
            "Total DocumentReference POST requests with success response",
            PerformanceCounterType.NumberOfItems32),
          new CounterCreationData("DocumentReference POST - Total Requests(Fail)",
            "Total DocumentReference POST requests with failed response",
            PerformanceCounterType.NumberOfItems32),
          new CounterCreationData("DocumentReference POST - Avg. Document Size(bytes)",
            "Average Document Size in DocumentReference POST requests",
            PerformanceCounterType.RawFraction),
          new CounterCreationData("Average Document Size for POST Requests Base",
            "Average Base DocumentReference POST - Document Size Counter",
            PerformanceCounterType.RawBase),
          new CounterCreationData("DocumentReference POST - Avg. time for Store Document Query (Database Insert)(ms)",
            "Average Database Store Operation Time Counter",
            PerformanceCounterType.RawFraction),
          new CounterCreationData("Average time for Store Document Query (Database Insert) Base",
            "Average Base Database Store Operation Time Counter",
            PerformanceCounterType.RawBase),
          new CounterCreationData("DocumentReference PUT - Average time(ms)",
            "Average DocumentReference PUT Counter",
            PerformanceCounterType.RawFraction),
          new CounterCreationData("Average time for DocumentReference PUT Base",
            "Average Base DocumentReference PUT Counter",
            PerformanceCounterType.RawBase),
          new CounterCreationData("DocumentReference PUT - Total Requests(Success)",
            "Total DocumentReference PUT requests with success response",
            PerformanceCounterType.NumberOfItems32),
          new CounterCreationData("DocumentReference PUT - Total Requests(Fail)",
            "Total DocumentReference PUT requests with failed response",
            PerformanceCounterType.NumberOfItems32),
          new CounterCreationData("DocumentReference PUT - Avg. Document Size(bytes)",
            "Average Document Size in DocumentReference PUT requests",
            PerformanceCounterType.RawFraction),
          new CounterCreationData("Average Document Size for PUT Requests Base",
            "Average Base DocumentReference PUT - Document Size Counter",
            PerformanceCounterType.RawBase),
          new CounterCreationData("DocumentReference PUT - Avg. time for Update Document Query (Database Update)(ms)",
            "Average Database Update Operation Time Counter",
            PerformanceCounterType.RawFraction),
          new CounterCreationData("Average time for Update Document Query (Database Update) Base",
            "Average Base Database Update Operation Time Counter",
            PerformanceCounterType.RawBase),
          new CounterCreationData("DocumentReference GET - Average time(ms)",
            "Average DocumentReference GET Counter",
            PerformanceCounterType.RawFraction),
          new CounterCreationData("Average time for DocumentReference GET Base",
            "Average Base DocumentReference GET Counter",
            PerformanceCounterType.RawBase),
          new CounterCreationData("DocumentReference GET - Total Requests(Success)",
            "Total DocumentReference GET requests with success response",
            PerformanceCounterType.NumberOfItems32),
          new CounterCreationData("DocumentReference GET - Total Requests(Fail)",
            "Total DocumentReference GET requests with failed response",
            PerformanceCounterType.NumberOfItems32),
          new CounterCreationData("DocumentReference DELETE - Average time(ms)",
            "Average DocumentReference DELETE Counter",
            PerformanceCounterType.RawFraction),
          new CounterCreationData("Average time for DocumentReference DELETE Base",
            "Average Base DocumentReference DELETE Counter",
            PerformanceCounterType.RawBase),
          new CounterCreationData("DocumentReference DELETE - Total Requests",
            "Total DocumentReference DELETE requests",
            PerformanceCounterType.NumberOfItems32),
          new CounterCreationData("DocumentReference DELETE - Total Requests(Actionable-Valid Id)",
            "Total Valid DocumentReference DELETE requests",
            PerformanceCounterType.NumberOfItems32),
          new CounterCreationData("DocumentReference DELETE - Avg. time for Purge Document Query (Database Delete)(ms)",
            "Average Database Delete Operation Time Counter",
            PerformanceCounterType.RawFraction),
          new CounterCreationData("Average time for Purge Document Query (Database Delete) Base",
            "Average Base Database Delete Operation Time Counter",
            PerformanceCounterType.RawBase)
        };

        // MultiInstance means values are kept under a named instance; PerformanceCounterInstance
        // opens the instance "FHIR Performance Counters" as writable. Creating a category requires
        // administrative rights, and without them the catch below handles the failure.
        PerformanceCounterCategory.Create(categoryName,
          _categoryHelp,
          PerformanceCounterCategoryType.MultiInstance,
          colData);
      }
      catch (Exception ex)
      {
        // The error is logged and not rethrown, so the service runs without counters. Each later
        // PerformanceCounterInstance then logs its own failure to open and ignores increments.
        const string errMsg = "Unable to Create Performance Counters";
        _logger.WriteError(errMsg, ex);
      }
    }
    #endregion

  }
}

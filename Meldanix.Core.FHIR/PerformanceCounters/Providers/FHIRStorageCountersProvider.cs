/*
 * Supplies the tickers that time the database store, update and purge steps of DocumentReference
 * requests. The constructor looks up seven counters by name, once per provider. Each Get method
 * wraps them in a new ticker whose timing starts when it is created and is recorded when it is
 * disposed.
 */
using System.Collections.Generic;
using Meldanix.Common;

namespace Meldanix.Core.FHIR.PerformanceCounters.Providers
{
	/// <summary> A fhirstorage counters provider. This class cannot be inherited. </summary>
	/// <seealso cref="T:Meldanix.Core.FHIR.PerformanceCounters.Providers.IFHIRStorageCountersProvider"/>
	internal sealed class FHIRStorageCountersProvider : IFHIRStorageCountersProvider
	{
		private readonly IPerformanceCounters _performanceCounters;

		/// <summary>
		/// Each average counter is paired with its base counter, and a ticker updates both together
		/// so the displayed average stays consistent.
		/// </summary>
		private readonly PerformanceCounterInstance _storeDocumentAverageCounter;
		private readonly PerformanceCounterInstance _storeDocumentAverageBaseCounter;

		private readonly PerformanceCounterInstance _updateDocumentAverageCounter;
		private readonly PerformanceCounterInstance _updateDocumentAverageBaseCounter;

		private readonly PerformanceCounterInstance _purgeDocumentAverageCounter;
		private readonly PerformanceCounterInstance _purgeDocumentAverageBaseCounter;
    private readonly PerformanceCounterInstance _purgeDocumentSuccessCountCounter;

		#region Constructors

		/// <summary> Initializes a new instance of the FHIRStorageCountersProvider class. </summary>
		/// <param name="performanceCounters"> A group of performance counters.</param>
		public FHIRStorageCountersProvider(IPerformanceCounters performanceCounters)
		{
			Guard.VerifyArgumentNotNull(performanceCounters, nameof(performanceCounters));

			_performanceCounters = performanceCounters;

			// The fields are still null at this point, so each lookup runs once per provider and
			// every ticker it hands out shares these wrappers. The names must match those
			// registered in PerformanceCounters exactly; otherwise the wrapper logs an error and
			// counts nothing.
			_storeDocumentAverageCounter = _storeDocumentAverageCounter ?? _performanceCounters.GetPerformanceCounterInstance("DocumentReference POST - Avg. time for Store Document Query (Database Insert)(ms)");
			_storeDocumentAverageBaseCounter = _storeDocumentAverageBaseCounter ?? _performanceCounters.GetPerformanceCounterInstance("Average time for Store Document Query (Database Insert) Base");
			_updateDocumentAverageCounter = _updateDocumentAverageCounter ?? _performanceCounters.GetPerformanceCounterInstance("DocumentReference PUT - Avg. time for Update Document Query (Database Update)(ms)");
			_updateDocumentAverageBaseCounter = _updateDocumentAverageBaseCounter ?? _performanceCounters.GetPerformanceCounterInstance("Average time for Update Document Query (Database Update) Base");
			_purgeDocumentAverageCounter = _purgeDocumentAverageCounter ?? _performanceCounters.GetPerformanceCounterInstance("DocumentReference DELETE - Avg. time for Purge Document Query (Database Delete)(ms)");
			_purgeDocumentAverageBaseCounter = _purgeDocumentAverageBaseCounter ?? _performanceCounters.GetPerformanceCounterInstance("Average time for Purge Document Query (Database Delete) Base");
			// This total rises by one for each purge ticker disposed. It is separate from the
			// overall DELETE total that is also registered in the category.
			_purgeDocumentSuccessCountCounter = _purgeDocumentSuccessCountCounter ?? _performanceCounters.GetPerformanceCounterInstance("DocumentReference DELETE - Total Requests(Actionable-Valid Id)");
		}

		#endregion Constructors

		#region Properties

		/// <inheritdoc />
		public IPerformanceCounterTicker GetStoreDocumentCounterInstances()
		{
			// The stopwatch starts here, so the ticker should be created right before the insert.
			// Disposing it adds the elapsed milliseconds to the average and 100 to its base.
			return new PerformanceCountersAverageTicker(_storeDocumentAverageCounter, _storeDocumentAverageBaseCounter);
		}

		/// <inheritdoc />
		public IPerformanceCounterTicker GetUpdateDocumentCounterInstances()
		{
			return new PerformanceCountersAverageTicker(_updateDocumentAverageCounter, _updateDocumentAverageBaseCounter);
		}

		/// <inheritdoc />
		public IPerformanceCounterTicker GetPurgeDocumentCounterInstances()
		{
      // Disposing the composite disposes both tickers in list order: the first records the purge
      // time and the second adds one to the valid-id DELETE total. Any exception in either is
      // swallowed.
      return new PerformanceCountersCompositeTicker(new List<IPerformanceCounterTicker>
        {
          new PerformanceCountersAverageTicker(_purgeDocumentAverageCounter, _purgeDocumentAverageBaseCounter),
          new PerformanceCountersCountTicker(_purgeDocumentSuccessCountCounter)
        });
		}

		#endregion Properties
	}
}

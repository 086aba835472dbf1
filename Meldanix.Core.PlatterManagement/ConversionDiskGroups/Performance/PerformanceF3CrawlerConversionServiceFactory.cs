/*
 * Builds conversion services that count successful and failed conversions for one crawler task.
 * Each call gets a fresh service from the wrapped factory and pairs it with a new metrics
 * aggregator. That aggregator starts its own one-minute logging timer under the factory's task ID.
 * The caller owns the returned service: disposing it disposes both the inner service and the
 * aggregator, which stops that timer.
 */
using Meldanix.Logging;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Performance
{
	/// <summary>
	/// Factory for creating performance logging F3 conversion service objects.
	/// </summary>
	internal class PerformanceF3CrawlerConversionServiceFactory : IF3CrawlerConversionServiceFactory
	{
		private readonly IF3CrawlerConversionServiceFactory _crawlerConversionServiceFactory;
		private readonly MeldanixLoggerProvider _meldanixLoggerProvider;
		private readonly long _taskId;
		
		public PerformanceF3CrawlerConversionServiceFactory(IF3CrawlerConversionServiceFactory crawlerConversionServiceFactory,
			MeldanixLoggerProvider meldanixLoggerProvider, long taskId)
		{
			_crawlerConversionServiceFactory = crawlerConversionServiceFactory;
			_meldanixLoggerProvider = meldanixLoggerProvider;
			_taskId = taskId;
		}

		/// <summary>
		/// Gets an instance of a <see cref="IF3CrawlerConversionService" />.
		/// </summary>
		public IF3CrawlerConversionService GetF3CrawlerConversionService()
		{
			var innerService = _crawlerConversionServiceFactory.GetF3CrawlerConversionService();
			var metricsAggregator = new CrawlerPerformanceMetricsAggregator(_taskId, _meldanixLoggerProvider.GetMeldanixLogger());
			return new PerformanceF3CrawlerConversionService(innerService, metricsAggregator);
		}
	}
}

using System;
using System.Threading;
using Microsoft.Extensions.Logging;
using Meldanix.Logging;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Performance
{
	/// <summary>
	/// Aggregates performance logging for a crawler. Logs aggregated results at a cadence.
	/// Designed to log every minute but should be flexible.
	/// </summary>
	internal class CrawlerPerformanceMetricsAggregator : ICrawlerPerformanceMetricsAggregator, IDisposable
	{
		private const int DefaultTimerDelayMs = 60000;
		private const string LogTemplateString = "Crawler {CrawlerTaskId} Conversions - Successful: {Successes}, Failed: {Failures}";

		private readonly long _crawlerTaskId;
		private readonly ILogger _logger;
		private readonly Timer _timer;

		private long _successfulConversions;
		private long _failedConversions;
		private bool _disposedValue;

		public CrawlerPerformanceMetricsAggregator(long crawlerTaskId, ILogger logger)
			: this(crawlerTaskId, logger, DefaultTimerDelayMs)
		{
		}

		protected CrawlerPerformanceMetricsAggregator(long crawlerTaskId, ILogger logger, int timerDelayMs)
		{
			_crawlerTaskId = crawlerTaskId;
			_logger = logger;
			// The first log runs one delay after construction, then repeats at the same interval;
			// with the default that is every 60000 ms.
			_timer = new Timer(LogAggregatedMetrics, null, timerDelayMs, timerDelayMs);
		}

		/// <summary>
		/// Reports that a F3 document has successfully converted.
		/// </summary>
		public void ReportSuccessfulDocumentConversion()
		{
			// Increments are atomic because reports can arrive from any thread while the timer
			// callback is reading.
			Interlocked.Increment(ref _successfulConversions);
		}

		/// <summary>
		/// Reports that a F3 document has failed to convert.
		/// </summary>
		public void ReportFailedDocumentConversion()
		{
			Interlocked.Increment(ref _failedConversions);
		}

		#region Internal

		/// <summary>
		/// Logs metrics that have been aggregated since the last time LogAggregatedMetrics was called.
		/// </summary>
		/// <param name="timerState">null</param>
		internal void LogAggregatedMetrics(object timerState)
		{
			// Take the current data and reset the counters
			long successfulConversions = Interlocked.Exchange(ref _successfulConversions, 0);
			// The two counters are swapped out one after another, not together, so a report
			// landing between them is counted in the next interval.
			long failedConversions = Interlocked.Exchange(ref _failedConversions, 0);

			_logger.LogWithProfile(
				LogLevel.Information,
				"F3ProcessorPerformance",
				LogTemplateString,
				_crawlerTaskId,
				successfulConversions,
				failedConversions);
		}
		#endregion

		#region IDisposable Support
		/// <summary>
		/// Only the timer needs releasing; counts still pending at disposal are never logged.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{
					// Dispose timer. This will eliminate the possibility of
					// LogAggregatedMetrics being called after we've Disposed of our parent.
					_timer?.Dispose();
				}
				_disposedValue = true;
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}

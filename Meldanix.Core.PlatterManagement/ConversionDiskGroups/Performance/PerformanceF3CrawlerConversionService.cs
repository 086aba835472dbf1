using System;
using FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Performance
{
	/// <summary>
	/// A conversion service that will record performance statistics about how successful conversion results are.
	/// </summary>
	internal class PerformanceF3CrawlerConversionService : IF3CrawlerConversionService, IDisposable
	{
		private readonly IF3CrawlerConversionService _wrappedConversionService;
		private readonly ICrawlerPerformanceMetricsAggregator _metricsAggregator;
		private bool _disposedValue;

		public PerformanceF3CrawlerConversionService(IF3CrawlerConversionService wrappedConversionService,
			ICrawlerPerformanceMetricsAggregator metricsAggregator)
		{
			_wrappedConversionService = wrappedConversionService;
			_metricsAggregator = metricsAggregator;
		}

		/// <summary>
		/// Processes this queued document for conversion.
		/// </summary>
		/// <param name="queuedDocument">The queued document.</param>
		/// <returns>A result indicating the success status of processing the queued document.</returns>
		public ProcessQueuedDocumentResult ProcessQueuedDocument(tpcfdocqueue queuedDocument)
		{
			// The inner result is passed through unchanged; only Success and Failure are counted,
			// and any other result is left out of both totals.
			ProcessQueuedDocumentResult documentResult = _wrappedConversionService.ProcessQueuedDocument(queuedDocument);

			switch (documentResult)
			{
				case ProcessQueuedDocumentResult.Success:
					_metricsAggregator.ReportSuccessfulDocumentConversion();
					break;
				case ProcessQueuedDocumentResult.Failure:
					_metricsAggregator.ReportFailedDocumentConversion();
					break;
				default:
				break;
			}

			return documentResult;
		}

		#region IDisposable Support
		/// <summary>
		/// Disposing this wrapper also disposes the wrapped service and the aggregator, so it owns
		/// both.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{
					_wrappedConversionService?.Dispose();
					_metricsAggregator?.Dispose();
				}
				_disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}

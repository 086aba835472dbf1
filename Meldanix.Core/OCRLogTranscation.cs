using System;
using Meldanix.Common;
using Meldanix.Common.DataCapture;

namespace Meldanix.Core
{
	/// <summary>
	/// Collects OCR failure entries for one document revision and rendition, and rates pages
	/// against the total page count.
	/// </summary>
	public class OCRLogTranscation : IDisposable
	{
		#region Object Methodology

		/// <summary>
		/// Creates a new instance of the OCRLogTransaction class.
		/// </summary>
		/// <param name="dataSourceName">The datasource name</param>
		/// <param name="documentID">The system-defined unique identifier 
		/// for the document log data provided here.</param>
		/// <param name="revisionID">The system-defined revision identifier
		/// for the document log data provided here.</param>
		/// <param name="renditionID">The system-defined rendition identifier
		/// for the document log data provided here.</param>
		/// <param name="context">The product context to associate to the found log data.</param>
		public OCRLogTranscation(string dataSourceName, long documentID, long revisionID, long renditionID, ProductContext context)
		{
			// The total page count starts at 0, so SetTotalNumberOfPages must be called before any
			// rate, message or entry.
			_dataSourceName = dataSourceName;
			_documentID		= documentID;
			_revisionID		= revisionID;
			_renditionID	= renditionID;
			_context		= context;
		}

		#endregion

		#region Member Variables

		private long _documentID = 0;
		private long _revisionID = 0;
		private long _renditionID = 0;
		private ProductContext _context;
		private string _dataSourceName = string.Empty;
		/// <summary>
		/// Each entry counts as one failed page; adding twice for the same page lowers the rate
		/// twice.
		/// </summary>
		private OCRLogList _logEntries = new OCRLogList();
		private int _totalNumberOfPages = 0;
		private bool _isDisposed = false;
		private const string TraceMessageFormatString = "{0:0.00}% ({1}) of pages succeeded OCR and identified text for document ({2}) revision ({3}) on rendition ({4}).";

		#endregion

		#region Public operations

		/// <summary>
		/// Determines the success rate of the OCR operation, by dividing the number of 
		/// pages that did not fail by the total page count.
		///  0% success is a complete failure
		/// 50% success is half of the total pages failed
		/// 75% success is 1/4 of the total pages failed
		/// and so forth.
		/// </summary>
		public double SuccessRate
		{
			// Example: 10 pages and 3 entries gives (10-3)/10*100 = 70. More entries than pages
			// gives a negative rate.
			get 
			{
				ensureTotalPagesSet();

				return 
					(((double)(_totalNumberOfPages - _logEntries.Count) / 
					(double)_totalNumberOfPages) * 100); 
			}
		}

		public string TraceMessage
		{
			get
			{
				// The message reports the rate with two decimals, the count of succeeded pages and
				// the identifiers, e.g. "70.00% (7)...".
				ensureTotalPagesSet();

				return 
					string.Format(TraceMessageFormatString, SuccessRate, 
								  _totalNumberOfPages - _logEntries.Count, 
								  _documentID, _revisionID, _renditionID);
			}
		}

		/// <summary>
		/// The number of importaint log entries found
		/// </summary>
		public int LogEntries
		{
			get{return _logEntries.Count;}
		}

		/// <summary>
		/// Sets the total number of pages of the provided
		/// document and rendition.
		/// </summary>
		public void SetTotalNumberOfPages(int totalNumberOfPages)
		{
			// Zero and negative values are rejected, so the division in SuccessRate never divides
			// by zero.
			if (totalNumberOfPages <= 0)
				throw new InvalidOperationException("totalNumberOfPages cannot be equal to or less than zero.");

			_totalNumberOfPages = totalNumberOfPages;
		}

		/// <summary>
		/// Add an entry into an internal list of log entries.
		/// </summary>
		public void AddLogEntry(int page, long ocrFormatID, long code, string message, OCRFormatLogFlags flags)
		{
			// Adding an entry before the page total is set throws, so entries are never counted
			// against a missing total.
			ensureTotalPagesSet();

			OCRLog log = new OCRLog();

			log.Context = _context;
			log.Flags = flags;
			log.ID = _documentID;
			// Each entry is stamped with datasource time for the named datasource.
			log.LogDate = DataSource.GetDataSourceTime(_dataSourceName);
			log.OCRFormatID = ocrFormatID;
			log.OCRLogCode = code;
			log.OCRLogInfo = message;
			log.PageID = page;
			log.RenditionID = _renditionID;
			log.RevisionID = _revisionID;

			_logEntries.Add(log);
		}

		#endregion

		#region Private helpers

		/// <summary>
		/// Throws until SetTotalNumberOfPages has stored a positive value.
		/// </summary>
		private void ensureTotalPagesSet()
		{
			if (_totalNumberOfPages <= 0)
				throw new InvalidOperationException("Cannot invoke this operation before SetTotalNumberOfPages is called.");
		}

		#endregion

		#region IDisposable Implementation

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!(_isDisposed))
			{
				if (disposing)
				{
					// Dispose throws only when entries exist and no page total was ever set.
					if (_logEntries.Count > 0)
					{
						ensureTotalPagesSet();
					}
					// The flag is set only on the disposing path, after the check passes.
					_isDisposed = true;
				}
			}
        }

		#endregion
	}
}

/*
 * Bundles what a keyword focus script receives: the panel, existing records, queue, keyword type
 * and value, plus a new status message and a results object for the script's panel changes.
 */
using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// The data of the keyword focus script event.
	/// </summary>
	public class ScanQueueKeywordFocusEventArgs : EventArgs, IStatusMessageEventArgs
	{
		internal ScanQueueKeywordFocusEventArgs(IndexKeywordPanel keywordPanel, KeywordRecordList existingKeywordRecords, ScanQueue scanQueue, KeywordType keywordType, string keywordValue)
		{
			this.KeywordPanel = keywordPanel;
			this.ExistingKeywordRecords = existingKeywordRecords;
			this.ScanQueue = scanQueue;
			this.KeywordType = keywordType;
			this.KeywordValue = keywordValue;
			this.StatusMessage = new StatusMessage();
			// Results is built on the same panel, so gathered updates target the panel this event
			// concerns.
			this.Results = new ScanQueueKeywordFocusEventResults(keywordPanel);
		}

		public IndexKeywordPanel KeywordPanel { get; }

		public KeywordRecordList ExistingKeywordRecords { get; }

		public ScanQueue ScanQueue { get; }

		public KeywordType KeywordType { get; }

		public string KeywordValue { get; }

		public ScanQueueKeywordFocusEventResults Results { get; }

		/// <summary>
		/// The only property internal code can replace after construction.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }
	}
}

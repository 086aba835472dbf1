/*
 * Carries what a handler receives when the document type changes during indexing: the scan queue,
 * existing keyword records, keyword panel and previous document type, all set once in the
 * constructor. The handler reports back through Results and StatusMessage.
 */
using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// The data of the document type change while indexing script event.
	/// </summary>
	public class ScanQueueIndexDocumentTypeChangeEventArgs : EventArgs, IStatusMessageEventArgs
	{
		internal ScanQueueIndexDocumentTypeChangeEventArgs(ScanQueue scanQueue, KeywordRecordList existingKeywordRecords, IndexKeywordPanel keywordPanel, DocumentType previousDocumentType)
		{
			this.ScanQueue = scanQueue;
			this.ExistingKeywordRecords = existingKeywordRecords;
			this.KeywordPanel = keywordPanel;
			this.PreviousDocumentType = previousDocumentType;
			this.StatusMessage = new StatusMessage();
			// The updates object is built from the same panel passed in, so edits apply to this
			// event's panel.
			this.Results = new ScanQueueIndexDocumentTypeChangeEventResults(keywordPanel);
		}

		public ScanQueue ScanQueue { get; }

		public KeywordRecordList ExistingKeywordRecords { get; }

		public IndexKeywordPanel KeywordPanel { get; }

		public DocumentType PreviousDocumentType { get; }

		public ScanQueueIndexDocumentTypeChangeEventResults Results { get; }

		public StatusMessage StatusMessage { get; internal set; }
	}
}

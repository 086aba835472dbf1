/*
 * Carries what a handler of the index-into-existing event receives: the scan queue, existing
 * keyword records, keyword panel and revised document, all set once in the constructor. Unlike the
 * other indexing event data here, it has no Results or ScriptResult.
 */
using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// The data of the index document into existing script event.
	/// </summary>
	public class ScanQueueIndexDocumentIntoExistingEventArgs : EventArgs, IStatusMessageEventArgs
	{
		internal ScanQueueIndexDocumentIntoExistingEventArgs(ScanQueue scanQueue, KeywordRecordList existingKeywordRecords, IndexKeywordPanel keywordPanel, Document revisedDocument)
		{
			this.ScanQueue = scanQueue;
			this.ExistingKeywordRecords = existingKeywordRecords;
			this.KeywordPanel = keywordPanel;
			this.RevisedDocument = revisedDocument;
			// Each event gets its own new StatusMessage.
			this.StatusMessage = new StatusMessage();
		}

		public ScanQueue ScanQueue { get; }

		public KeywordRecordList ExistingKeywordRecords { get; }

		public IndexKeywordPanel KeywordPanel { get; }

		public Document RevisedDocument { get; }

		public StatusMessage StatusMessage { get; internal set; }
	}
}

/*
 * Carries what a keyword blur handler receives: the keyword panel, existing keyword records, scan
 * queue, and the keyword type and value the event concerns, all set once in the constructor. The
 * handler answers through Results, ScriptResult and StatusMessage.
 */
using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// The data of the keyword blur script event.
	/// </summary>
	public class ScanQueueKeywordBlurEventArgs : EventArgs, IStatusMessageEventArgs
	{
		/// <summary>
		/// Starts as Continue, so the result stays Continue unless a handler sets another one.
		/// </summary>
		private ScanQueueKeywordBlurScriptResult _scriptResult = ScanQueueKeywordBlurScriptResult.Continue;

		internal ScanQueueKeywordBlurEventArgs(IndexKeywordPanel keywordPanel, KeywordRecordList existingKeywordRecords, ScanQueue scanQueue, KeywordType keywordType, string keywordValue)
		{
			this.KeywordPanel = keywordPanel;
			this.ExistingKeywordRecords = existingKeywordRecords;
			this.ScanQueue = scanQueue;
			this.KeywordType = keywordType;
			this.KeywordValue = keywordValue;
			this.StatusMessage = new StatusMessage();
			// Built from the same panel passed in, so panel updates belong to this event's panel.
			this.Results = new ScanQueueKeywordBlurEventResults(keywordPanel);
		}

		public IndexKeywordPanel KeywordPanel { get; }

		public KeywordRecordList ExistingKeywordRecords { get; }

		public ScanQueue ScanQueue { get; }

		public KeywordType KeywordType { get; }

		public string KeywordValue { get; }

		public ScanQueueKeywordBlurEventResults Results { get; }

		public ScanQueueKeywordBlurScriptResult ScriptResult
		{
			get { return this._scriptResult; }
			set
			{
				// Null is refused, so the service always gets one of the defined outcomes.
				if (value == null)
				{
					throw ArgumentExceptions.ObjectNull("value");
				}

				this._scriptResult = value;
			}
		}

		public StatusMessage StatusMessage { get; internal set; }
	}
}

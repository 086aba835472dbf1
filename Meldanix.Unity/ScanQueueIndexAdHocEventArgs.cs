using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// The data of the ad hoc indexing script event.
	/// </summary>
	public class ScanQueueIndexAdHocEventArgs : EventArgs, IStatusMessageEventArgs
	{
		private ScanQueueIndexAdHocScriptResult _scriptResult = ScanQueueIndexAdHocScriptResult.Continue;

		internal ScanQueueIndexAdHocEventArgs(ScanQueue scanQueue, KeywordRecordList existingKeywordRecords, IndexKeywordPanel keywordPanel)
		{
			this.ScanQueue = scanQueue;
			this.ExistingKeywordRecords = existingKeywordRecords;
			this.KeywordPanel = keywordPanel;
			this.StatusMessage = new StatusMessage();
			this.Results = new ScanQueueIndexAdHocEventResults(keywordPanel);
		}

		public ScanQueue ScanQueue { get; }

		public KeywordRecordList ExistingKeywordRecords { get; }

		public IndexKeywordPanel KeywordPanel { get; }

		public ScanQueueIndexAdHocEventResults Results { get; }

		public ScanQueueIndexAdHocScriptResult ScriptResult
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

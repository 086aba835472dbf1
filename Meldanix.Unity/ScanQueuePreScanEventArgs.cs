using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for the <see cref="ScanQueue.PreScan">ScanQueue.PreScan</see> event.
	/// </summary>
	public class ScanQueuePreScanEventArgs : EventArgs, IStatusMessageEventArgs
	{
		#region Private Fields

		/// <summary>
		/// Starts at Continue, so scanning proceeds unless a script cancels it.
		/// </summary>
		private ScanQueuePreScanScriptResult _scriptResult = ScanQueuePreScanScriptResult.Continue;

		#endregion

		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueuePreScanEventArgs"/> class.
		/// </summary>
		/// <param name="scanQueue">ScanQueue.</param>
		/// <param name="keywordPanel">IndexKeywordPanel.</param>
		/// <param name="existingKeywordRecords">KeywordRecordList.</param>
		internal ScanQueuePreScanEventArgs(ScanQueue scanQueue, IndexKeywordPanel keywordPanel, KeywordRecordList existingKeywordRecords)
		{
			this.ScanQueue = scanQueue;
			this.KeywordPanel = keywordPanel;
			this.ExistingKeywordRecords = existingKeywordRecords;
			this.StatusMessage = new StatusMessage();
			// Results must exist before the next line, because ScanSettingUpdates needs its
			// KeywordPanelUpdates.
			this.Results = new ScanQueuePreScanEventResults(keywordPanel);
			// The settings start from the panel's current mode and format. A NoIndex mode set
			// later clears the document type in these same updates.
			this.Results.ScanSettingUpdates = new ScanSettingUpdates(keywordPanel.ScanMode, keywordPanel.ScanFormat, this.Results.KeywordPanelUpdates);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the KeywordRecordList.
		/// </summary>
		public KeywordRecordList ExistingKeywordRecords { get; }

		/// <summary>
		/// Gets the KeywordPanel.
		/// </summary>
		public IndexKeywordPanel KeywordPanel { get; }

		/// <summary>
		/// Gets the results.
		/// </summary>
		public ScanQueuePreScanEventResults Results { get; }

		/// <summary>
		/// Gets the scan queue.
		/// </summary>
		public ScanQueue ScanQueue { get; }

		/// <summary>
		/// Gets or sets a value that indicates how the file was handled by the indexing service.
		/// </summary>
		public ScanQueuePreScanScriptResult ScriptResult
		{
			get
			{
				return this._scriptResult;
			}
			set
			{
				// Null is rejected so the service always reads Cancel or Continue.
				if (value == null)
				{
					throw ArgumentExceptions.ObjectNull("value");
				}
				
				this._scriptResult = value;
			}
		}

		/// <summary>
		/// Gets the StatusMessage. Changes to this will not be seen on the UI.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }

		#endregion
	}
}

using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for a <see cref="ScanQueue.PreIndex">ScanQueue.PreIndex</see> event.
	/// </summary>
	public class ScanQueuePreIndexEventArgs : EventArgs, IStatusMessageEventArgs
	{
		#region Private Fields

		/// <summary>
		/// Starts at Review, not Continue. If a script sets nothing, the document goes to the
		/// default review queue.
		/// </summary>
		private ScanQueuePreIndexScriptResult _scriptResult = ScanQueuePreIndexScriptResult.Review;

		#endregion

		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueuePreIndexEventArgs"/> class.
		/// </summary>
		/// <param name="keywordPanel">KeywordPanel.</param>
		/// <param name="existingKeywordRecords">KeywordRecordList.</param>
		/// <param name="scanQueue">The scan queue.</param>
		internal ScanQueuePreIndexEventArgs(IndexKeywordPanel keywordPanel, KeywordRecordList existingKeywordRecords, ScanQueue scanQueue)
		{
			this.KeywordPanel = keywordPanel;
			// Held as given. The list is neither copied nor loaded here.
			this.ExistingKeywordRecords = existingKeywordRecords;
			this.ScanQueue = scanQueue;
			this.StatusMessage = new StatusMessage();
			// The updates object wraps the same panel the script sees through KeywordPanel.
			this.Results = new ScanQueuePreIndexEventResults(keywordPanel);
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
		public ScanQueuePreIndexEventResults Results { get; }

		/// <summary>
		/// Gets the scan queue.
		/// </summary>
		public ScanQueue ScanQueue { get; }

		/// <summary>
		/// Gets or sets a value indicating how the document will be handled by indexing.
		/// </summary>
		/// <value>
		/// The script result. Default is <see cref="ScanQueuePreIndexScriptResult.Review"/>.
		/// </value>
		/// <exception cref="ArgumentNullException">When value is null.</exception>
		public ScanQueuePreIndexScriptResult ScriptResult
		{
			get { return this._scriptResult; }
			set
			{
				// Null is rejected, so the service always gets one of the defined outcomes.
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

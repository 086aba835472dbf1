namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for the <see cref="ScanQueue.PostIndex">ScanQueue.PostIndex</see> event.
	/// </summary>
	public class ScanQueuePostIndexEventArgs : DocumentEventArgs, IStatusMessageEventArgs
	{
		#region Private Fields

		/// <summary>
		/// Starts at Continue, so a document the script leaves alone goes to the continue queue.
		/// </summary>
		private ScanQueuePostIndexEventResult _result = ScanQueuePostIndexEventResult.Continue;

		#endregion

		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueuePostIndexEventArgs"/> class.
		/// </summary>
		/// <param name="scanBatch">The scan batch.</param>
		/// <param name="document">The document.</param>
		internal ScanQueuePostIndexEventArgs(ScanBatch scanBatch, Document document)
			: base(document)
		{
			this.ScanBatch = scanBatch;
			this.StatusMessage = new StatusMessage();
			// Locks are kept unless a script opts in by setting RemoveKeywordLocks.
			this.RemoveKeywordLocks = false;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether to remove the keyword locks on save.
		/// </summary>
		/// <value>
		/// True to remove locks; otherwise, false.
		/// </value>
		public bool RemoveKeywordLocks { get; set; }

		/// <summary>
		/// Gets the scan batch for this document.
		/// </summary>
		public ScanBatch ScanBatch { get; }

		/// <summary>
		/// Gets or sets a value indicating how the document was handled by a script.
		/// This value determines how indexing proceeds after the <see cref="ScanQueue.PostIndex">ScanQueue.PostIndex</see> event completes.
		/// </summary>
		public ScanQueuePostIndexEventResult ScriptResult
		{
			get { return this._result; }
			set
			{
				// Null is rejected so a queue choice is always present when the event returns.
				if (value == null)
				{
					throw ArgumentExceptions.ObjectNull("value");
				}

				this._result = value;
			}
		}

		/// <summary>
		/// Gets the status message.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }

		#endregion
	}
}

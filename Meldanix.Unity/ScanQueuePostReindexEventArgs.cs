using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for a <see cref="ScanQueue.PostReindex">ScanQueue.PostReindex</see> event.
	/// </summary>
	public class ScanQueuePostReindexEventArgs : DocumentEventArgs, IStatusMessageEventArgs
	{
		#region Private Fields

		/// <summary>
		/// Starts at Continue, so the re-index proceeds unless a script cancels it.
		/// </summary>
		private ScanQueuePostReindexScriptResult _scriptResult = ScanQueuePostReindexScriptResult.Continue;

		#endregion

		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueuePostReindexEventArgs"/> class.
		/// </summary>
		/// <param name="scanQueue">The scan queue.</param>
		/// <param name="document">The document.</param>
		internal ScanQueuePostReindexEventArgs(ScanQueue scanQueue, Document document)
			: base(document)
		{
			this.ScanQueue = scanQueue;
			this.StatusMessage = new StatusMessage();
			// Locks stay in place on save unless the script sets RemoveKeywordLocks to true.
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
		/// Gets the scan queue.
		/// </summary>
		public ScanQueue ScanQueue { get; }

		/// <summary>
		/// Gets or sets the script result.
		/// </summary>
		/// <value>
		/// The script result. Default is <see cref="ScanQueuePostReindexScriptResult.Continue"/>.
		/// </value>
		/// <exception cref="ArgumentNullException">When value is null.</exception>
		public ScanQueuePostReindexScriptResult ScriptResult
		{
			get { return this._scriptResult; }
			set
			{
				// Null is refused so the service always reads a defined Continue or Cancel.
				if (value == null)
				{
					throw ArgumentExceptions.ObjectNull("value");
				}

				this._scriptResult = value;
			}
		}

		/// <summary>
		/// Gets the status message.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }

		#endregion
	}
}

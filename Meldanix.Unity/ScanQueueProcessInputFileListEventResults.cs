namespace Meldanix.Unity
{
	/// <summary>
	/// The results of the <see cref="ScanQueue.ProcessInputFileList">ScanQueue.ProcessInputFileList</see> event.
	/// </summary>
	public class ScanQueueProcessInputFileListEventResults
	{
		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueueProcessInputFileListEventResults"/> class.
		/// </summary>
		/// <param name="keywordPanel">IndexKeywordPanel.</param>
		internal ScanQueueProcessInputFileListEventResults(IndexKeywordPanel keywordPanel)
		{
			// Tied to the panel passed to the event args, so changes apply to that panel.
			this.KeywordPanelUpdates = new IndexKeywordPanelUpdates(keywordPanel);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the IndexKeywordPanelUpdates.
		/// </summary>
		public IndexKeywordPanelUpdates KeywordPanelUpdates { get; }

		#endregion
	}
}

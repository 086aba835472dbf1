namespace Meldanix.Unity
{
	/// <summary>
	/// The results of the <see cref="ScanQueue.PreIndex">ScanQueue.PreIndex</see> event.
	/// </summary>
	public class ScanQueuePreIndexEventResults
	{
		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueuePreIndexEventResults"/> class.
		/// </summary>
		/// <param name="keywordPanel">IndexKeywordPanel.</param>
		internal ScanQueuePreIndexEventResults(IndexKeywordPanel keywordPanel)
		{
			// Changes are gathered in a separate updates object tied to this panel. The panel
			// itself is left for the service to apply them to.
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

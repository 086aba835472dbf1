namespace Meldanix.Unity
{
	/// <summary>
	/// The results of the <see cref="ScanQueue.PreScan">ScanQueue.PreScan</see> event.
	/// </summary>
	public class ScanQueuePreScanEventResults
	{
		#region ctors
		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueuePreScanEventResults"/> class.
		/// </summary>
		/// <param name="keywordPanel">IndexKeywordPanel.</param>
		internal ScanQueuePreScanEventResults(IndexKeywordPanel keywordPanel)
		{
			// ScanSettingUpdates is not set here. The event args assign it right after this
			// constructor.
			this.KeywordPanelUpdates = new IndexKeywordPanelUpdates(keywordPanel);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the IndexKeywordPanelUpdates.
		/// </summary>
		public IndexKeywordPanelUpdates KeywordPanelUpdates { get; }

		#region ScanSettingsUpdates

		/// <summary>
		/// Gets the <see cref="ScanSettingUpdates">ScanSettingUpdates</see>, which is a class to indicate what ScanSettings have been set.
		/// </summary>
		public ScanSettingUpdates ScanSettingUpdates { get; internal set; }

		#endregion

		#endregion
	}
}

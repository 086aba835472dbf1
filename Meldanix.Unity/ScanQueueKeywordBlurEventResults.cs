namespace Meldanix.Unity
{
	/// <summary>
	/// The changes the keyword blur script makes, gathered for the scan service to apply.
	/// </summary>
	public class ScanQueueKeywordBlurEventResults
	{
		internal ScanQueueKeywordBlurEventResults(IndexKeywordPanel keywordPanel)
		{
			this.KeywordPanelUpdates = new IndexKeywordPanelUpdates(keywordPanel);
		}

		public IndexKeywordPanelUpdates KeywordPanelUpdates { get; }
	}
}

namespace Meldanix.Unity
{
	/// <summary>
	/// The changes the keyword focus script makes, gathered for the scan service to apply.
	/// </summary>
	public class ScanQueueKeywordFocusEventResults
	{
		internal ScanQueueKeywordFocusEventResults(IndexKeywordPanel keywordPanel)
		{
			this.KeywordPanelUpdates = new IndexKeywordPanelUpdates(keywordPanel);
		}

		public IndexKeywordPanelUpdates KeywordPanelUpdates { get; }
	}
}

namespace Meldanix.Unity
{
	/// <summary>
	/// The changes the ad hoc indexing script makes, gathered for the scan service to apply.
	/// </summary>
	public class ScanQueueIndexAdHocEventResults
	{
		internal ScanQueueIndexAdHocEventResults(IndexKeywordPanel keywordPanel)
		{
			this.KeywordPanelUpdates = new IndexKeywordPanelUpdates(keywordPanel);
		}

		public IndexKeywordPanelUpdates KeywordPanelUpdates { get; }
	}
}

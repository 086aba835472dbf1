namespace Meldanix.Unity
{
	/// <summary>
	/// The changes the document type change while indexing script makes, gathered for the scan service to apply.
	/// </summary>
	public class ScanQueueIndexDocumentTypeChangeEventResults
	{
		internal ScanQueueIndexDocumentTypeChangeEventResults(IndexKeywordPanel keywordPanel)
		{
			this.KeywordPanelUpdates = new IndexKeywordPanelUpdates(keywordPanel);
		}

		public IndexKeywordPanelUpdates KeywordPanelUpdates { get; }
	}
}

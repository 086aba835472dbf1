namespace Meldanix.Core.Workflow.Tasks.Configuration.Capture.Actions.QueueDocumentForOCRProcessing
{
	/// <summary>
	/// Options for Auto Index for the Queue Document For OCR Processing task
	/// </summary>
	public enum AutoIndexOptions
	{
		/// <summary>
		/// None is 0, so an unset value means no auto-indexing.
		/// </summary>
		None = 0,
		AutoIndex = 1,
		IAI = 2
	}
}

namespace Meldanix.Core.ServiceHandlers.Enumerations
{
	/// <summary>
	/// Backed by long; the explicit values identify each context.
	/// </summary>
	public enum Contexts : long
	{
		Undefined = 0,
		Workflow = 1,
		WorkView = 2,
		StatusView = 3,
		MedRecords = 4,
		Foldering = 5,
		Envelopes = 6,
		KnowledgeTransfer = 7,
		KnowledgeTransferOnly = 8,
		Collaboration = 9,
		Staple = 10,
		Indexing = 11,
		DocumentTemplate = 12,
		DocPop = 13,
		PDFPop = 14,
		FormPop = 15,
		HealthcareWebViewer = 16,
		OnBaseApps = 17,
		CoreServer = 18,
		PdfPopViewer = 19,
		Unknown = 20,
		asyncBatchThumbnail = 21,
		dktInvokeDkt = 22,
		executeAction = 23,
		executeActionOnNonOptimizedWorkflowItem = 24,
		iApp = 25,
		planView = 26,
		docPop = DocPop,
		undefined = Undefined,
	}
}

namespace Meldanix.ContentComposer
{
	/// <summary>
	/// The command a communication is started with.
	/// </summary>
	public enum StartCommand
	{
		setParameters,
		selectTemplate,
		selectData,
		completeStructure,
		createDocuments,
		forwardDocuments,
		printDocument,
		printAndArchive,
		continueLastAction,
		// The bundle actions' names: a bundle run to the end without preview, its documents made
		// for the preview download, and a previewed bundle taken on from where it stopped.
		FastClose = printAndArchive,
		StartPreview = createDocuments,
		ResumeProcessEverything = continueLastAction,
	}
}

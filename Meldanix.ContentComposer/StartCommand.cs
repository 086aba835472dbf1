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
		FastClose,
		StartPreview,
		ResumeProcessEverything,
	}
}

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SaveAsDocument
{
	public enum DocumentOptions
	{
		/// <summary>
		/// This enum starts at 1, so 0 matches no member. ExtractedContent is 2.
		/// </summary>
		EntireMessage = 1,
		ExtractedContent,
		GetFromDocTable = 3,
		// The extracted document is loaded from the file a property names.
		LoadFromFile = ExtractedContent,

		// Names the callers use; no caller or data shows their numbers, so they take unused ones.
		ExtractedDocument = 4,
		MessageItemBlobData = 5,
	}

	public enum OverrideOptions
	{
		/// <summary>
		/// These values are 1 to 3, unlike OverrideFileTypeOptions, which starts at 0, so the two
		/// enums must not be cast into each other.
		/// </summary>
		Constantvalue = 1,
		Propertyvalue,
		DefaultDocTypeFileExtension,
		FromDocumentFormat = 4,
		ConstantValue = Constantvalue,
		PropertyValue = Propertyvalue,

		// Names the callers use; no caller or data shows their numbers, so they take unused ones.
		UseDocType = 5,
	}
}

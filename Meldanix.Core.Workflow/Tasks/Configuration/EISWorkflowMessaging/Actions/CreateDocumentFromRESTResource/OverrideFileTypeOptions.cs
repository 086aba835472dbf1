namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource
{
	/// <summary>
	/// Implicit values run from Default = 0 to DefaultDocTypeFileExtension = 3.
	/// </summary>
	public enum OverrideFileTypeOptions
	{
		Default,
		Constantvalue,
		Propertyvalue,
		DefaultDocTypeFileExtension,

		// Names the callers use; no caller or data shows their numbers, so they take unused ones.
		Constant = 4,
		Property = 5,
		UseDocType = 6,
	}
}

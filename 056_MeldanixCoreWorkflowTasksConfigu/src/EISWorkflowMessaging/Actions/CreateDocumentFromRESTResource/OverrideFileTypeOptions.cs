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
		DefaultDocTypeFileExtension
	}
}

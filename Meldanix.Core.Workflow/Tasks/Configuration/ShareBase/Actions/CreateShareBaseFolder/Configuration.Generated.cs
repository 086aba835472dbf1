namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.CreateShareBaseFolder
{
	/// <summary>
	/// This task is used to create a new folder in ShareBase.
	/// </summary>
	public class Configuration : Meldanix.Workflow.Tasks.GenericTaskConfigurationBase
	{
	}
}

/*
 * Three inheritance choices: None 0, All 1, Selected 2.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.CreateEForm
{
	public enum InheritTypeEnum
	{
		None = 0,

		All = 1,

		Selected = 2
	}
}

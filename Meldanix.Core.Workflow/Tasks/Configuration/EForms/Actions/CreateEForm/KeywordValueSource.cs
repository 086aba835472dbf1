namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.CreateEForm
{
	/// <summary>
	/// Constant = 0 is the default source for an unset value.
	/// </summary>
	public enum KeywordValueSource
	{
		Constant = 0,

		Property = 1,

		// Names the callers use; no caller or data shows their numbers, so they take unused ones.
		InvariantCultureText = 2,
	}
}

/*
 * Validation issue in the task-configuration category with its own resource key and a severity the
 * caller may override.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class PropertyNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Without a severity argument the issue is an Error, and the context goes through
		/// unchanged.
		/// </summary>
		public PropertyNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public PropertyNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_OS_WFDOC_PROPERTY_NAME_NOT_CONFIGURED", severity, context)
		{
		}
	}
}

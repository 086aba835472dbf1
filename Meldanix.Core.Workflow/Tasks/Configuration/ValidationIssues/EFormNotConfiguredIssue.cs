/*
 * Validation issue in the task-configuration category with a fixed description key and adjustable
 * severity.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class EFormNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Omitting the severity gives Error; a null context is allowed.
		/// </summary>
		public EFormNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public EFormNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_OS_EFORM_NOT_CONFIGURED", severity, context)
		{
		}
	}
}

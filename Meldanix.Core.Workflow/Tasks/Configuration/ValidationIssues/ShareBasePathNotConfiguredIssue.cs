/*
 * Validation issue in the task-configuration category, using a fixed resource key and a
 * caller-chosen or default severity.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class ShareBasePathNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Severity falls back to Error; context is forwarded unchanged.
		/// </summary>
		public ShareBasePathNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public ShareBasePathNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_SHAREBASE_PATH_NOT_CONFIGURED1", severity, context)
		{
		}
	}
}

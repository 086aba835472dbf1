/*
 * Task-configuration validation issue with a fixed description key and a severity that callers can
 * set or leave at the default.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class LifeCycleNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Severity defaults to Error; context may be null.
		/// </summary>
		public LifeCycleNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public LifeCycleNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_LIFECYCLE_WAS_NOT_CONFIGURED", severity, context)
		{
		}
	}
}

/*
 * Task-configuration validation issue built on a fixed description key with an optional severity.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class QueueNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Defaults to Error and forwards the optional context.
		/// </summary>
		public QueueNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public QueueNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_QUEUE_WAS_NOT_CONFIGURED", severity, context)
		{
		}
	}
}

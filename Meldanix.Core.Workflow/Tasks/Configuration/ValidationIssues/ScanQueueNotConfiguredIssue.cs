/*
 * Task-configuration validation issue with a fixed resource key and a caller-chosen or default
 * severity.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class ScanQueueNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// The default chained here is Error; the context may be left null.
		/// </summary>
		public ScanQueueNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public ScanQueueNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_SCAN_QUEUE_NOT_CONFIGURED", severity, context)
		{
		}
	}
}

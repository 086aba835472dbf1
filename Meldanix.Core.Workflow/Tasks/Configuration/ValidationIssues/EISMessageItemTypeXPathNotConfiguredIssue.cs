/*
 * Validation issue in the task-configuration category, with its own description key and a severity
 * the caller can override.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class EISMessageItemTypeXPathNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Severity falls back to Error when not given; the context is forwarded as the highlight
		/// context.
		/// </summary>
		public EISMessageItemTypeXPathNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public EISMessageItemTypeXPathNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_WF_XPATH_NOT_CONFIGURED", severity, context)
		{
		}
	}
}

/*
 * Task-configuration validation issue with a fixed description key and a severity the caller can
 * set.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class SpecificValueNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Defaults to Error; the optional context becomes the highlight context.
		/// </summary>
		public SpecificValueNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public SpecificValueNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_OS_WFDOC_SPECIFIC_VALUE_NOT_CONFIGURED", severity, context)
		{
		}
	}
}

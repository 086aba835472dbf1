/*
 * Task-configuration validation issue with a fixed description key; the caller picks the severity
 * or gets the default.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class ConstValueNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Defaults to Error severity and passes the optional context through unchanged.
		/// </summary>
		public ConstValueNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public ConstValueNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_CONSTANT_VALUE_WAS_NOT_CONFIGURED", severity, context)
		{
		}
	}
}

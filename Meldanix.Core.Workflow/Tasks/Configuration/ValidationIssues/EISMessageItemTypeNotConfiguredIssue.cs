/*
 * Task-configuration validation issue built from a fixed resource key, with severity chosen by the
 * caller or left at the default.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class EISMessageItemTypeNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Chains to the full constructor with Error severity and the given or null context.
		/// </summary>
		public EISMessageItemTypeNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public EISMessageItemTypeNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_WF_MSGITEMTYPE_NOT_CONFIGURED", severity, context)
		{
		}
	}
}

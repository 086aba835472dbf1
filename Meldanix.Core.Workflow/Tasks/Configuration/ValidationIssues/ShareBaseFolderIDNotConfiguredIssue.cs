/*
 * Task-configuration validation issue with its own description key and an overridable severity.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class ShareBaseFolderIDNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Chains to the full constructor with Error and the given or null context.
		/// </summary>
		public ShareBaseFolderIDNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public ShareBaseFolderIDNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_SHAREBASE_FOLDER_ID_NOT_CONFIGURED", severity, context)
		{
		}
	}
}

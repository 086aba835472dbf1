/*
 * Task-configuration validation issue whose severity is fixed at Error by its only constructor;
 * callers supply just the highlight context.
 */
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class DocumentTypeIsNotConfiguredIssue : ValidationIssueBase
	{
		public DocumentTypeIsNotConfiguredIssue(object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_RC_DOC_TYPE_IS_NOT_CONFIGURED", Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, context)
		{
		}
	}
}

/*
 * Task-configuration validation issue with a single constructor, so its severity is always Error
 * and only the highlight context varies.
 */
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class DocumentTypeGroupIsNotConfiguredIssue : ValidationIssueBase
	{
		public DocumentTypeGroupIsNotConfiguredIssue(object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_DOCTYPEGROUP_NOT_CONFIGURED", Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, context)
		{
		}
	}
}

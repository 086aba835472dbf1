/*
 * Task-configuration validation issue whose default severity is Warning rather than Error; a
 * caller can still pass another severity.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class InheritKeywordTypesNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Unlike most of these issue types, the default chained here is Warning.
		/// </summary>
		public InheritKeywordTypesNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Warning, context)
		{
		}

		public InheritKeywordTypesNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_OS_INHERIT_KW_TYPES_NOT_CONFIGURED", severity, context)
		{
		}
	}
}
